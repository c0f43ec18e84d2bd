using System;
using System.Windows.Forms;

namespace Verifier
{
	/// <summary>
	/// The main window: the source list, the text sources and the domain rules, each on its own
	/// page, and a menu for registration, the about box and exit.
	/// </summary>
	public class MainForm : Form
	{
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItemHelp;
		private System.Windows.Forms.MenuItem menuItemRegister;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPageVerify;
		private System.Windows.Forms.TabPage tabPageTextSources;
		private System.Windows.Forms.TabPage tabPageDomainRules;
		public Common.SimpleSourceBox simpleSourceBox;
		public Common.TextSourceBox textSourceBox;
		public DomainRulesBox domainRulesBox;
		public DBSourceBox dbSourceBox;
		private System.Windows.Forms.Timer timerProgress;
		private System.ComponentModel.IContainer components;
		private WaitDlg progressDlg;

		public MainForm()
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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.menuItemRegister = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageVerify = new System.Windows.Forms.TabPage();
			this.tabPageTextSources = new System.Windows.Forms.TabPage();
			this.tabPageDomainRules = new System.Windows.Forms.TabPage();
			this.simpleSourceBox = new Common.SimpleSourceBox();
			this.textSourceBox = new Common.TextSourceBox();
			this.domainRulesBox = new DomainRulesBox();
			this.dbSourceBox = new DBSourceBox();
			this.timerProgress = new System.Windows.Forms.Timer(this.components);
			this.tabControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuItemFile,
																					 this.menuItemHelp});
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemExit});
			this.menuItemFile.Text = "&File";
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 0;
			this.menuItemExit.Text = "E&xit";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.Index = 1;
			this.menuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemRegister,
																						 this.menuItemAbout});
			this.menuItemHelp.Text = "&Help";
			// 
			// menuItemRegister
			// 
			this.menuItemRegister.Index = 0;
			this.menuItemRegister.Text = "&Register...";
			this.menuItemRegister.Click += new System.EventHandler(this.menuItemRegister_Click);
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Index = 1;
			this.menuItemAbout.Text = "&About...";
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPageVerify);
			this.tabControl.Controls.Add(this.tabPageTextSources);
			this.tabControl.Controls.Add(this.tabPageDomainRules);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Name = "tabControl";
			// 
			// tabPageVerify
			// 
			this.tabPageVerify.Controls.Add(this.simpleSourceBox);
			this.tabPageVerify.Text = "Verify";
			// 
			// tabPageTextSources
			// 
			this.tabPageTextSources.Controls.Add(this.textSourceBox);
			this.tabPageTextSources.Text = "Text sources";
			// 
			// tabPageDomainRules
			// 
			this.tabPageDomainRules.Controls.Add(this.domainRulesBox);
			this.tabPageDomainRules.Text = "Domain rules";
			// 
			// simpleSourceBox
			// 
			this.simpleSourceBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.simpleSourceBox.Name = "simpleSourceBox";
			// 
			// textSourceBox
			// 
			this.textSourceBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textSourceBox.Name = "textSourceBox";
			// 
			// domainRulesBox
			// 
			this.domainRulesBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.domainRulesBox.Name = "domainRulesBox";
			// 
			// timerProgress
			// 
			this.timerProgress.Interval = 500;
			this.timerProgress.Tick += new System.EventHandler(this.timerProgress_Tick);
			// 
			// MainForm
			// 
			this.ClientSize = new System.Drawing.Size(784, 460);
			this.Controls.Add(this.tabControl);
			this.Menu = this.mainMenu;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Email Verifier";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.tabControl.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Binds the pages to the state that AppState.Start loaded, then closes the wait dialog.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			simpleSourceBox.Bind(AppState.SimpleSource);
			textSourceBox.Bind(AppState.TextSources);
			domainRulesBox.Bind(AppState.DomainRules);
			if(AppState.waitDlg != null)
				AppState.waitDlg.Close();
		}

		/// <summary>
		/// Shows the run's counts until it ends.
		/// </summary>
		public void ShowProgressDlg()
		{
			progressDlg = new WaitDlg();
			progressDlg.Text = "Verification";
			progressDlg.Show();
			timerProgress_Tick(null, null);
			timerProgress.Start();
		}

		private void timerProgress_Tick(object sender, System.EventArgs e)
		{
			SendingManager mgr = AppState.Conveyer.SendMgr;
			progressDlg.label.Text = String.Format("Total: {0}   Processed: {1}   Good: {2}   Bad: {3}",
				mgr.CountTotal, mgr.CountProcessed, mgr.CountOK, mgr.CountFailed);
			if(!AppState.Conveyer.Busy)
			{
				timerProgress.Stop();
				progressDlg.Close();
			}
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void menuItemRegister_Click(object sender, System.EventArgs e)
		{
			AppState.Register();
		}

		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			AboutDlg dlg = new AboutDlg();
			dlg.ShowDialog(this);
			dlg.Dispose();
		}
	}
}
