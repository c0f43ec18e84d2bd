using System;
using System.IO;
using System.Xml.Serialization;
using ZendaDor.SMTP;

namespace Verifier
{
	/// <summary>
	/// The program's settings, kept as XML in FileNames.Settings.
	/// </summary>
	public class Settings
	{
		[XmlIgnore]
		public string fileName;

		public SMTPSettings SMTPSettings = new SMTPSettings();
		public bool DontCheckGoodEmailsWithin = false;
		public int DontCheckGoodEmailsWithinDays = 30;
		public bool DontCheckBadEmailsWithin = false;
		public int DontCheckBadEmailsWithinDays = 30;
		public bool SkipJustBlocked = true;
		public bool DisableVisibility = false;
		public DateTime LastCompact;

		/// <summary>
		/// A missing file gives the defaults; a file that can't be read is an error.
		/// </summary>
		public static Settings Load(string fileName)
		{
			Settings settings = new Settings();
			if(File.Exists(fileName))
			{
				FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
				try
				{
					settings = (Settings)new XmlSerializer(typeof(Settings)).Deserialize(stream);
				}
				finally
				{
					stream.Close();
				}
			}
			settings.fileName = fileName;
			return settings;
		}

		public void Save()
		{
			FileStream stream = new FileStream(fileName, FileMode.Create);
			try
			{
				new XmlSerializer(typeof(Settings)).Serialize(stream, this);
			}
			finally
			{
				stream.Close();
			}
		}
	}
}
