/*
 * Holds shared string constants in two groups: keys for data table columns, and captions for
 * fields. Nothing here ties a key to a caption, and some captions, such as subscription and check
 * time, have no matching key.
 */
namespace Common
{
	public class Strings
	{

		#region Consts

		// Table fields

		public const string	fID	= "ID";
		/// <summary>
		/// Because these are const, each assembly that uses them keeps the value it was built with,
		/// so renaming a key means rebuilding those users.
		/// </summary>
		public const string fEmail = "Email";
		public const string fDate = "Date";
		public const string fCode = "Code";
		public const string fResult = "Result";
		public const string fDescription = "Description";
		public const string fSMTPServer	= "SMTPServer";
		public const string fSMTPServerReply = "SMTPServerReply";
		public const string fLog = "Log";

		// Fields description

		public const string dID	= "ID";
		public const string dEmail = "Email";
		public const string dSubscription = "Subscription";
		public const string dSubscriptionDate = "Subscription date";
		public const string dCheckTime = "Check time";
		public const string dStatusCode	= "Status code";
		public const string dStatus	= "Status";
		public const string dStatusDescription = "Status description";
		public const string dSMTPServer = "SMTP server";
		public const string dSMTPServerReply = "SMTP server reply";
		public const string dLog = "Log";

		#endregion
	}
}
