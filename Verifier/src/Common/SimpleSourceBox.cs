using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Text;



namespace Common
{
	/// <summary>
	/// User control that shows the source, good and bad address lists side by side, each with a
	/// line count, and drives a verification run on them.
	/// </summary>
	public class SimpleSourceBox : System.Windows.Forms.UserControl
	{
		//=========================================================================================		
		//Members

		private System.Windows.Forms.ToolBarButton toolBarButtonNew;
		
		private System.Windows.Forms.ImageList imageList;

		private string[] FileMasks = new string[]{"*.txt", "*.csv", "*.xls", "*.doc"};

		Verifier.SimpleSource SimpleSource;
		public System.Windows.Forms.ToolBar toolBar;


		private System.Windows.Forms.Panel panelPreview;
		private System.Windows.Forms.Panel panelSource;
		private System.Windows.Forms.Label labelLists;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panelGood;
		private System.Windows.Forms.Label labelSourceCount;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButtonStart;
		private System.Windows.Forms.ToolBarButton toolBarButtonStop;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton toolBarButtonSearch;
		private System.Windows.Forms.TextBox textBoxEmails;
		private System.Windows.Forms.Label labelGoodCount;
		private System.Windows.Forms.TextBox textBoxGood;
		private System.Windows.Forms.TextBox textBoxBad;
		private System.Windows.Forms.Panel panelBad;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label labelBadCount;
		private System.Windows.Forms.ToolBarButton toolBarButtonSave;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem menuItemSave;
		private System.Windows.Forms.MenuItem menuItemSaveGood;
		private System.Windows.Forms.MenuItem menuItemSaveBad;
		private System.Windows.Forms.ToolBarButton toolBarButtonMonitor;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ToolBarButton toolBarButtonSaveGood;
		private System.Windows.Forms.ToolBarButton toolBarButtonSaveBad;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton toolBarButtonSettings;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.ComponentModel.IContainer components;

		//=========================================================================================
		//Constructor
		public SimpleSourceBox()
		{
			InitializeComponent();
		}


