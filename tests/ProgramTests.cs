using System;
using System.IO;
using System.Windows.Forms;
using Common;
using Verifier;
using Xunit;

namespace Tests
{
	public class ProgramTests
	{
		internal static string TempFile(string text)
		{
			string path = Path.GetTempFileName();
			StreamWriter writer = new StreamWriter(path);
			writer.Write(text);
			writer.Close();
			return path;
		}

		[Fact]
		public void StartLoadsTheDataAndTheMainWindowHostsTheLists()
		{
			MainForm form = Program.OpenMainForm();
			try
			{
				Assert.True(File.Exists(FileNames.Database));
				Assert.True(AppState.waitDlg.IsDisposed);
				Assert.Equal(AppState.TextSources.Count, form.textSourceBox.listView.Items.Count);
				Assert.Equal(AppState.DomainRules.Count, form.domainRulesBox.listView.Items.Count);
				Assert.Equal(8, AppState.SendingResults[8].Code);
			}
			finally
			{
				Program.CloseMainForm();
			}
			AppState.Stop();
			Assert.True(File.Exists(FileNames.Settings));
		}

		[Fact]
		public void SourceListTakesTheAddressesOfAnyFileAndKeepsThem()
		{
			Program.Start();
			string path = TempFile("To: ann@mail.example; bob.smith@sub.mail.example\r\n\0\u0001binary carl+x@host.example.org, not@an, @none.com\r\n");
			Assert.Equal("ann@mail.example\r\nbob.smith@sub.mail.example\r\ncarl+x@host.example.org\r\n", TextFile.GetEmails(path));
			Assert.Equal("ann@mail.example\r\n", TextFile.GetNEmails(path, 1));
			Assert.Equal(String.Empty, TextFile.GetNEmails(path + ".missing", 10));

			AppState.SimpleSource.Emails = TextFile.GetNEmails(path, 50000);
			AppState.SimpleSource.Good = "ann@mail.example\r\n";
			AppState.SimpleSource.Save();
			SimpleSource restarted = new SimpleSource();
			restarted.Open();
			Assert.Equal(AppState.SimpleSource.Emails, restarted.Emails);
			Assert.Equal("ann@mail.example\r\n", restarted.Good);
			Assert.Equal(3, TextFile.GetLinesCount(restarted.FileName));
			Assert.Equal(0, TextFile.GetLinesCount(restarted.FileName + ".missing"));
		}

		[Fact]
		public void DomainRulesAreKeptAndLookedUpByTheirExactDomain()
		{
			string path = Path.GetTempFileName();
			DomainRules rules = DomainRules.Deserialize(path);
			Assert.Equal(0, rules.Count);
			DomainRule rule = new DomainRule("rule.example");
			rule.Action = DomainAction.MarkBad;
			rules.Add(rule);

			DomainRules restarted = DomainRules.Deserialize(path);
			Assert.Equal(DomainAction.MarkBad, restarted["rule.example"].Action);
			Assert.Null(restarted["other.example"]);
			Assert.Equal("rule.example", EmailTools.GetDomain("Someone@Rule.Example"));

			string unreadable = TempFile("rules saved by an older version");
			DomainRules.Deserialize(unreadable).Add(rule);
			Assert.Equal("rules saved by an older version", File.ReadAllText(unreadable + ".bak"));
		}

		/// <summary>
		/// OK on a rule without a domain shows the error and leaves the dialog open.
		/// </summary>
		class EmptyRuleDriver : DialogDriver
		{
			public bool stillOpen;

			protected override void Drive(Form form)
			{
				if(!(form is DomainRuleDlg))
				{
					base.Drive(form);
					return;
				}
				((Button)Program.Find(form, "buttonOK")).PerformClick();
				stillOpen = form.Visible && form.DialogResult == DialogResult.None;
				form.Close();
			}
		}

		[Fact]
		public void DomainRuleDialogRefusesAnEmptyDomain()
		{
			EmptyRuleDriver driver = new EmptyRuleDriver();
			DomainRuleDlg dlg = new DomainRuleDlg(new DomainRule());
			Assert.Equal(DialogResult.Cancel, dlg.ShowDialog());
			driver.Dispose();
			Assert.True(driver.stillOpen);
			Assert.Equal("Please, enter domain!", driver.Texts[0]);
		}

