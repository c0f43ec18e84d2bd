using System;
using System.IO;

namespace Verifier
{
	/// <summary>
	/// The source list of the main window, with its good and bad lists, kept in the Data folder.
	/// Emails, Good and Bad hold the whole lists.
	/// </summary>
	public class SimpleSource : Common.TextSource
	{
		public SimpleSource()
		{
			FileName = Folders.Data + "\\Source.txt";
			FileNameGood = Folders.Data + "\\Good.txt";
			FileNameBad = Folders.Data + "\\Bad.txt";
		}

		public void Open()
		{
			Emails = Read(FileName);
			RefreshResults();
		}

		public void Save()
		{
			Write(FileName, Emails);
			Write(FileNameGood, Good);
			Write(FileNameBad, Bad);
		}

		/// <summary>
		/// Reads the good and bad lists that a run has written.
		/// </summary>
		public void RefreshResults()
		{
			Good = Read(FileNameGood);
			Bad = Read(FileNameBad);
		}

		static string Read(string path)
		{
			if(!File.Exists(path))
				return String.Empty;
			StreamReader reader = new StreamReader(path);
			string text = reader.ReadToEnd();
			reader.Close();
			return text;
		}

		static void Write(string path, string text)
		{
			StreamWriter writer = new StreamWriter(path, false);
			writer.Write(text);
			writer.Close();
		}
	}
}
