using System;

namespace ZendaDor.SMTP
{
	/// <summary>
	/// A server reply: its code and its full text. Code 0 means no reply (a DNS or connection
	/// failure described by Message).
	/// </summary>
	public class SMTPReply
	{
		public int IntCode;
		public string Message = String.Empty;
	}
}
