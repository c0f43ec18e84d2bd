using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ZendaDor.DNS;
using ZendaDor.DNS.DnsLib;

namespace ZendaDor.SMTP
{
	/// <summary>
	/// Checks one recipient: finds its exchangers, connects to port 25 (directly or through a
	/// SOCKS5 proxy) and talks HELO, MAIL FROM, RCPT TO and QUIT.
	/// </summary>
	public class SMTPSender
	{
		/// <summary>
		/// The exchanger tried last (the domain itself before any was tried).
		/// </summary>
		public string smtpHost = String.Empty;

		private SMTPTask task;
		private SMTPSettings settings;
		private const int Timeout = 30000;
		private static int nextProxy;
		private static string[] socksErrors = new string[] {"succeeded", "general SOCKS server failure",
			"connection not allowed by ruleset", "network unreachable", "host unreachable",
			"connection refused", "TTL expired", "command not supported", "address type not supported"};

		public SMTPSender(SMTPTask task, SMTPSettings settings)
		{
			this.task = task;
			this.settings = settings;
		}

		/// <summary>
		/// Does the conversation; the result is left in task.Reply and task.Log.
		/// </summary>
		public void Run()
		{
			string domain = task.Rcpt.Substring(task.Rcpt.LastIndexOf('@') + 1).Trim();
			smtpHost = domain;
			DnsResolver resolver = new DnsResolver();
			MXRecord[] mx;
			try
			{
				mx = resolver.GetMXRecords(domain);
			}
			catch(Exception e)
			{
				SetReply(0, e.Message);
				return;
			}

			ArrayList hosts = new ArrayList();
			foreach(MXRecord r in mx)
				hosts.Add(r.exchange);
			if(hosts.Count == 0)
				hosts.Add(domain);

			Socket socket = null;
			string error = "no exchanger";
			foreach(string host in hosts)
			{
				smtpHost = host;
				try
				{
					socket = ConnectExchanger(host, (ArrayList)resolver.Addresses[host.ToLower()]);
					break;
				}
				catch(Exception e)
				{
					error = e.Message;
				}
			}
			if(socket == null)
			{
				SetReply(0, "Connection failed: " + error);
				return;
			}

			try
			{
				StringBuilder log = task.Log;
				SMTPReply reply = ReadReply(socket, log);
				if(reply.IntCode / 100 == 2)
					reply = Command(socket, "HELO " + task.DomainForHELO, log);
				if(reply.IntCode / 100 == 2)
					reply = Command(socket, "MAIL FROM:<" + task.From + ">", log);
				if(reply.IntCode / 100 == 2)
					reply = Command(socket, "RCPT TO:<" + task.Rcpt + ">", log);
				task.Reply = reply;
				try
				{
					Command(socket, "QUIT", log);
				}
				catch(Exception)
				{
				}
			}
			finally
			{
				socket.Close();
			}
		}

		private void SetReply(int code, string message)
		{
			SMTPReply reply = new SMTPReply();
			reply.IntCode = code;
			reply.Message = message;
			task.Reply = reply;
		}

		/// <summary>
		/// Connects to port 25 of host as the settings say; in Socks5 mode the proxies are tried
		/// in turn, starting with the next one in rotation.
		/// </summary>
		private Socket ConnectExchanger(string host, ArrayList addresses)
		{
			if(settings.SendingMode != SendingMode.Socks5)
				return Connect(host, addresses, null);
			string[] proxies = settings.Socks5Proxies;
			Exception last = new Exception("No SOCKS5 proxy is set.");
			if(proxies == null)
				throw last;
			int start = Interlocked.Increment(ref nextProxy) & 0x7FFFFFFF;
			for(int i = 0; i < proxies.Length; i++)
			{
				string proxy = proxies[(start + i) % proxies.Length];
				if(proxy == null || proxy.Trim().Length == 0)
					continue;
				try
				{
					return Connect(host, addresses, proxy);
				}
				catch(Exception e)
				{
					last = e;
				}
			}
			throw last;
		}

		/// <summary>
		/// Opens port 25 of host: directly when proxy is null, else through that SOCKS5 proxy
		/// ("host:port"). addresses (may be null) are the host's known IPAddress objects.
		/// </summary>
		public static Socket Connect(string host, ArrayList addresses, string proxy)
		{
			if(proxy != null)
				return ConnectSocks(proxy, host, addresses, 25);
			if(addresses == null || addresses.Count == 0)
				return OpenHost(host, 25);
			return OpenAny(addresses, 25);
		}

		/// <summary>
		/// Opens a TCP connection to host:port, trying each of its addresses.
		/// </summary>
		public static Socket OpenHost(string host, int port)
		{
			return OpenAny(new ArrayList(Dns.GetHostAddresses(host)), port);
		}

