using System;
using System.IO;
using Common;

namespace Verifier
{
	/// <summary>
	/// The addresses of a run, one record at a time. A text source gives one address a line and
	/// takes each result back: good addresses into its good file, the others into its bad file.
	/// </summary>
	public class RecipientsSource
	{
		public RecipientsSourceType Type;
		public TextSource TextSource;
		public MemFields Fields;
		StreamReader reader;
		StreamWriter writerGood;
		StreamWriter writerBad;

		public string Name
		{
			get { return TextSource.FileName; }
		}

		public int GetCount()
		{
			return TextFile.GetLinesCount(TextSource.FileName);
		}

		/// <summary>
		/// The good and bad files are written anew by each run.
		/// </summary>
		public void Open()
		{
			reader = new StreamReader(TextSource.FileName);
			writerGood = new StreamWriter(TextSource.FileNameGood, false);
			writerBad = new StreamWriter(TextSource.FileNameBad, false);
		}

		/// <summary>
		/// Blank lines are skipped, as GetCount does not count them.
		/// </summary>
		public bool MoveNext()
		{
			string line;
			do
			{
				line = reader.ReadLine();
				if(line == null)
					return false;
			}
			while(line.Trim().Length == 0);

			Fields = new MemFields();
			Fields.IDFieldName = "Email";
			Fields.Add("Email", line.Trim());
			return true;
		}

		public void Update(MemFields fields)
		{
			StreamWriter writer = Convert.ToInt32(fields["Code"].Value) == 1 ? writerGood : writerBad;
			writer.WriteLine(fields["Email"].Value);
			writer.Flush();
		}

		/// <summary>
		/// Also closes a source that failed to open, or opened only in part.
		/// </summary>
		public void Close()
		{
			if(reader != null)
				reader.Close();
			if(writerGood != null)
				writerGood.Close();
			if(writerBad != null)
				writerBad.Close();
		}
	}
}
