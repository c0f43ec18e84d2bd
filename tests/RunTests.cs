using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Common;
using Verifier;
using Xunit;

namespace Tests
{
	public class RunTests
	{
		static void SetSource(string text)
		{
			AppState.SimpleSource.Emails = text;
			AppState.SimpleSource.Good = AppState.SimpleSource.Bad = "";
			AppState.SimpleSource.Save();
		}

		static void AddRule(string domain, DomainAction action)
		{
			if(AppState.DomainRules[domain] != null)
				return;
			DomainRule rule = new DomainRule(domain);
			rule.Action = action;
			AppState.DomainRules.Add(rule);
		}

		/// <summary>
		/// Runs the source list through the Start button's code and waits for the end; true when
		/// the progress dialog was seen.
		/// </summary>
		static bool Run(MainForm form)
		{
			bool progress = false;
			form.simpleSourceBox.Start();
			while(AppState.Conveyer.Busy)
			{
				foreach(Form open in Application.OpenForms)
					if(open.Text == "Verification" && open.Visible)
						progress = true;
				Program.Pump(20);
			}
			Program.Pump(700);
			return progress;
		}

		class ConnectionTestDriver : DialogDriver
		{
			public bool start;

			protected override void Drive(Form form)
			{
				FEV.TestDlg dlg = form as FEV.TestDlg;
				if(dlg == null)
					base.Drive(form);
				else if(!start)
					dlg.buttonCancel.PerformClick();
				else if(dlg.buttonStart.Enabled)
					dlg.buttonStart.PerformClick();
			}
		}

		[Fact]
		public void ConnectionTestComesBeforeARunAndIsLoggedAndReported()
		{
			Program.Start();
			AppState.Settings.SMTPSettings.CheckConnection = true;
			int before = Program.LogCount("Test Result");
			WebHost host = new WebHost();
			ConnectionTestDriver driver = new ConnectionTestDriver();
			try
			{
				driver.start = true;
				Assert.True(AppState.Conveyer.CheckConnection());
				driver.start = false;
				Assert.False(AppState.Conveyer.CheckConnection());
				Program.Pump(1000);
			}
			finally
			{
				driver.Dispose();
				host.Dispose();
				AppState.Settings.SMTPSettings.CheckConnection = false;
			}
			Assert.Equal(before + 2, Program.LogCount("Test Result"));
			Assert.Contains("type=TestConnection", host.Text);
		}

		[Fact]
		public void RunSortsEachAddressByItsServerRuleOrDomain()
		{
			MainForm form = Program.OpenMainForm();
			try
			{
				AddRule("rule.test", DomainAction.MarkGood);
				AddRule("badrule.test", DomainAction.MarkBad);
				SetSource("postmaster@good.test\r\nnobody-here@good.test\r\nnot an address\r\na@missing.test\r\nb@missing.test\r\n" +
					"x@rule.test\r\ny@badrule.test\r\nc@blocking.test\r\nd@blocking.test\r\n");
				int before = Program.LogCount("Complete verification%");
				Assert.True(Run(form));

				SendingManager mgr = AppState.Conveyer.SendMgr;
				Assert.Equal(9, mgr.CountProcessed);
				Assert.Equal(2, mgr.CountOK);
				Assert.Equal(2, mgr.statescnt[2]);
				Assert.Equal(1, mgr.statescnt[3]);
				Assert.Equal(2, mgr.statescnt[6]);
				Assert.Equal(2, mgr.statescnt[13]);
				string good = Program.Find(form, "textBoxGood").Text;
				Assert.Contains("postmaster@good.test", good);
				Assert.Contains("x@rule.test", good);
				Assert.Equal(2, TextFile.GetLinesCount(AppState.SimpleSource.FileNameGood));
				Assert.Contains("nobody-here@good.test", AppState.SimpleSource.Bad);
				Assert.Equal("Total: 7", Program.Find(form, "labelBadCount").Text);
				Assert.Equal(before + 1, Program.LogCount("Complete verification%"));
				Assert.Equal("Bad", AppState.SendingResults[2].Name);
			}
			finally
			{
				Program.CloseMainForm();
			}
		}

