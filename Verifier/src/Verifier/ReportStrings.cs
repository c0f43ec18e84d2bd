/*
 * Holds string constants for reports: column names, result and total labels, and a file dialog
 * filter.
 */
namespace Verifier
{
	public class ReportStrings
	{
		public const string Email = "Email";
		public const string Date = "Date";
		public const string Code = "Code";
		public const string Result = "Result";
		public const string SMTPServerReply = "SMTPServerReply";
		public const string Description = "Description";
		public const string SMTPServer = "SMTPServer";
		public const string Log = "Log";

		public const string OK = "OK";
		public const string Bad = "Marked as Bad";
		public const string Total = "Total: ";

		/// <summary>
		/// The filter pairs a caption shown to the user with a wildcard pattern, split by a pipe.
		/// </summary>
		public const string TextFilesFiler = "Text files (*.txt)|*.txt";
	}
}
