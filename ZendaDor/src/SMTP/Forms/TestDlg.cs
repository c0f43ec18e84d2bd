using System;
using System.Collections;
using System.Drawing;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ZendaDor.DNS;
using ZendaDor.DNS.DnsLib;

namespace ZendaDor.SMTP.Forms
{
	/// <summary>
	/// Tests DNS, the internet connection and the sending mode on a background thread, writing a
	/// line per check; Start is enabled when the test passes.
	/// </summary>
	public class TestDlg : System.Windows.Forms.Form
	{
		public System.Windows.Forms.TextBox textBox;
		public System.Windows.Forms.CheckBox checkBox;
		public System.Windows.Forms.Button buttonStart;
		public System.Windows.Forms.Button buttonCancel;
		public SMTPSettings smtpSettings;

		private Thread thread;
		private const string TestDomain = "gmail.com";
		private const string WebHost = "www.google.com";
		private delegate void LineHandler(string line);
		private delegate string[] ListHandler(string title, string prompt, string[] lines);

		public TestDlg()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.textBox = new System.Windows.Forms.TextBox();
			this.checkBox = new System.Windows.Forms.CheckBox();
			this.buttonStart = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textBox
			// 
			this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox.Location = new System.Drawing.Point(8, 8);
			this.textBox.Multiline = true;
			this.textBox.Name = "textBox";
			this.textBox.ReadOnly = true;
			this.textBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox.Size = new System.Drawing.Size(468, 146);
			this.textBox.TabIndex = 0;
			this.textBox.Text = "";
			// 
			// checkBox
			// 
			this.checkBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.checkBox.Location = new System.Drawing.Point(8, 164);
			this.checkBox.Name = "checkBox";
			this.checkBox.Size = new System.Drawing.Size(280, 24);
			this.checkBox.TabIndex = 1;
			this.checkBox.Text = "Test the connection before each run";
			// 
			// buttonStart
			// 
			this.buttonStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonStart.Enabled = false;
			this.buttonStart.Location = new System.Drawing.Point(320, 164);
			this.buttonStart.Name = "buttonStart";
			this.buttonStart.TabIndex = 2;
			this.buttonStart.Text = "Start";
			this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.Location = new System.Drawing.Point(401, 164);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// TestDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(484, 195);
			this.Controls.Add(this.textBox);
			this.Controls.Add(this.checkBox);
			this.Controls.Add(this.buttonStart);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TestDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Connection Test";
			this.ResumeLayout(false);

		}
		#endregion

		public void Open(SMTPSettings settings)
		{
			smtpSettings = settings;
			checkBox.Checked = settings.CheckConnection;
		}

		/// <summary>
		/// Prepares the test thread; it starts when the dialog is loaded.
		/// </summary>
		public void StartTest()
		{
			thread = new Thread(new ThreadStart(Test));
			thread.Name = "Connection test";
			thread.IsBackground = true;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if(thread != null && (thread.ThreadState & ThreadState.Unstarted) != 0)
				thread.Start();
		}

