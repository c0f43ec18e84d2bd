using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Common
{
	public class TextFile
	{
		static Regex emailRegex = new Regex(EmailTools.EmailPattern);

		/// <summary>
		/// The number of lines that are not blank; 0 for a missing file.
		/// </summary>
		public static int GetLinesCount(string path)
		{
			if(!File.Exists(path))
				return 0;
			int count = 0;
			StreamReader reader = new StreamReader(path);
			string line;
			while((line = reader.ReadLine()) != null)
				if(line.Trim().Length > 0)
					count++;
			reader.Close();
			return count;
		}

		/// <summary>
		/// The first n addresses found anywhere in the file, whatever its format, one a line;
		/// empty for a missing file.
		/// </summary>
		public static string GetNEmails(string path, int n)
		{
			if(!File.Exists(path))
				return String.Empty;
			StreamReader reader = new StreamReader(path, Encoding.Default);
			string text = reader.ReadToEnd();
			reader.Close();

			StringBuilder sb = new StringBuilder();
			Match match = emailRegex.Match(text);
			for(int i = 0; i < n && match.Success; i++, match = match.NextMatch())
				sb.Append(match.Value + "\r\n");
			return sb.ToString();
		}

		public static string GetEmails(string path)
		{
			return GetNEmails(path, Int32.MaxValue);
		}
	}
}