		[Fact]
		public void TextSourcesAreKeptAndShowTheirFirstHundredLines()
		{
			Program.Start();
			string text = "";
			for(int i = 0; i < 150; i++)
				text += "user" + i + "@mail.example\r\n";
			TextSource source = new TextSource();
			source.FileName = TempFile(text);
			source.FileNameGood = TempFile("user1@mail.example\r\n");
			source.FileNameBad = source.FileName + ".bad";

			string path = Path.GetTempFileName();
			TextSources sources = TextSources.Deserialize(path);
			sources.Add(source);
			TextSource edited = sources[0].Clone();
			edited.FileNameBad = source.FileName + ".bad2";
			sources[0] = edited;

			TextSources restarted = TextSources.Deserialize(path);
			Assert.Equal(source.FileNameBad + "2", restarted[source.FileName].FileNameBad);

			Form host = new Form();
			TextSourceBox box = new TextSourceBox();
			host.Controls.Add(box);
			host.Show();
			box.Bind(restarted);
			Program.Pump(100);
			Assert.Equal(100, box.TextSource.Emails.Split('\n').Length - 1);
			Assert.Equal("Total: 150", Program.Find(box, "labelSourceCount").Text);
			Assert.Equal("Total: 1", Program.Find(box, "labelGoodCount").Text);
			host.Dispose();
			restarted.RemoveAt(0);
			Assert.Equal(0, TextSources.Deserialize(path).Count);
		}

		[Fact]
		public void AboutShowsATrialCopyThatRefusesEveryKey()
		{
			Program.Start();
			AboutDlg dlg = new AboutDlg();
			Assert.Equal("Unregistered trial copy", Program.Find(dlg, "labelRegistered").Text);
			Assert.False(AppState.Registration.Register("ABCD-1234-EFGH-5678"));
			Assert.True(AppState.Registration.IsTrial);
			Assert.True(new Registration("1", "verifier", AppState.HKEY).IsTrial);
			dlg.Dispose();
		}

		[Fact]
		public void SettingsHaveDefaultsAndSurviveARestart()
		{
			string path = Path.GetTempFileName();
			File.Delete(path);
			Settings settings = Settings.Load(path);
			Assert.True(settings.SMTPSettings.DnsFromTcpIp);
			Assert.True(settings.SkipJustBlocked);
			Assert.Equal(5, settings.SMTPSettings.ThreadsCount);

			settings.SMTPSettings.SendingMode = ZendaDor.SMTP.SendingMode.Socks5;
			settings.SMTPSettings.Socks5Proxies = new string[] {"127.0.0.1:1080"};
			settings.DontCheckBadEmailsWithinDays = 7;
			settings.LastCompact = DateTime.Today;
			settings.Save();
			Settings restarted = Settings.Load(path);
			Assert.Equal(ZendaDor.SMTP.SendingMode.Socks5, restarted.SMTPSettings.SendingMode);
			Assert.Equal("127.0.0.1:1080", restarted.SMTPSettings.Socks5Proxies[0]);
			Assert.Equal(7, restarted.DontCheckBadEmailsWithinDays);
			Assert.Equal(DateTime.Today, restarted.LastCompact);

			bool refused = false;
			try
			{
				Settings.Load(TempFile("<Settings><broken"));
			}
			catch(InvalidOperationException)
			{
				refused = true;
			}
			Assert.True(refused);
		}

		[Fact]
		public void DataFilesAreReadWhenPresentAndRefusedWhenMissing()
		{
			Program.Start();
			int before = Program.LogCount("data file check");
			AppState.Log.Add("Test", "data file check", "details");
			Assert.Equal(before + 1, Program.LogCount("data file check"));

			System.Data.OleDb.OleDbConnection cn = new System.Data.OleDb.OleDbConnection(String.Format(AppState.cnstringTemplate, FileNames.Log + ".missing"));
			bool refused = false;
			try
			{
				cn.Open();
			}
			catch(FileNotFoundException)
			{
				refused = true;
			}
			Assert.True(refused);
			Assert.Equal(0, TextSources.Deserialize(FileNames.TextSources + ".missing").Count);
		}
	}
}