		//=========================================================================================
		//Overriden Methods
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SimpleSourceBox));
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSearch = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSave = new System.Windows.Forms.ToolBarButton();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemSave = new System.Windows.Forms.MenuItem();
			this.menuItemSaveGood = new System.Windows.Forms.MenuItem();
			this.menuItemSaveBad = new System.Windows.Forms.MenuItem();
			this.toolBarButtonSaveGood = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSaveBad = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonStart = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonStop = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonMonitor = new System.Windows.Forms.ToolBarButton();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.textBoxEmails = new System.Windows.Forms.TextBox();
			this.panelPreview = new System.Windows.Forms.Panel();
			this.panelGood = new System.Windows.Forms.Panel();
			this.textBoxGood = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.labelGoodCount = new System.Windows.Forms.Label();
			this.panelBad = new System.Windows.Forms.Panel();
			this.textBoxBad = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.labelBadCount = new System.Windows.Forms.Label();
			this.panelSource = new System.Windows.Forms.Panel();
			this.labelLists = new System.Windows.Forms.Label();
			this.labelSourceCount = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.toolBarButtonSettings = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.panelPreview.SuspendLayout();
			this.panelGood.SuspendLayout();
			this.panelBad.SuspendLayout();
			this.panelSource.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolBar
			// 
			this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar.AutoSize = false;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.toolBarButtonNew,
																					   this.toolBarButtonSearch,
																					   this.toolBarButton3,
																					   this.toolBarButtonSave,
																					   this.toolBarButtonSaveGood,
																					   this.toolBarButtonSaveBad,
																					   this.toolBarButton1,
																					   this.toolBarButtonStart,
																					   this.toolBarButtonStop,
																					   this.toolBarButton2,
																					   this.toolBarButtonMonitor,
																					   this.toolBarButton4,
																					   this.toolBarButtonSettings});
			this.toolBar.CausesValidation = false;
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.imageList;
			this.toolBar.Location = new System.Drawing.Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(768, 38);
			this.toolBar.TabIndex = 8;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// toolBarButtonNew
			// 
			this.toolBarButtonNew.ImageIndex = 0;
			this.toolBarButtonNew.Text = "Open";
			this.toolBarButtonNew.ToolTipText = "Open File (any format)";
			// 
			// toolBarButtonSearch
			// 
			this.toolBarButtonSearch.ImageIndex = 6;
			this.toolBarButtonSearch.Text = "Search";
			this.toolBarButtonSearch.ToolTipText = "Search my computer for email addresses";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonSave
			// 
			this.toolBarButtonSave.DropDownMenu = this.contextMenu;
			this.toolBarButtonSave.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.toolBarButtonSave.ImageIndex = 8;
			this.toolBarButtonSave.Text = "Save source";
			this.toolBarButtonSave.ToolTipText = "Save source email addresses";
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuItemSave,
																						this.menuItemSaveGood,
																						this.menuItemSaveBad});
			// 
			// menuItemSave
			// 
			this.menuItemSave.Index = 0;
			this.menuItemSave.Text = "Emails";
			this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
			// 
			// menuItemSaveGood
			// 
			this.menuItemSaveGood.Index = 1;
			this.menuItemSaveGood.Text = "Only Good";
			this.menuItemSaveGood.Click += new System.EventHandler(this.menuItemSaveGood_Click);
			// 
			// menuItemSaveBad
			// 
			this.menuItemSaveBad.Index = 2;
			this.menuItemSaveBad.Text = "Only Bad";
			this.menuItemSaveBad.Click += new System.EventHandler(this.menuItemSaveBad_Click);
			// 
			// toolBarButtonSaveGood
			// 
			this.toolBarButtonSaveGood.ImageIndex = 8;
			this.toolBarButtonSaveGood.Text = "Save good";
			this.toolBarButtonSaveGood.ToolTipText = "Save good email addresses";
			// 
			// toolBarButtonSaveBad
			// 
			this.toolBarButtonSaveBad.ImageIndex = 8;
			this.toolBarButtonSaveBad.Text = "Save bad";
			this.toolBarButtonSaveBad.ToolTipText = "Save bad email addresses";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonStart
			// 
			this.toolBarButtonStart.ImageIndex = 3;
			this.toolBarButtonStart.Text = "Start";
			this.toolBarButtonStart.ToolTipText = "Start verifing";
			// 
			// toolBarButtonStop
			// 
			this.toolBarButtonStop.Enabled = false;
			this.toolBarButtonStop.ImageIndex = 4;
			this.toolBarButtonStop.Text = "Stop";
			this.toolBarButtonStop.ToolTipText = "Stop verifing";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton2.Visible = false;
			// 
			// toolBarButtonMonitor
			// 
			this.toolBarButtonMonitor.ImageIndex = 9;
			this.toolBarButtonMonitor.Text = "Monitor";
			this.toolBarButtonMonitor.ToolTipText = "Show monitor";
			this.toolBarButtonMonitor.Visible = false;
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// textBoxEmails
			// 
			this.textBoxEmails.Dock = System.Windows.Forms.DockStyle.Left;
			this.textBoxEmails.ForeColor = System.Drawing.SystemColors.WindowText;
			this.textBoxEmails.Location = new System.Drawing.Point(0, 30);
			this.textBoxEmails.Multiline = true;
			this.textBoxEmails.Name = "textBoxEmails";
			this.textBoxEmails.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxEmails.Size = new System.Drawing.Size(248, 308);
			this.textBoxEmails.TabIndex = 10;
			this.textBoxEmails.Text = "";
			// 
			// panelPreview
			// 
			this.panelPreview.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.panelGood,
																					   this.panelBad,
																					   this.panelSource});
			this.panelPreview.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelPreview.Location = new System.Drawing.Point(0, 40);
			this.panelPreview.Name = "panelPreview";
			this.panelPreview.Size = new System.Drawing.Size(768, 360);
			this.panelPreview.TabIndex = 11;
			// 
			// panelGood
			// 
			this.panelGood.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.textBoxGood,
																					this.label2,
																					this.labelGoodCount});
			this.panelGood.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelGood.Location = new System.Drawing.Point(248, 0);
			this.panelGood.Name = "panelGood";
			this.panelGood.Size = new System.Drawing.Size(320, 360);
			this.panelGood.TabIndex = 16;
			// 
			// textBoxGood
			// 
			this.textBoxGood.Dock = System.Windows.Forms.DockStyle.Left;
			this.textBoxGood.Location = new System.Drawing.Point(0, 30);
			this.textBoxGood.Multiline = true;
			this.textBoxGood.Name = "textBoxGood";
			this.textBoxGood.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxGood.Size = new System.Drawing.Size(320, 308);
			this.textBoxGood.TabIndex = 12;
			this.textBoxGood.Text = "";
			// 
			// label2
			// 
			this.label2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label2.Dock = System.Windows.Forms.DockStyle.Top;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.label2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label2.ImageIndex = 10;
			this.label2.ImageList = this.imageList;
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(320, 30);
			this.label2.TabIndex = 31;
			this.label2.Text = "      Good email addresses";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelGoodCount
			// 
			this.labelGoodCount.BackColor = System.Drawing.SystemColors.Control;
			this.labelGoodCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelGoodCount.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.labelGoodCount.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelGoodCount.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelGoodCount.Location = new System.Drawing.Point(0, 338);
			this.labelGoodCount.Name = "labelGoodCount";
			this.labelGoodCount.Size = new System.Drawing.Size(320, 22);
			this.labelGoodCount.TabIndex = 32;
			this.labelGoodCount.Text = "Total";
			this.labelGoodCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panelBad
			// 
			this.panelBad.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.textBoxBad,
																				   this.label1,
																				   this.labelBadCount});
			this.panelBad.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelBad.Location = new System.Drawing.Point(568, 0);
			this.panelBad.Name = "panelBad";
			this.panelBad.Size = new System.Drawing.Size(200, 360);
			this.panelBad.TabIndex = 15;
			// 
			// textBoxBad
			// 
			this.textBoxBad.Dock = System.Windows.Forms.DockStyle.Left;
			this.textBoxBad.Location = new System.Drawing.Point(0, 30);
			this.textBoxBad.Multiline = true;
			this.textBoxBad.Name = "textBoxBad";
			this.textBoxBad.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxBad.Size = new System.Drawing.Size(200, 308);
			this.textBoxBad.TabIndex = 13;
			this.textBoxBad.Text = "";
			// 
			// label1
			// 
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.label1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label1.ImageIndex = 10;
			this.label1.ImageList = this.imageList;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(200, 30);
			this.label1.TabIndex = 31;
			this.label1.Text = "      Bad email addresses";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label1.Click += new System.EventHandler(this.label1_Click);
			// 
			// labelBadCount
			// 
			this.labelBadCount.BackColor = System.Drawing.SystemColors.Control;
			this.labelBadCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelBadCount.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.labelBadCount.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelBadCount.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelBadCount.Location = new System.Drawing.Point(0, 338);
			this.labelBadCount.Name = "labelBadCount";
			this.labelBadCount.Size = new System.Drawing.Size(200, 22);
			this.labelBadCount.TabIndex = 33;
			this.labelBadCount.Text = "Total";
			this.labelBadCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panelSource
			// 
			this.panelSource.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.textBoxEmails,
																					  this.labelLists,
																					  this.labelSourceCount});
			this.panelSource.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelSource.Location = new System.Drawing.Point(0, 0);
			this.panelSource.Name = "panelSource";
			this.panelSource.Size = new System.Drawing.Size(248, 360);
			this.panelSource.TabIndex = 14;
			// 
			// labelLists
			// 
			this.labelLists.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelLists.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelLists.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.labelLists.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelLists.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelLists.ImageIndex = 10;
			this.labelLists.ImageList = this.imageList;
			this.labelLists.Location = new System.Drawing.Point(0, 0);
			this.labelLists.Name = "labelLists";
			this.labelLists.Size = new System.Drawing.Size(248, 30);
			this.labelLists.TabIndex = 30;
			this.labelLists.Text = "      Source email addresses";
			this.labelLists.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelSourceCount
			// 
			this.labelSourceCount.BackColor = System.Drawing.SystemColors.Control;
			this.labelSourceCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelSourceCount.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.labelSourceCount.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelSourceCount.Location = new System.Drawing.Point(0, 338);
			this.labelSourceCount.Name = "labelSourceCount";
			this.labelSourceCount.Size = new System.Drawing.Size(248, 22);
			this.labelSourceCount.TabIndex = 31;
			this.labelSourceCount.Text = "Total";
			this.labelSourceCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label3.Dock = System.Windows.Forms.DockStyle.Top;
			this.label3.Location = new System.Drawing.Point(0, 38);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(768, 2);
			this.label3.TabIndex = 12;
			// 
			// toolBarButtonSettings
			// 
			this.toolBarButtonSettings.ImageIndex = 11;
			this.toolBarButtonSettings.Text = "Settings";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// SimpleSourceBox
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panelPreview,
																		  this.label3,
																		  this.toolBar});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.Name = "SimpleSourceBox";
			this.Size = new System.Drawing.Size(768, 400);
			this.SizeChanged += new System.EventHandler(this.SimpleSourceBox_Resize);
			this.panelPreview.ResumeLayout(false);
			this.panelGood.ResumeLayout(false);
			this.panelBad.ResumeLayout(false);
			this.panelSource.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		//=========================================================================================
		//Public Methods

		public void Bind(Verifier.SimpleSource SimpleSource)
		{
			// Open runs before RefreshView because the view reads Emails, Good and Bad from the
			// bound source.
			this.SimpleSource = SimpleSource;
			this.SimpleSource.Open();
			this.RefreshView();
		}

		public void RefreshView()
		{
			this.textBoxEmails.Text = SimpleSource.Emails;
			this.textBoxGood.Text = SimpleSource.Good;
			this.textBoxBad.Text = SimpleSource.Bad;
			this.GetCount();
		}

		public void GetCount()
		{
			// Counts are taken from the files on disk, not from the text boxes, so they show the
			// last saved state rather than any unsaved edits.
			this.labelSourceCount.Text = "Total: " + TextFile.GetLinesCount(SimpleSource.FileName).ToString();
			this.labelGoodCount.Text = "Total: " + TextFile.GetLinesCount(SimpleSource.FileNameGood).ToString();
			this.labelBadCount.Text = "Total: " + TextFile.GetLinesCount(SimpleSource.FileNameBad).ToString();
		}

		//=========================================================================================
		//ToolBar Events
		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button == toolBarButtonNew)
			{
				this.OpenFile();
			}
			else if (e.Button == this.toolBarButtonStart)
			{
				this.Start();
			}
			else if (e.Button == this.toolBarButtonStop)
			{
				this.Stop();
			}
			else if(e.Button == this.toolBarButtonSearch)
			{
				this.SearchFolder();
			}
			else if(e.Button == this.toolBarButtonSave)
			{
				this.SaveSourceToFile();
			}
			else if(e.Button == this.toolBarButtonSaveGood)
			{
				this.SaveGoodToFile();
			}
			else if(e.Button == this.toolBarButtonSaveBad)
			{
				this.SaveBadToFile();
			}
			else if(e.Button == this.toolBarButtonSettings)
			{
				// The settings dialog is shared application state, so it is shown modally rather
				// than created anew.
				Verifier.AppState.settingsDlg.ShowDialog();
			}
		}

		//=========================================================================================
		//Public/Protected Methods
		public void OpenFile()
		{
			try
			{
				System.Windows.Forms.OpenFileDialog fileDlg = new System.Windows.Forms.OpenFileDialog();
				if (fileDlg.ShowDialog() == DialogResult.OK)
				{
					// At most 50000 addresses are read from the chosen file. The old good and bad
					// lists are cleared and saved with them so the counts, which come from the
					// files, match the new source.
					SimpleSource.Emails = TextFile.GetNEmails(fileDlg.FileName, 50000);
					SimpleSource.Good = SimpleSource.Bad = "";
					SimpleSource.Save();
					RefreshView();
				}
				fileDlg.Dispose();
			}
			catch(Exception e)
			{
				ExMgr.Error(e);
			}

		}

		public void SaveSourceToFile()
		{
			System.Windows.Forms.SaveFileDialog saveDlg = new System.Windows.Forms.SaveFileDialog();
			saveDlg.Filter = "Text files (*.txt)|*.txt";
			if (saveDlg.ShowDialog() == DialogResult.OK)
			{
				// Overwrite is on, so an existing file at the chosen path is replaced without a
				// further prompt.
				System.IO.File.Copy(SimpleSource.FileName, saveDlg.FileName, true);
			}
			saveDlg.Dispose();

		}
		public void SaveGoodToFile()
		{
			System.Windows.Forms.SaveFileDialog saveDlg = new System.Windows.Forms.SaveFileDialog();
			saveDlg.Filter = "Text files (*.txt)|*.txt";
			if (saveDlg.ShowDialog() == DialogResult.OK)
			{
				System.IO.File.Copy(SimpleSource.FileNameGood, saveDlg.FileName, true);
			}
			saveDlg.Dispose();

		}
		public void SaveBadToFile()
		{
			System.Windows.Forms.SaveFileDialog saveDlg = new System.Windows.Forms.SaveFileDialog();
			saveDlg.Filter = "Text files (*.txt)|*.txt";
			if (saveDlg.ShowDialog() == DialogResult.OK)
			{
				System.IO.File.Copy(SimpleSource.FileNameBad, saveDlg.FileName, true);
			}
			saveDlg.Dispose();

		}


		//=========================================================================================
		//Public/Protected Methods
		public void Start()
		{
			// When no run starts, the method returns before any button is toggled, so the toolbar
			// stays in its idle state.

			// OnStop puts the Start and Stop buttons back and reloads the results when the run
			// finishes.
			if (!Verifier.AppState.Conveyer.Start(Verifier.AppState.SimpleSource, new Verifier.Conveyer.delegateFinished(this.OnStop)))
				return;
			this.toolBarButtonStart.Enabled = false;
			this.toolBarButtonStop.Enabled = true;
			this.toolBarButtonMonitor.Enabled = true;
			if (!Verifier.AppState.Settings.DisableVisibility)
			{
				Verifier.AppState.MainForm.ShowProgressDlg();
			}
		}

		public void Stop()
		{
			Verifier.AppState.Conveyer.Stop();
		}

		public void OnStop()
		{
			// Monitor stays enabled after a run; only Start and Stop are switched back.
			this.toolBarButtonStart.Enabled = true;
			this.toolBarButtonStop.Enabled = false;
			this.SimpleSource.RefreshResults();
			this.RefreshView();
		}

		//=========================================================================================
		//Search For Email Addresses
		public void SearchComputer()
		{
			System.Text.StringBuilder resultsSb = new System.Text.StringBuilder();
			string[] logicalDrives = Directory.GetLogicalDrives();
			// Every logical drive is walked in turn on the calling thread, so the panel does not
			// respond until all drives are done.
			foreach(string drive in logicalDrives)
			{
				Search(drive, ref resultsSb);
			}
			string emails = resultsSb.ToString();
			// The good and bad lists are cleared here but not saved, unlike after opening a file.
			SimpleSource.Emails = emails;
			SimpleSource.Good = SimpleSource.Bad = "";
			RefreshView();
		}
		
		public void SearchFolder()
		{
			System.Text.StringBuilder resultsSb = new System.Text.StringBuilder();
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				string folder = dlg.SelectedPath;
				Search(folder, ref resultsSb);
				string emails = resultsSb.ToString();
				SimpleSource.Emails = emails;
				SimpleSource.Good = SimpleSource.Bad = "";
				SimpleSource.Save();
				RefreshView();
			}
		}

		private void Search(string folder, ref System.Text.StringBuilder sb)
		{
			DirectoryInfo di = new DirectoryInfo(folder);
			FileInfo[] filesInfo;
			// Each mask is listed separately, so the files are grouped by extension in the
			// results.
			foreach(string mask in FileMasks)
			{
				try
				{
					// Any failure listing files, such as a denied folder, ends the search of this
					// folder at once, skipping its remaining masks and all its subfolders.
					filesInfo = di.GetFiles(mask);
				}
				catch(Exception)
				{
					return;
				}
				
				foreach(FileInfo fi in filesInfo)
				{
					string emails = TextFile.GetEmails(fi.FullName);
					if (emails.Length > 0)
					{
						// Text from each file is appended exactly as returned, with no separator
						// added between files.
						sb.Append(emails);
					}
				}
			}
			DirectoryInfo[] dis = di.GetDirectories();
			foreach(DirectoryInfo childDi in dis)
			{
				// Depth first: a folder's own files are read before any of its subfolders.
				Search(childDi.FullName, ref sb);
			}
		}

		private void SimpleSourceBox_Resize(object sender, System.EventArgs e)
		{
			// The source and bad panels each get a third of the width; for example, a width of 768
			// gives each of them 256.
			this.panelSource.Size = new Size(Size.Width/3, Size.Height);
			this.panelBad.Size = new Size(Size.Width/3, Size.Height);
		}

		private void menuItemSave_Click(object sender, System.EventArgs e)
		{
			SaveSourceToFile();
		}

		private void menuItemSaveGood_Click(object sender, System.EventArgs e)
		{
			SaveGoodToFile();
		}

		private void menuItemSaveBad_Click(object sender, System.EventArgs e)
		{
			SaveBadToFile();
		}

		private void label1_Click(object sender, System.EventArgs e)
		{
		}
	}
}
