/*
 * Runs a connection test using controls and check helpers inherited from the base dialog. It
 * checks DNS first, then internet access, then the route for the sending mode, direct or socks5.
 * Only a passing direct or socks check enables Start. Failed DNS and socks checks let the user
 * change settings and retry in a loop.
 */
using System;
using System.Threading;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FEV
{
	public class TestDlg : ZendaDor.SMTP.Forms.TestDlg
	{
		private System.ComponentModel.Container components = null;

		public TestDlg()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// buttonStart
			// 
			this.buttonStart.Name = "buttonStart";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Name = "buttonCancel";
			// 
			// checkBox
			// 
			this.checkBox.Name = "checkBox";
			// 
			// textBox
			// 
			this.textBox.Name = "textBox";
			// 
			// TestDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(484, 195);
			this.Name = "TestDlg";
			this.ResumeLayout(false);

		}

		public override void Test()
		{
			try 
			{
				// check the DNS servers
				while(true)
				{
					// Repeats until smtpSettings.dnsok is set after a check or the user cancels;
					// any other answer opens SetupDNS and checks again.
					CheckDNS();
					if (smtpSettings.dnsok) break;
					DialogResult rt = Common.Dialogs.Confirm(this, "DNS servers doesn't work.\r\nPlease specify other.\r\n", "DNS servers doesn't work");
					if (rt == DialogResult.Cancel) return;
					SetupDNS();
				}

					// Connection
					CheckInternet();
					// Without internet access the test ends here without enabling Start; the
					// finally block still sends the report.
					if (!smtpSettings.inetok) return;

					if (smtpSettings.SendingMode == ZendaDor.SMTP.SendingMode.Direct)
					{
						CheckDirect();
						if (smtpSettings.directok) 
						{
							buttonStart.Enabled = true;
						}
						else
						{
							Common.Dialogs.Confirm(this, "Direct sending (port 25) is blocked by your ISP.\r\nPlease change sending type to use socks proxy servers.", "Direct sending is blocked");
						}
					} 
					else if (smtpSettings.SendingMode == ZendaDor.SMTP.SendingMode.Socks5)
					{
						while(true)
						{
							CheckSocks();
							if (smtpSettings.socksok)
							{
								buttonStart.Enabled = true;
								break;
							}
							else
							{
								DialogResult rt = Common.Dialogs.Confirm(this, "The socks5 proxy servers don't work.\r\nPlease specify other proxy", "Socks proxy don't work");
								if (rt != DialogResult.OK) break;
								SetupProxy();
							}
						}
					}
			} 
			catch(System.Exception e)
			{
				// A ThreadAbortException is left unreported, so an aborted thread does not show up
				// as an error.
				if (e.GetType() != typeof(System.Threading.ThreadAbortException))
				{
					Common.ExMgr.Error(e);
				}
			}
			finally
			{
				// Runs on every exit, including the early returns, and sends the text box contents
				// with the report.
				Common.WebReports.SendWebReportTestConnection(textBox.Text);
			}
		}
	}
}
