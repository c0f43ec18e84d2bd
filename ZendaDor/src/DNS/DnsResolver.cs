using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using ZendaDor.DNS.DnsLib;

namespace ZendaDor.DNS
{
	/// <summary>
	/// Looks up MX records with a query over UDP port 53.
	/// </summary>
	public class DnsResolver
	{
		/// <summary>
		/// The servers asked in turn; null (or only blank entries) means the system's servers.
		/// </summary>
		public static string[] DnsServers;

		/// <summary>
		/// Filled by the last query: lower-case host name -> ArrayList of IPAddress, from the A
		/// records of the answer's additional section.
		/// </summary>
		public Hashtable Addresses = new Hashtable();

		private const int Timeout = 3000;
		private const int Tries = 2;
		private static Random random = new Random();

		public DnsResolver()
		{
		}

		/// <summary>
		/// Returns the MX records of domain by preference, lowest first; an empty array when the
		/// domain has none. Throws with an ErrorMsgs text on an error reply or when no server
		/// answers.
		/// </summary>
		public MXRecord[] GetMXRecords(string domain)
		{
			Addresses = new Hashtable();
			int id;
			lock(random)
			{
				id = random.Next(65536);
			}
			byte[] query = BuildQuery(domain, id);
			string[] servers = GetServers();
			for(int i = 0; i < servers.Length; i++)
			{
				for(int t = 0; t < Tries; t++)
				{
					byte[] answer = Ask(servers[i], query);
					if(answer != null && answer.Length >= 12 && U16(answer, 0) == id)
						return Parse(answer);
				}
			}
			throw new Exception(ErrorMsgs.Msgs[6]);
		}

		private static string[] GetServers()
		{
			ArrayList list = new ArrayList();
			if(DnsServers != null)
			{
				foreach(string s in DnsServers)
				{
					if(s != null && s.Trim().Length > 0)
						list.Add(s.Trim());
				}
			}
			if(list.Count == 0)
			{
				try
				{
					foreach(NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
					{
						foreach(IPAddress a in ni.GetIPProperties().DnsAddresses)
						{
							if(a.AddressFamily == AddressFamily.InterNetwork && !list.Contains(a.ToString()))
								list.Add(a.ToString());
						}
					}
				}
				catch(Exception)
				{
				}
			}
			if(list.Count == 0 && File.Exists("/etc/resolv.conf"))
			{
				foreach(string line in File.ReadAllLines("/etc/resolv.conf"))
				{
					string[] words = line.Trim().Split(new char[] {' ', '\t'}, StringSplitOptions.RemoveEmptyEntries);
					if(words.Length > 1 && words[0] == "nameserver")
						list.Add(words[1]);
				}
			}
			return (string[])list.ToArray(typeof(string));
		}

		private static byte[] BuildQuery(string domain, int id)
		{
			MemoryStream ms = new MemoryStream();
			// header: id, flags (recursion desired), one question
			byte[] header = new byte[] {(byte)(id >> 8), (byte)id, 1, 0, 0, 1, 0, 0, 0, 0, 0, 0};
			ms.Write(header, 0, header.Length);
			foreach(string label in domain.Trim().TrimEnd('.').Split('.'))
			{
				byte[] b = Encoding.ASCII.GetBytes(label);
				ms.WriteByte((byte)b.Length);
				ms.Write(b, 0, b.Length);
			}
			// end of name, QTYPE 15 (MX), QCLASS 1 (IN)
			byte[] tail = new byte[] {0, 0, 15, 0, 1};
			ms.Write(tail, 0, tail.Length);
			return ms.ToArray();
		}

		/// <summary>
		/// Sends the query to one server; null when it does not answer (time-out, refused port,
		/// bad address).
		/// </summary>
		private static byte[] Ask(string server, byte[] query)
		{
			Socket s = null;
			try
			{
				s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				s.ReceiveTimeout = Timeout;
				s.Connect(new IPEndPoint(IPAddress.Parse(server), 53));
				s.Send(query);
				byte[] buffer = new byte[4096];
				int n = s.Receive(buffer);
				byte[] answer = new byte[n];
				Array.Copy(buffer, answer, n);
				return answer;
			}
			catch(Exception)
			{
				return null;
			}
			finally
			{
				if(s != null)
					s.Close();
			}
		}

		private MXRecord[] Parse(byte[] m)
		{
			int rcode = m[3] & 0x0F;
			if(rcode != 0)
			{
				if(rcode < ErrorMsgs.Msgs.Length)
					throw new Exception(ErrorMsgs.Msgs[rcode]);
				throw new Exception(rcode + ": DNS error.");
			}
			int qd = U16(m, 4);
			int an = U16(m, 6);
			int total = an + U16(m, 8) + U16(m, 10);
			int additional = total - U16(m, 10);
			int pos = 12;
			for(int i = 0; i < qd; i++)
			{
				ReadName(m, ref pos);
				pos += 4;
			}
			ArrayList records = new ArrayList();
			for(int i = 0; i < total; i++)
			{
				string name = ReadName(m, ref pos);
				int type = U16(m, pos);
				int length = U16(m, pos + 8);
				pos += 10;
				if(i < an && type == 15)
				{
					MXRecord mx = new MXRecord();
					mx.preference = U16(m, pos);
					int p = pos + 2;
					mx.exchange = ReadName(m, ref p);
					int at = 0;
					while(at < records.Count && ((MXRecord)records[at]).preference <= mx.preference)
						at++;
					records.Insert(at, mx);
				}
				else if(i >= additional && type == 1 && length == 4)
				{
					byte[] ip = new byte[4];
					Array.Copy(m, pos, ip, 0, 4);
					string key = name.ToLower();
					if(Addresses[key] == null)
						Addresses[key] = new ArrayList();
					((ArrayList)Addresses[key]).Add(new IPAddress(ip));
				}
				pos += length;
			}
			return (MXRecord[])records.ToArray(typeof(MXRecord));
		}

		/// <summary>
		/// Reads a name at pos, following compression pointers, and moves pos past it.
		/// </summary>
		private static string ReadName(byte[] m, ref int pos)
		{
			StringBuilder name = new StringBuilder();
			int p = pos;
			bool jumped = false;
			int jumps = 0;
			while(m[p] != 0)
			{
				if((m[p] & 0xC0) == 0xC0)
				{
					if(!jumped)
						pos = p + 2;
					jumped = true;
					if(++jumps > 64)
						throw new Exception("Bad name in the DNS answer.");
					p = ((m[p] & 0x3F) << 8) | m[p + 1];
					continue;
				}
				if(name.Length > 0)
					name.Append('.');
				name.Append(Encoding.ASCII.GetString(m, p + 1, m[p]));
				p += m[p] + 1;
			}
			if(!jumped)
				pos = p + 1;
			return name.ToString();
		}

		private static int U16(byte[] m, int pos)
		{
			return (m[pos] << 8) | m[pos + 1];
		}
	}
}
