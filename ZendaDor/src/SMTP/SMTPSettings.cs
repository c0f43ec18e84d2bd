using System;

namespace ZendaDor.SMTP
{
	/// <summary>
	/// SMTP and connection settings; public fields, so XmlSerializer stores them in the program's
	/// settings file.
	/// </summary>
	[Serializable]
	public class SMTPSettings
	{
		/// <summary>
		/// True: the system's DNS servers; false: PrimaryDNS and SecondaryDNS.
		/// </summary>
		public bool DnsFromTcpIp = true;
		public string PrimaryDNS = "";
		public string SecondaryDNS = "";
		public bool CheckConnection = true;
		public string MailFROM = "verifier@example.com";
		public string DomainForHELO = "example.com";
		public int ThreadsCount = 5;
		public SendingMode SendingMode = SendingMode.Direct;
		/// <summary>
		/// SOCKS5 proxies, each "host:port".
		/// </summary>
		public string[] Socks5Proxies = new string[0];

		/// <summary>
		/// Results of the last connection test.
		/// </summary>
		public bool dnsok;
		public bool inetok;
		public bool directok;
		public bool socksok;

		public SMTPSettings()
		{
		}
	}
}
