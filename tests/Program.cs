using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Verifier;

namespace Tests
{
	/// <summary>
	/// Starts the program's state once as AppState.Main does, with the DNS server on this machine.
	/// The test host is not the program, so its files are pointed at a clean Data folder beside
	/// the tests, whose template serves as the working database.
	/// </summary>
	public class Program
	{
		static bool started;

		public static void Start()
		{
			if(started)
				return;
			started = true;
			string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data") + "/";
			foreach(string name in new string[] {"Settings.ini", "DomainRules.bin", "TextSources.bin", "Source.txt", "Good.txt", "Bad.txt"})
				File.Delete(data + name);
			Folders.Data = data;
			FileNames.Log = data + "Log.mdb";
			FileNames.SendingResultsXml = data + "SendingResults.Xml";
			FileNames.Settings = data + "Settings.ini";
			FileNames.DomainRules = data + "DomainRules.bin";
			FileNames.TextSources = data + "TextSources.bin";
			FileNames.Database = data + "lndata.mdb";
			AppState.SimpleSource = new SimpleSource();
			AppState.Registration = new Common.Registration("1", "verifier", AppState.HKEY);
			AppState.Start();
			AppState.Settings.SMTPSettings.DnsFromTcpIp = false;
			AppState.Settings.SMTPSettings.PrimaryDNS = "127.0.0.1";
			AppState.Settings.SMTPSettings.CheckConnection = false;
			ZendaDor.DNS.DnsResolver.DnsServers = new string[] {"127.0.0.1"};
		}

		/// <summary>
		/// A main window on the calling thread, as Main opens it after the wait dialog.
		/// </summary>
		public static MainForm OpenMainForm()
		{
			Start();
			AppState.waitDlg = new WaitDlg();
			AppState.waitDlg.Show();
			AppState.MainForm = new MainForm();
			Common.StaticCommon.MainForm = AppState.MainForm;
			AppState.MainForm.Show();
			Application.DoEvents();
			return AppState.MainForm;
		}

		/// <summary>
		/// The program has one main window; its source list's handler goes with it.
		/// </summary>
		public static void CloseMainForm()
		{
			AppState.Conveyer.Finished = null;
			Common.StaticCommon.MainForm = null;
			AppState.MainForm.Dispose();
			AppState.MainForm = null;
		}

		public static int LogCount(string message)
		{
			System.Data.OleDb.OleDbConnection cn = new System.Data.OleDb.OleDbConnection(AppState.cnstringLog);
			cn.Open();
			System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand("SELECT COUNT(*) FROM Log WHERE Message LIKE ?", cn);
			cmd.Parameters.Add("@Message", message);
			int count = Convert.ToInt32(cmd.ExecuteScalar());
			cn.Close();
			return count;
		}

		/// <summary>
		/// Lets the window's messages run until the run ends.
		/// </summary>
		public static void WaitForRun()
		{
			DateTime end = DateTime.Now.AddSeconds(60);
			while((AppState.Conveyer.Busy || AppState.Conveyer.thread == null) && DateTime.Now < end)
				Pump(20);
			Pump(200);
		}

		public static void Pump(int ms)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			do
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			while(DateTime.Now < end);
		}

		public static Control Find(Control parent, string name)
		{
			foreach(Control control in parent.Controls)
			{
				if(control.Name == name)
					return control;
				Control found = Find(control, name);
				if(found != null)
					return found;
			}
			return null;
		}
	}

	/// <summary>
	/// While it lives, drives the newest modal dialog on this thread: by default it keeps a message
	/// box's text and closes it; a test overrides Drive for its own dialog. Mono fires no timer
	/// again while its tick runs, so each dialog is driven from the message loop.
	/// </summary>
	public class DialogDriver : IDisposable
	{
		public ArrayList Texts = new ArrayList();
		System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		ArrayList driving = new ArrayList();
		delegate void DriveHandler(Form form);

		public DialogDriver()
		{
			timer.Interval = 100;
			timer.Tick += new EventHandler(Tick);
			timer.Start();
		}

		void Tick(object sender, EventArgs e)
		{
			Form form = null;
			foreach(Form open in Application.OpenForms)
				if(open.Visible && open.Modal)
					form = open;
			if(form == null || driving.Contains(form))
				return;
			driving.Add(form);
			form.BeginInvoke(new DriveHandler(Run), new object[] {form});
		}

		void Run(Form form)
		{
			try
			{
				Drive(form);
			}
			finally
			{
				driving.Remove(form);
			}
		}

		protected virtual void Drive(Form form)
		{
			FieldInfo field = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
			Texts.Add(field != null ? field.GetValue(form) : form.Text);
			form.Close();
		}

		public void Dispose()
		{
			timer.Stop();
			timer.Dispose();
		}
	}

	/// <summary>
	/// The maker's web host on this machine (port 80): keeps what each connection sends.
	/// </summary>
	public class WebHost : IDisposable
	{
		public StringBuilder Received = new StringBuilder();
		TcpListener listener = new TcpListener(IPAddress.Loopback, 80);

		public WebHost()
		{
			listener.Start();
			Thread thread = new Thread(new ThreadStart(Serve));
			thread.IsBackground = true;
			thread.Start();
		}

		void Serve()
		{
			try
			{
				while(true)
				{
					TcpClient client = listener.AcceptTcpClient();
					NetworkStream stream = client.GetStream();
					stream.ReadTimeout = 2000;
					byte[] buffer = new byte[65536];
					string text = "";
					try
					{
						int n;
						while(text.IndexOf("\r\n\r\n") < 0 || text.Length - text.IndexOf("\r\n\r\n") - 4 < ContentLength(text))
						{
							n = stream.Read(buffer, 0, buffer.Length);
							if(n <= 0)
								break;
							text += Encoding.UTF8.GetString(buffer, 0, n);
						}
						byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: 0\r\n\r\n");
						stream.Write(reply, 0, reply.Length);
					}
					catch(IOException)
					{
					}
					lock(Received)
						Received.Append(Uri.UnescapeDataString(text));
					client.Close();
				}
			}
			catch(SocketException)
			{
			}
		}

		static int ContentLength(string text)
		{
			int i = text.IndexOf("Content-Length: ");
			return i < 0 ? 0 : Convert.ToInt32(text.Substring(i + 16, text.IndexOf("\r\n", i) - i - 16));
		}

		public string Text
		{
			get
			{
				lock(Received)
					return Received.ToString();
			}
		}

		public void Dispose()
		{
			listener.Stop();
		}
	}
}