		[Fact]
		public void NoProgressIsShownWhenVisibilityIsDisabled()
		{
			MainForm form = Program.OpenMainForm();
			AppState.Settings.DisableVisibility = true;
			try
			{
				AddRule("rule.test", DomainAction.MarkGood);
				SetSource("x@rule.test\r\n");
				Assert.False(Run(form));
				Assert.Equal(1, AppState.Conveyer.SendMgr.CountOK);
			}
			finally
			{
				AppState.Settings.DisableVisibility = false;
				Program.CloseMainForm();
			}
		}

		[Fact]
		public void StopEndsARunEarly()
		{
			MainForm form = Program.OpenMainForm();
			TcpListener silent = new TcpListener(IPAddress.Parse("127.0.0.2"), 25);
			silent.Start();
			try
			{
				string text = "";
				for(int i = 0; i < 20; i++)
					text += "user" + i + "@slow.test\r\n";
				SetSource(text);
				form.simpleSourceBox.Start();
				while(AppState.Conveyer.tasks.Count == 0)
					Program.Pump(20);
				form.simpleSourceBox.Stop();
				Program.WaitForRun();
				Assert.Equal(ConveyerState.Stopped, AppState.Conveyer.State);
				Assert.True(AppState.Conveyer.SendMgr.CountProcessed < 20);
			}
			finally
			{
				silent.Stop();
				Program.CloseMainForm();
			}
		}

		[Fact]
		public void TrialCopyStopsAfterAHundredAddresses()
		{
			MainForm form = Program.OpenMainForm();
			DialogDriver driver = new DialogDriver();
			try
			{
				AddRule("rule.test", DomainAction.MarkGood);
				string text = "";
				for(int i = 0; i < 150; i++)
					text += "user" + i + "@rule.test\r\n";
				SetSource(text);
				Run(form);
				Assert.Equal(100, AppState.Conveyer.SendMgr.CountProcessed);
				Assert.Equal(100, TextFile.GetLinesCount(AppState.SimpleSource.FileNameGood));
				Assert.True(driver.Texts.Contains("Free edition of the tool verify only first 100 addresses.\r\nPlease register the product for the full functionality."));

				driver.Texts.Clear();
				SetSource("user1@rule.test\r\n");
				Run(form);
				Assert.Empty(driver.Texts);
			}
			finally
			{
				driver.Dispose();
				Program.CloseMainForm();
			}
		}

		[Fact]
		public void TextSourceRunWritesItsOwnGoodAndBadFilesAndClearEmptiesThem()
		{
			MainForm form = Program.OpenMainForm();
			TextSource source = new TextSource();
			source.FileName = ProgramTests.TempFile("postmaster@good.test\r\nno-such-user@good.test\r\nlost@missing.test\r\n");
			source.FileNameGood = ProgramTests.TempFile("old@good.test\r\n");
			source.FileNameBad = ProgramTests.TempFile("old1@good.test\r\nold2@good.test\r\n");
			AppState.TextSources.Add(source);
			try
			{
				((TabControl)Program.Find(form, "tabControl")).SelectedTab = (TabPage)form.textSourceBox.Parent;
				form.textSourceBox.Bind(AppState.TextSources);
				form.textSourceBox.listView.Items[AppState.TextSources.Count - 1].Selected = true;
				form.textSourceBox.Start();
				Program.WaitForRun();
				Program.Pump(700);
				Assert.Equal("postmaster@good.test\r\n", TextFile.GetNEmails(source.FileNameGood, 100));
				string bad = TextFile.GetNEmails(source.FileNameBad, 100);
				Assert.Contains("no-such-user@good.test", bad);
				Assert.Contains("lost@missing.test", bad);
				Assert.Equal("Total: 2", Program.Find(form.textSourceBox, "labelBadCount").Text);

				form.textSourceBox.Clear();
				Assert.Equal(0, TextFile.GetLinesCount(source.FileNameGood));
				Assert.Equal(0, TextFile.GetLinesCount(source.FileNameBad));
				Assert.Equal("Total: 0", Program.Find(form.textSourceBox, "labelGoodCount").Text);
				Assert.Equal(3, TextFile.GetLinesCount(source.FileName));
			}
			finally
			{
				AppState.TextSources.RemoveAt(AppState.TextSources.Count - 1);
				Program.CloseMainForm();
			}
		}
	}
}
