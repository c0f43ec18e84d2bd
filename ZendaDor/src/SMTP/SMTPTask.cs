using System;
using System.Text;

namespace ZendaDor.SMTP
{
	/// <summary>
	/// One recipient to check; DirectMailer fills Reply, Sender and Log.
	/// </summary>
	public class SMTPTask
	{
		public string From;
		public string DomainForHELO;
		public string Rcpt;
		public string Message;
		public string Status;
		public SMTPReply Reply = new SMTPReply();
		public SMTPSender Sender;
		/// <summary>
		/// The SMTP conversation: ">> " lines sent, "<< " lines received.
		/// </summary>
		public StringBuilder Log = new StringBuilder();
	}
}
