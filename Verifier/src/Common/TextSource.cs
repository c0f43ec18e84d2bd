using System;

namespace Common
{
	/// <summary>
	/// A text file of addresses with the files that a run writes its good and bad ones to.
	/// Emails, Good and Bad hold the first 100 lines of each file, read by GetTop100.
	/// </summary>
	[Serializable]
	public class TextSource
	{
		public string FileName = String.Empty;
		public string FileNameGood = String.Empty;
		public string FileNameBad = String.Empty;

		[NonSerialized]
		public string Emails = String.Empty;
		[NonSerialized]
		public string Good = String.Empty;
		[NonSerialized]
		public string Bad = String.Empty;

		public void GetTop100()
		{
			Emails = TextFile.GetNEmails(FileName, 100);
			Good = TextFile.GetNEmails(FileNameGood, 100);
			Bad = TextFile.GetNEmails(FileNameBad, 100);
		}

		public TextSource Clone()
		{
			return (TextSource)MemberwiseClone();
		}
	}
}