		/// <summary>
		/// Closing the dialog other than by Start stops the test.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			if(DialogResult != DialogResult.OK)
				AbortTest();
			base.OnClosed(e);
		}

		/// <summary>
		/// Runs on the test thread: DNS, internet, then the sending mode's check.
		/// </summary>
		public virtual void Test()
		{
			try
			{
				CheckDNS();
				if(!smtpSettings.dnsok)
					return;
				CheckInternet();
				if(!smtpSettings.inetok)
					return;
				if(smtpSettings.SendingMode == SendingMode.Socks5)
					CheckSocks();
				else
					CheckDirect();
				if(smtpSettings.SendingMode == SendingMode.Socks5 ? smtpSettings.socksok : smtpSettings.directok)
					Invoke(new MethodInvoker(EnableStart));
			}
			catch(ThreadAbortException)
			{
			}
			catch(Exception e)
			{
				WriteLine("Test failed - " + e.Message);
			}
		}

		public void CheckDNS()
		{
			smtpSettings.dnsok = false;
			if(smtpSettings.DnsFromTcpIp)
				DnsResolver.DnsServers = null;
			else
				DnsResolver.DnsServers = new string[] {smtpSettings.PrimaryDNS, smtpSettings.SecondaryDNS};
			try
			{
				MXRecord[] mx = new DnsResolver().GetMXRecords(TestDomain);
				if(mx.Length == 0)
					throw new Exception("no MX record for " + TestDomain + ".");
				smtpSettings.dnsok = true;
				WriteLine("DNS servers: OK (" + mx[0].exchange + ")");
			}
			catch(Exception e)
			{
				WriteLine("DNS servers: failed - " + e.Message);
			}
		}

		public void CheckInternet()
		{
			smtpSettings.inetok = false;
			try
			{
				SMTPSender.OpenHost(WebHost, 80).Close();
				smtpSettings.inetok = true;
				WriteLine("Internet connection: OK (" + WebHost + ")");
			}
			catch(Exception e)
			{
				WriteLine("Internet connection: failed - " + e.Message);
			}
		}

		public void CheckDirect()
		{
			smtpSettings.directok = false;
			try
			{
				string host = CheckGreeting(null);
				smtpSettings.directok = true;
				WriteLine("Direct sending (port 25): OK (" + host + ")");
			}
			catch(Exception e)
			{
				WriteLine("Direct sending (port 25): failed - " + e.Message);
			}
		}

		public void CheckSocks()
		{
			smtpSettings.socksok = false;
			int count = 0;
			string[] proxies = smtpSettings.Socks5Proxies;
			if(proxies == null)
				proxies = new string[0];
			foreach(string proxy in proxies)
			{
				if(proxy == null || proxy.Trim().Length == 0)
					continue;
				count++;
				try
				{
					string host = CheckGreeting(proxy.Trim());
					smtpSettings.socksok = true;
					WriteLine("SOCKS5 proxy " + proxy + ": OK (" + host + ")");
				}
				catch(Exception e)
				{
					WriteLine("SOCKS5 proxy " + proxy + ": failed - " + e.Message);
				}
			}
			if(count == 0)
				WriteLine("SOCKS5 proxies: failed - none is set");
		}

		/// <summary>
		/// Connects to port 25 of the best exchanger of the test domain (through proxy unless
		/// null) and returns its name if it greets with 220; throws otherwise.
		/// </summary>
		private string CheckGreeting(string proxy)
		{
			DnsResolver resolver = new DnsResolver();
			MXRecord[] mx = resolver.GetMXRecords(TestDomain);
			string host = mx.Length > 0 ? mx[0].exchange : TestDomain;
			Socket s = SMTPSender.Connect(host, (ArrayList)resolver.Addresses[host.ToLower()], proxy);
			try
			{
				StringBuilder log = new StringBuilder();
				SMTPReply reply = SMTPSender.ReadReply(s, log);
				if(reply.IntCode != 220)
					throw new Exception(reply.Message);
				SMTPSender.Command(s, "QUIT", log);
			}
			finally
			{
				s.Close();
			}
			return host;
		}

		public void SetupDNS()
		{
			string[] lines = ShowList("DNS servers", "DNS servers, one a line:", new string[] {smtpSettings.PrimaryDNS, smtpSettings.SecondaryDNS});
			if(lines == null)
				return;
			smtpSettings.DnsFromTcpIp = false;
			smtpSettings.PrimaryDNS = lines.Length > 0 ? lines[0] : "";
			smtpSettings.SecondaryDNS = lines.Length > 1 ? lines[1] : "";
		}

		public void SetupProxy()
		{
			string[] lines = ShowList("SOCKS5 proxies", "SOCKS5 proxies, one host:port a line:", smtpSettings.Socks5Proxies);
			if(lines != null)
				smtpSettings.Socks5Proxies = lines;
		}

		/// <summary>
		/// Shows a ListDlg on the UI thread; null when cancelled.
		/// </summary>
		private string[] ShowList(string title, string prompt, string[] lines)
		{
			if(InvokeRequired)
				return (string[])Invoke(new ListHandler(ShowList), new object[] {title, prompt, lines});
			ListDlg dlg = new ListDlg(title, prompt, lines);
			try
			{
				if(dlg.ShowDialog(this) != DialogResult.OK)
					return null;
				return dlg.Lines;
			}
			finally
			{
				dlg.Dispose();
			}
		}

		/// <summary>
		/// Adds a line to the text box, from any thread.
		/// </summary>
		private void WriteLine(string line)
		{
			if((Thread.CurrentThread.ThreadState & ThreadState.AbortRequested) != 0)
				return;
			try
			{
				if(textBox.InvokeRequired)
					textBox.Invoke(new LineHandler(WriteLine), new object[] {line});
				else
					textBox.AppendText(line + "\r\n");
			}
			catch(InvalidOperationException)
			{
			}
		}

		private void EnableStart()
		{
			buttonStart.Enabled = true;
		}

		private void AbortTest()
		{
			if(thread != null && thread.IsAlive)
				thread.Abort();
		}

		private void buttonStart_Click(object sender, System.EventArgs e)
		{
			smtpSettings.CheckConnection = checkBox.Checked;
			DialogResult = DialogResult.OK;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			AbortTest();
			DialogResult = DialogResult.Cancel;
		}
	}
}