		private static Socket OpenAny(ArrayList addresses, int port)
		{
			Exception last = new Exception("The host has no address.");
			foreach(IPAddress a in addresses)
			{
				try
				{
					return Open(new IPEndPoint(a, port));
				}
				catch(SocketException e)
				{
					last = e;
				}
			}
			throw last;
		}

		private static Socket Open(IPEndPoint ep)
		{
			Socket s = new Socket(ep.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			s.ReceiveTimeout = Timeout;
			s.SendTimeout = Timeout;
			try
			{
				IAsyncResult ar = s.BeginConnect(ep, null, null);
				if(!ar.AsyncWaitHandle.WaitOne(Timeout, false))
					throw new SocketException((int)SocketError.TimedOut);
				s.EndConnect(ar);
			}
			catch(Exception)
			{
				s.Close();
				throw;
			}
			return s;
		}

		/// <summary>
		/// SOCKS5 without authentication: CONNECT to the host's first IPv4 address when known,
		/// else to its name.
		/// </summary>
		private static Socket ConnectSocks(string proxy, string host, ArrayList addresses, int port)
		{
			string proxyHost = proxy.Trim();
			int proxyPort = 1080;
			int colon = proxyHost.LastIndexOf(':');
			if(colon > 0)
			{
				proxyPort = Int32.Parse(proxyHost.Substring(colon + 1));
				proxyHost = proxyHost.Substring(0, colon);
			}
			Socket s = OpenHost(proxyHost, proxyPort);
			try
			{
				s.Send(new byte[] {5, 1, 0});
				byte[] b = Receive(s, 2);
				if(b[0] != 5 || b[1] != 0)
					throw new Exception("SOCKS5 proxy " + proxy + " asks for an authentication.");

				byte[] target = null;
				if(addresses != null)
				{
					foreach(IPAddress a in addresses)
					{
						if(target == null && a.AddressFamily == AddressFamily.InterNetwork)
							target = a.GetAddressBytes();
					}
				}
				byte[] request;
				if(target != null)
				{
					request = new byte[10] {5, 1, 0, 1, target[0], target[1], target[2], target[3], 0, 0};
				}
				else
				{
					byte[] name = Encoding.ASCII.GetBytes(host);
					request = new byte[7 + name.Length];
					request[0] = 5;
					request[1] = 1;
					request[3] = 3;
					request[4] = (byte)name.Length;
					name.CopyTo(request, 5);
				}
				request[request.Length - 2] = (byte)(port >> 8);
				request[request.Length - 1] = (byte)port;
				s.Send(request);

				b = Receive(s, 4);
				if(b[1] != 0)
				{
					string error = b[1] < socksErrors.Length ? socksErrors[b[1]] : "error " + b[1];
					throw new Exception("SOCKS5 proxy " + proxy + ": " + error + ".");
				}
				// skip the bound address and port
				if(b[3] == 1)
					Receive(s, 6);
				else if(b[3] == 4)
					Receive(s, 18);
				else
					Receive(s, Receive(s, 1)[0] + 2);
			}
			catch(Exception)
			{
				s.Close();
				throw;
			}
			return s;
		}

		private static byte[] Receive(Socket s, int count)
		{
			byte[] b = new byte[count];
			int done = 0;
			while(done < count)
			{
				int n = s.Receive(b, done, count - done, SocketFlags.None);
				if(n == 0)
					throw new Exception("The connection was closed by the remote host.");
				done += n;
			}
			return b;
		}

		/// <summary>
		/// Sends one command line and reads the reply.
		/// </summary>
		public static SMTPReply Command(Socket s, string line, StringBuilder log)
		{
			log.Append(">> " + line + "\r\n");
			s.Send(Encoding.ASCII.GetBytes(line + "\r\n"));
			return ReadReply(s, log);
		}

		/// <summary>
		/// Reads a reply, all its lines when it has several ("250-..."); Message is its text
		/// without the last CRLF.
		/// </summary>
		public static SMTPReply ReadReply(Socket s, StringBuilder log)
		{
			StringBuilder text = new StringBuilder();
			while(true)
			{
				StringBuilder line = new StringBuilder();
				byte b;
				while((b = Receive(s, 1)[0]) != '\n')
				{
					if(b != '\r')
						line.Append((char)b);
				}
				log.Append("<< " + line + "\r\n");
				if(text.Length > 0)
					text.Append("\r\n");
				text.Append(line.ToString());
				if(line.Length < 4 || line[3] != '-')
					break;
			}
			SMTPReply reply = new SMTPReply();
			reply.Message = text.ToString();
			try
			{
				reply.IntCode = Int32.Parse(reply.Message.Substring(0, 3));
			}
			catch(Exception)
			{
				throw new Exception("Bad reply: " + reply.Message);
			}
			return reply;
		}
	}
}
