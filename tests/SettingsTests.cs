using System;
using System.Windows.Forms;
using Common;
using Verifier;
using Xunit;

namespace Tests
{
	public class SettingsTests
	{
		/// <summary>
		/// Types a MAIL FROM address and a DNS server into the settings dialog, then presses OK or
		/// Cancel.
		/// </summary>
		class SettingsDriver : DialogDriver
		{
			public string mailFrom;
			public bool ok;

			protected override void Drive(Form form)
			{
				if(!(form is SettingsDlg))
				{
					base.Drive(form);
					return;
				}
				Program.Find(form, "textBoxMailFrom").Text = mailFrom;
				Program.Find(form, "textBoxSecondaryDNS").Text = "127.0.0.3";
				((Button)Program.Find(form, ok ? "buttonOK" : "buttonCancel")).PerformClick();
			}
		}

		[Fact]
		public void SettingsDialogKeepsOrDropsChangesAndTheNextStartUsesThem()
		{
			Program.Start();
			SettingsDriver driver = new SettingsDriver();
			try
			{
				driver.mailFrom = "checker@good.test";
				driver.ok = true;
				Assert.Equal(DialogResult.OK, AppState.settingsDlg.ShowDialog());
				Assert.Equal(new string[] {"127.0.0.1", "127.0.0.3"}, ZendaDor.DNS.DnsResolver.DnsServers);
				driver.mailFrom = "dropped@good.test";
				driver.ok = false;
				AppState.settingsDlg.ShowDialog();
			}
			finally
			{
				driver.Dispose();
			}
			Assert.Equal("checker@good.test", AppState.Settings.SMTPSettings.MailFROM);

			AppState.Stop();
			AppState.Start();
			Assert.Equal("checker@good.test", AppState.Settings.SMTPSettings.MailFROM);
			Assert.Equal(new string[] {"127.0.0.1", "127.0.0.3"}, ZendaDor.DNS.DnsResolver.DnsServers);
		}

		class ErrorDriver : DialogDriver
		{
			protected override void Drive(Form form)
			{
				if(!(form is AppCommon.MainErrorDlg))
				{
					base.Drive(form);
					return;
				}
				((Button)Program.Find(form, "buttonSend")).PerformClick();
				form.Close();
			}
		}

		[Fact]
		public void ErrorsReachTheUserAndBugReportsReachTheMaker()
		{
			Program.Start();
			AppCommon.MainErrorDlg dlg = new AppCommon.MainErrorDlg();
			dlg.handlerSendWebBugReport += new AppCommon.Exceptions.delegateSendWebBugReport(WebReports.SendWebBugReport);
			ErrorDriver driver = new ErrorDriver();
			WebHost host = new WebHost();
			try
			{
				ExMgr.Alert(new Exception("first warning"));
				ExMgr.OnThreadException(null, new System.Threading.ThreadExceptionEventArgs(new Exception("thread failure")));
				dlg.Open(new InvalidOperationException("start failure"));
				host.Dispose();
				dlg.Open(new InvalidOperationException("unsent failure"));
			}
			finally
			{
				driver.Dispose();
				host.Dispose();
			}
			Assert.Equal("first warning", driver.Texts[0]);
			Assert.Equal("thread failure", driver.Texts[1]);
			Assert.Equal("The bug report has been sent. Thank you.", driver.Texts[2]);
			Assert.Equal("The bug report could not be sent.", driver.Texts[3]);
			Assert.Contains("type=BugReport", host.Text);
			Assert.Contains("System.InvalidOperationException: start failure", host.Text);
		}
	}
}
