using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZendaDor.DNS;
using ZendaDor.DNS.DnsLib;
using ZendaDor.SMTP;
using ZendaDor.SMTP.Forms;

namespace Tests
{
	/// <summary>
	/// Runs against the loopback peers of .ci/peers: dnsmasq, postfix and microsocks.
	/// </summary>
	public class ZendaDorTests
	{
		[Fact]
		public void ResolverReturnsTheExchangerOfGoodTest()
		{
			string[] saved = DnsResolver.DnsServers;
			DnsResolver.DnsServers = new string[] {"127.0.0.1"};
			try
			{
				DnsResolver resolver = new DnsResolver();
				MXRecord[] mx = resolver.GetMXRecords("good.test");
				Assert.Equal("mx.good.test", Assert.Single(mx).exchange);
				Assert.Equal(IPAddress.Loopback, ((ArrayList)resolver.Addresses["mx.good.test"])[0]);
			}
			finally
			{
				DnsResolver.DnsServers = saved;
			}
		}

		[Fact]
		public void ResolverWithoutAnswerReportsTheTimeOut()
		{
			string[] saved = DnsResolver.DnsServers;
			DnsResolver.DnsServers = new string[] {"", "127.0.0.9"};
			try
			{
				string message = null;
				try
				{
					new DnsResolver().GetMXRecords("good.test");
				}
				catch(Exception e)
				{
					message = e.Message;
				}
				Assert.NotNull(message);
				Assert.StartsWith("6:", message);
			}
			finally
			{
				DnsResolver.DnsServers = saved;
			}
		}

		[Fact]
		public void DirectMailerReportsRcptRepliesAndDnsFailures()
		{
			Hashtable done = Check(NewSettings(SendingMode.Direct, null),
				new string[] {"postmaster@good.test", "no-such-user@good.test", "someone@missing.test"});
			SMTPTask good = (SMTPTask)done["postmaster@good.test"];
			Assert.Equal(250, good.Reply.IntCode);
			Assert.Equal("mx.good.test", good.Sender.smtpHost);
			Assert.Contains(">> RCPT TO:<postmaster@good.test>", good.Log.ToString());
			SMTPTask bad = (SMTPTask)done["no-such-user@good.test"];
			Assert.Equal(550, bad.Reply.IntCode);
			Assert.Contains("User unknown", bad.Reply.Message);
			SMTPTask missing = (SMTPTask)done["someone@missing.test"];
			Assert.Equal(0, missing.Reply.IntCode);
			Assert.StartsWith("3:", missing.Reply.Message);
		}

		[Fact]
		public void DirectMailerWorksThroughSocks5()
		{
			Hashtable done = Check(NewSettings(SendingMode.Socks5, "127.0.0.1:1080"),
				new string[] {"root@good.test", "no-such-user@good.test"});
			Assert.Equal(250, ((SMTPTask)done["root@good.test"]).Reply.IntCode);
			Assert.Equal(550, ((SMTPTask)done["no-such-user@good.test"]).Reply.IntCode);
		}

		[Fact]
		public void RefusedProxyGivesConnectionFailed()
		{
			Hashtable done = Check(NewSettings(SendingMode.Socks5, "127.0.0.1:1081"),
				new string[] {"postmaster@good.test"});
			SMTPTask task = (SMTPTask)done["postmaster@good.test"];
			Assert.Equal(0, task.Reply.IntCode);
			Assert.StartsWith("Connection failed: ", task.Reply.Message);
		}

		[Fact]
		public void TestDlgPassesAndEnablesStart()
		{
			string[] saved = DnsResolver.DnsServers;
			DnsResolver.DnsServers = null;
			TcpListener web = new TcpListener(IPAddress.Loopback, 80);
			web.Start();
			TestDlg dlg = new TestDlg();
			try
			{
				SMTPSettings settings = NewSettings(SendingMode.Direct, null);
				settings.CheckConnection = false;
				dlg.Open(settings);
				dlg.StartTest();
				DialogCloser closer = new DialogCloser(dlg);
				DialogResult result = dlg.ShowDialog();
				closer.Dispose();
				Assert.Equal(DialogResult.OK, result);
				Assert.True(settings.dnsok && settings.inetok && settings.directok);
				Assert.Contains("DNS servers: OK (mx.good.test)", dlg.textBox.Text);
				Assert.Equal(new string[] {"127.0.0.1", ""}, DnsResolver.DnsServers);
			}
			finally
			{
				dlg.Dispose();
				web.Stop();
				DnsResolver.DnsServers = saved;
			}
		}

		private static SMTPSettings NewSettings(SendingMode mode, string proxy)
		{
			SMTPSettings settings = new SMTPSettings();
			settings.DnsFromTcpIp = false;
			settings.PrimaryDNS = "127.0.0.1";
			settings.SendingMode = mode;
			if(proxy != null)
				settings.Socks5Proxies = new string[] {proxy};
			return settings;
		}

		/// <summary>
		/// Runs the recipients through a DirectMailer; returns Rcpt -> processed SMTPTask.
		/// </summary>
		private static Hashtable Check(SMTPSettings settings, string[] rcpts)
		{
			string[] saved = DnsResolver.DnsServers;
			DnsResolver.DnsServers = new string[] {settings.PrimaryDNS};
			DirectMailer mailer = new DirectMailer();
			Hashtable done = new Hashtable();
			try
			{
				mailer.Setup(settings);
				mailer.Start();
				foreach(string rcpt in rcpts)
				{
					SMTPTask task = new SMTPTask();
					task.From = settings.MailFROM;
					task.DomainForHELO = settings.DomainForHELO;
					task.Rcpt = rcpt;
					mailer.AddTask(task);
				}
				DateTime deadline = DateTime.Now.AddSeconds(60);
				while(done.Count < rcpts.Length && DateTime.Now < deadline)
				{
					while(mailer.Processed.Count > 0)
					{
						SMTPTask task = mailer.Processed.Dequeue();
						done[task.Rcpt] = task;
					}
					Thread.Sleep(50);
				}
			}
			finally
			{
				mailer.Stop();
				DnsResolver.DnsServers = saved;
			}
			Assert.Equal(rcpts.Length, done.Count);
			return done;
		}

		/// <summary>
		/// Clicks Start once the test enables it, or cancels after 60 s.
		/// </summary>
		private class DialogCloser : IDisposable
		{
			private TestDlg dlg;
			private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			private DateTime deadline = DateTime.Now.AddSeconds(60);

			public DialogCloser(TestDlg dlg)
			{
				this.dlg = dlg;
				timer.Interval = 100;
				timer.Tick += new EventHandler(Tick);
				timer.Start();
			}

			private void Tick(object sender, EventArgs e)
			{
				if(dlg.buttonStart.Enabled)
					dlg.buttonStart.PerformClick();
				else if(DateTime.Now > deadline)
					dlg.buttonCancel.PerformClick();
			}

			public void Dispose()
			{
				timer.Dispose();
			}
		}
	}
}
