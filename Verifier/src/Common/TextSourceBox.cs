using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Common {
public class TextSourceBox : UserControl {
    public ListView listView;
    private ColumnHeader columnHeaderFileName;
    private ToolBarButton toolBarButtonNew;
    private ToolBarButton toolBarButtonEdit;
    private ToolBarButton toolBarButtonDelete;
    private TextBox textBoxSource;
    private TextBox textBoxFilesGood;
    private TextBox textBoxFilesBad;
    private Splitter splitter1;
    private ColumnHeader columnHeadeGood;
    private ColumnHeader columnHeaderBad;
    private ImageList imageList;
    public ToolBar toolBar;
    private Panel panelPreview;
    private Panel panelSource;
    private Label labelLists;
    private Panel panelBad;
    private Label label1;
    private Label label2;
    private Label labelSourceCount;
    private Label labelGoodCount;
    private Label labelBadCount;
    private Panel panelGood;
    private Button buttonSourceView;
    private Button buttonGoodView;
    private Button buttonBadView;
    private ToolBarButton toolBarButton1;
    private ToolBarButton toolBarButtonStart;
    private ToolBarButton toolBarButtonStop;
    private ToolBarButton toolBarButtonClear;
    private IContainer components;

    #region Public Fields

    /// <summary>
    /// Text source object
    /// </summary>
    public TextSource    TextSource;

    #endregion
    #region Private Fields

    /// <summary>
    /// Text sources collection
    /// </summary>
    private TextSources    TextSources;

    private TextSourceDlg    TextSourceDlg;

    /// <summary>
    /// Var for constants
    /// </summary>
    private static string sTotal = "Total: ";

    #endregion
    #region Constructors

    public TextSourceBox() {
        InitializeComponent();
    } // Constructor

    #endregion
    #region Public Methods

    #region Dispose()

    protected override void Dispose( bool disposing ) {
        if( disposing ) {
            if (components != null) 
                components.Dispose();
        }
        base.Dispose( disposing );
    }

    #endregion
    #region InitializeComponent()

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TextSourceBox));
      this.toolBar = new System.Windows.Forms.ToolBar();
      this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonEdit = new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
      this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonStart = new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonStop = new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonClear = new System.Windows.Forms.ToolBarButton();
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      this.listView = new System.Windows.Forms.ListView();
      this.columnHeaderFileName = new System.Windows.Forms.ColumnHeader();
      this.columnHeadeGood = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderBad = new System.Windows.Forms.ColumnHeader();
      this.textBoxSource = new System.Windows.Forms.TextBox();
      this.panelPreview = new System.Windows.Forms.Panel();
      this.panelGood = new System.Windows.Forms.Panel();
      this.buttonGoodView = new System.Windows.Forms.Button();
      this.textBoxFilesGood = new System.Windows.Forms.TextBox();
      this.labelGoodCount = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.panelBad = new System.Windows.Forms.Panel();
      this.buttonBadView = new System.Windows.Forms.Button();
      this.textBoxFilesBad = new System.Windows.Forms.TextBox();
      this.labelBadCount = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.panelSource = new System.Windows.Forms.Panel();
      this.buttonSourceView = new System.Windows.Forms.Button();
      this.labelSourceCount = new System.Windows.Forms.Label();
      this.labelLists = new System.Windows.Forms.Label();
      this.splitter1 = new System.Windows.Forms.Splitter();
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
                                                                                 this.toolBarButtonEdit,
                                                                                 this.toolBarButtonClear,
                                                                                 this.toolBarButtonDelete,
                                                                                 this.toolBarButton1,
                                                                                 this.toolBarButtonStart,
                                                                                 this.toolBarButtonStop});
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
      // 
      // toolBarButtonEdit
      // 
      this.toolBarButtonEdit.ImageIndex = 1;
      this.toolBarButtonEdit.Text = "Edit";
      // 
      // toolBarButtonDelete
      // 
      this.toolBarButtonDelete.ImageIndex = 2;
      this.toolBarButtonDelete.Text = "Remove";
      // 
      // toolBarButton1
      // 
      this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      // 
      // toolBarButtonStart
      // 
      this.toolBarButtonStart.ImageIndex = 3;
      this.toolBarButtonStart.Text = "Start";
      // 
      // toolBarButtonStop
      // 
      this.toolBarButtonStop.Enabled = false;
      this.toolBarButtonStop.ImageIndex = 4;
      this.toolBarButtonStop.Text = "Stop";
      // 
      // toolBarButtonClear
      // 
      this.toolBarButtonClear.ImageIndex = 5;
      this.toolBarButtonClear.Text = "Clear";
      // 
      // imageList
      // 
      this.imageList.ImageSize = new System.Drawing.Size(16, 16);
      this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // listView
      // 
      this.listView.AutoArrange = false;
      this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                  this.columnHeaderFileName,
                                                                                  this.columnHeadeGood,
                                                                                  this.columnHeaderBad});
      this.listView.Dock = System.Windows.Forms.DockStyle.Top;
      this.listView.FullRowSelect = true;
      this.listView.HideSelection = false;
      this.listView.Location = new System.Drawing.Point(0, 38);
      this.listView.MultiSelect = false;
      this.listView.Name = "listView";
      this.listView.Size = new System.Drawing.Size(768, 174);
      this.listView.TabIndex = 9;
      this.listView.View = System.Windows.Forms.View.Details;
      this.listView.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
      this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
      // 
      // columnHeaderFileName
      // 
      this.columnHeaderFileName.Text = "File";
      this.columnHeaderFileName.Width = 341;
      // 
      // columnHeadeGood
      // 
      this.columnHeadeGood.Text = "Good";
      this.columnHeadeGood.Width = 199;
      // 
      // columnHeaderBad
      // 
      this.columnHeaderBad.Text = "Bad";
      this.columnHeaderBad.Width = 221;
      // 
      // textBoxSource
      // 
      this.textBoxSource.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textBoxSource.Location = new System.Drawing.Point(0, 22);
      this.textBoxSource.Multiline = true;
      this.textBoxSource.Name = "textBoxSource";
      this.textBoxSource.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.textBoxSource.Size = new System.Drawing.Size(248, 148);
      this.textBoxSource.TabIndex = 10;
      this.textBoxSource.Text = "";
      // 
      // panelPreview
      // 
      this.panelPreview.Controls.Add(this.panelGood);
      this.panelPreview.Controls.Add(this.panelBad);
      this.panelPreview.Controls.Add(this.panelSource);
      this.panelPreview.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelPreview.Location = new System.Drawing.Point(0, 212);
      this.panelPreview.Name = "panelPreview";
      this.panelPreview.Size = new System.Drawing.Size(768, 188);
      this.panelPreview.TabIndex = 11;
      // 
      // panelGood
      // 
      this.panelGood.Controls.Add(this.buttonGoodView);
      this.panelGood.Controls.Add(this.textBoxFilesGood);
      this.panelGood.Controls.Add(this.labelGoodCount);
      this.panelGood.Controls.Add(this.label2);
      this.panelGood.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelGood.Location = new System.Drawing.Point(248, 0);
      this.panelGood.Name = "panelGood";
      this.panelGood.Size = new System.Drawing.Size(320, 188);
      this.panelGood.TabIndex = 16;
      // 
      // buttonGoodView
      // 
      this.buttonGoodView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonGoodView.Location = new System.Drawing.Point(278, 4);
      this.buttonGoodView.Name = "buttonGoodView";
      this.buttonGoodView.Size = new System.Drawing.Size(40, 16);
      this.buttonGoodView.TabIndex = 33;
      this.buttonGoodView.Text = "View";
      this.buttonGoodView.Click += new System.EventHandler(this.buttonGoodView_Click);
      // 
      // textBoxFilesGood
      // 
      this.textBoxFilesGood.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textBoxFilesGood.Location = new System.Drawing.Point(0, 22);
      this.textBoxFilesGood.Multiline = true;
      this.textBoxFilesGood.Name = "textBoxFilesGood";
      this.textBoxFilesGood.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.textBoxFilesGood.Size = new System.Drawing.Size(320, 148);
      this.textBoxFilesGood.TabIndex = 12;
      this.textBoxFilesGood.Text = "";
      // 
      // labelGoodCount
      // 
      this.labelGoodCount.BackColor = System.Drawing.SystemColors.GrayText;
      this.labelGoodCount.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.labelGoodCount.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.labelGoodCount.ForeColor = System.Drawing.SystemColors.Window;
      this.labelGoodCount.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.labelGoodCount.Location = new System.Drawing.Point(0, 170);
      this.labelGoodCount.Name = "labelGoodCount";
      this.labelGoodCount.Size = new System.Drawing.Size(320, 18);
      this.labelGoodCount.TabIndex = 32;
      this.labelGoodCount.Text = "Total";
      this.labelGoodCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label2
      // 
      this.label2.BackColor = System.Drawing.Color.Gray;
      this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.label2.Dock = System.Windows.Forms.DockStyle.Top;
      this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
      this.label2.ForeColor = System.Drawing.SystemColors.Window;
      this.label2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.label2.Location = new System.Drawing.Point(0, 0);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(320, 22);
      this.label2.TabIndex = 31;
      this.label2.Text = "Good (top 100)";
      this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // panelBad
      // 
      this.panelBad.Controls.Add(this.buttonBadView);
      this.panelBad.Controls.Add(this.textBoxFilesBad);
      this.panelBad.Controls.Add(this.labelBadCount);
      this.panelBad.Controls.Add(this.label1);
      this.panelBad.Dock = System.Windows.Forms.DockStyle.Right;
      this.panelBad.Location = new System.Drawing.Point(568, 0);
      this.panelBad.Name = "panelBad";
      this.panelBad.Size = new System.Drawing.Size(200, 188);
      this.panelBad.TabIndex = 15;
      // 
      // buttonBadView
      // 
      this.buttonBadView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonBadView.Location = new System.Drawing.Point(158, 4);
      this.buttonBadView.Name = "buttonBadView";
      this.buttonBadView.Size = new System.Drawing.Size(40, 16);
      this.buttonBadView.TabIndex = 34;
      this.buttonBadView.Text = "View";
      this.buttonBadView.Click += new System.EventHandler(this.buttonBadView_Click);
      // 
      // textBoxFilesBad
      // 
      this.textBoxFilesBad.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textBoxFilesBad.Location = new System.Drawing.Point(0, 22);
      this.textBoxFilesBad.Multiline = true;
      this.textBoxFilesBad.Name = "textBoxFilesBad";
      this.textBoxFilesBad.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.textBoxFilesBad.Size = new System.Drawing.Size(200, 148);
      this.textBoxFilesBad.TabIndex = 13;
      this.textBoxFilesBad.Text = "";
      // 
      // labelBadCount
      // 
      this.labelBadCount.BackColor = System.Drawing.SystemColors.GrayText;
      this.labelBadCount.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.labelBadCount.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.labelBadCount.ForeColor = System.Drawing.SystemColors.Window;
      this.labelBadCount.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.labelBadCount.Location = new System.Drawing.Point(0, 170);
      this.labelBadCount.Name = "labelBadCount";
      this.labelBadCount.Size = new System.Drawing.Size(200, 18);
      this.labelBadCount.TabIndex = 33;
      this.labelBadCount.Text = "Total";
      this.labelBadCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label1
      // 
      this.label1.BackColor = System.Drawing.Color.Gray;
      this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.label1.Dock = System.Windows.Forms.DockStyle.Top;
      this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
      this.label1.ForeColor = System.Drawing.SystemColors.Window;
      this.label1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.label1.Location = new System.Drawing.Point(0, 0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(200, 22);
      this.label1.TabIndex = 31;
      this.label1.Text = "Bad (top 100)";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // panelSource
      // 
      this.panelSource.Controls.Add(this.buttonSourceView);
      this.panelSource.Controls.Add(this.textBoxSource);
      this.panelSource.Controls.Add(this.labelSourceCount);
      this.panelSource.Controls.Add(this.labelLists);
      this.panelSource.Dock = System.Windows.Forms.DockStyle.Left;
      this.panelSource.Location = new System.Drawing.Point(0, 0);
      this.panelSource.Name = "panelSource";
      this.panelSource.Size = new System.Drawing.Size(248, 188);
      this.panelSource.TabIndex = 14;
      // 
      // buttonSourceView
      // 
      this.buttonSourceView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonSourceView.Location = new System.Drawing.Point(206, 4);
      this.buttonSourceView.Name = "buttonSourceView";
      this.buttonSourceView.Size = new System.Drawing.Size(40, 16);
      this.buttonSourceView.TabIndex = 32;
      this.buttonSourceView.Text = "View";
      this.buttonSourceView.Click += new System.EventHandler(this.buttonSourceView_Click);
      // 
      // labelSourceCount
      // 
      this.labelSourceCount.BackColor = System.Drawing.SystemColors.GrayText;
      this.labelSourceCount.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.labelSourceCount.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.labelSourceCount.ForeColor = System.Drawing.SystemColors.Window;
      this.labelSourceCount.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.labelSourceCount.Location = new System.Drawing.Point(0, 170);
      this.labelSourceCount.Name = "labelSourceCount";
      this.labelSourceCount.Size = new System.Drawing.Size(248, 18);
      this.labelSourceCount.TabIndex = 31;
      this.labelSourceCount.Text = "Total";
      this.labelSourceCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // labelLists
      // 
      this.labelLists.BackColor = System.Drawing.Color.Gray;
      this.labelLists.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.labelLists.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelLists.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
      this.labelLists.ForeColor = System.Drawing.SystemColors.Window;
      this.labelLists.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.labelLists.Location = new System.Drawing.Point(0, 0);
      this.labelLists.Name = "labelLists";
      this.labelLists.Size = new System.Drawing.Size(248, 22);
      this.labelLists.TabIndex = 30;
      this.labelLists.Text = "File (top 100)";
      this.labelLists.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // splitter1
      // 
      this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
      this.splitter1.Location = new System.Drawing.Point(0, 212);
      this.splitter1.Name = "splitter1";
      this.splitter1.Size = new System.Drawing.Size(768, 3);
      this.splitter1.TabIndex = 12;
      this.splitter1.TabStop = false;
      // 
      // TextSourceBox
      // 
      this.BackColor = System.Drawing.SystemColors.Control;
      this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
      this.Controls.Add(this.splitter1);
      this.Controls.Add(this.panelPreview);
      this.Controls.Add(this.listView);
      this.Controls.Add(this.toolBar);
      this.Name = "TextSourceBox";
      this.Size = new System.Drawing.Size(768, 400);
      this.Resize += new System.EventHandler(this.TextSourceBox_Resize);
      this.panelPreview.ResumeLayout(false);
      this.panelGood.ResumeLayout(false);
      this.panelBad.ResumeLayout(false);
      this.panelSource.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion
    #region GetItem()

    /// <summary>
    /// Return new <see cref="ListViewItem"/> by <see cref="TextSource"/> object
    /// </summary>
    /// <param name="TextSource"><see cref="TextSource"/> object</param>
    /// <returns><see cref="ListViewItem"/> item</returns>
    private ListViewItem GetItem( TextSource TextSource) {
        // Builds a row with three empty cells first, so that SetListViewItem can write to
        // SubItems[1] and SubItems[2] without adding them itself.
        ListViewItem item;
        string[] str = new string[3];
        str[0] = string.Empty;
        str[1] = string.Empty;
        str[2] = string.Empty;
        item = new ListViewItem( str );
        SetListViewItem( item, TextSource);
        // The Tag keeps the TextSource object that the row shows.
        item.Tag = TextSource;
        return item;
    }

    #endregion
    #region SetListViewItem()

    /// <summary>
    /// Set values to <see cref="ListViewItem"/> by <see cref="TextSource"/> object
    /// </summary>
    /// <param name="item"><see cref="ListViewItem"/> item</param>
    /// <param name="TextSource"><see cref="TextSource"/> object</param>
    private void SetListViewItem( ListViewItem item, TextSource TextSource) {
        // LastIndexOf gives -1 when there is no backslash, so Substring(0) keeps the whole name.
        // For "C:\\out\\good.txt" the cell shows "good.txt".
        int n = TextSource.FileNameGood.LastIndexOf("\\"); 
        string sGood = TextSource.FileNameGood.Substring(n+1);
        int m = TextSource.FileNameBad.LastIndexOf("\\"); 
        string sBad = TextSource.FileNameBad.Substring(m+1);
        
        // The first column keeps the full source path, because Refresh uses this text as the key
        // to look the source up in TextSources.
        item.SubItems[0].Text = TextSource.FileName;
        item.SubItems[1].Text = sGood;
        item.SubItems[2].Text = sBad;
        
    }

    #endregion

    #region Bind()

    /// <summary>
    /// Bind <see cref="TextSources"/> object to <see cref="ListView"/> control
    /// </summary>
    /// <param name="textSources"><see cref="TextSources"/> object</param>
    public void Bind( TextSources textSources){
        // Rows are added in collection order, so a row index equals its index in TextSources. Edit
        // and Remove depend on this.
        this.TextSources = textSources;


        listView.Items.Clear();
        for( int i = 0; i < TextSources.Count; i++)  {
            listView.Items.Add( GetItem( TextSources[i]));
            this.TextSources[i].GetTop100();

        }
        if( listView.Items.Count > 0) {
            // Selecting a row raises SelectedIndexChanged, which fills the previews and the line
            // counts for that row.
            listView.Items [0].Selected = true;
            listView.Select();
        }
    }

    #endregion

    #region toolBar_ButtonClick()

    private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e) {
        if( e.Button == toolBarButtonNew)
            Add();
        else
            if( e.Button == toolBarButtonEdit) 
            Edit();
        else
            if( e.Button == toolBarButtonDelete)
            Remove();
        else
            if( e.Button == toolBarButtonStart)
            Start();
        else
            if( e.Button == toolBarButtonStop)
            Verifier.AppState.Conveyer.Stop();
        else
            if( e.Button == toolBarButtonClear)
            Clear();
    }

    #endregion

    #region Add()

    /// <summary>
    /// Add item to collection
    /// </summary>
    public void Add() {
        try {
            TextSource TextSource = new TextSource();

            TextSourceDlg = new TextSourceDlg( TextSource, false);
            if( TextSourceDlg.ShowDialog() == DialogResult.OK) {
                TextSource.GetTop100();
                TextSources.Add( TextSource);
                listView.Items.Add(GetItem( TextSource));
                // Selecting the new row shows its preview and counts through SelectedIndexChanged.
                listView.Items [listView.Items.Count - 1].Selected = true;
            }
            TextSourceDlg.Dispose();
        }
        catch( Exception ex) {
            ExMgr.Error( ex);
        }
    }



    /// <summary>
    /// Reads the TextSource field that Refresh sets, so it must run after Refresh for the counts to
    /// match the selected row.
    /// </summary>
    public void GetEmailsCount()
    {
      int total = TextFile.GetLinesCount(TextSource.FileName);
      labelSourceCount.Text = sTotal + total.ToString();

      total = TextFile.GetLinesCount(TextSource.FileNameGood);
      labelGoodCount.Text = sTotal + total.ToString();

      total = TextFile.GetLinesCount(TextSource.FileNameBad);
      labelBadCount.Text = sTotal + total.ToString();
    }
    #endregion
    #region Edit()

    /// <summary>
    /// Edit item in collection
    /// </summary>
    public void Edit() {
        try {
            TextSource TextSource;

            if( listView.SelectedIndices == null || listView.SelectedIndices.Count < 1)
                return;
            
            int item = listView.SelectedIndices[0];
            if( item < 0) return;

            // The dialog edits a clone, so Cancel leaves the stored source unchanged.
            TextSource = TextSources[item].Clone();
            TextSourceDlg = new TextSourceDlg( TextSource, true);
            if( TextSourceDlg.ShowDialog() == DialogResult.OK) {
                // The collection entry is replaced by the edited clone at the same index, which
                // keeps rows and TextSources aligned.
                TextSources[item] = TextSource;
                SetListViewItem( listView.Items [item], TextSources[item]);
                // The selection does not change after an edit, so the preview and counts are
                // rebuilt by calling the handler directly.
                listView_SelectedIndexChanged( null, null);
            }
            TextSourceDlg.Dispose();
        }
        catch( Exception ex) {
            ExMgr.Error( ex);
        }
    }

    #endregion

    #region Remove()

    /// <summary>
    /// Remove selected item from collection
    /// </summary>
    public void Remove() {
        try {

            if( listView.SelectedIndices == null || listView.SelectedIndices.Count < 1) return;

            if( Dialogs.Confirm( "Are you shure?") != DialogResult.OK) return;

            int item = listView.SelectedIndices[0];
            if( item < 0) return;

            // The row and the collection entry are removed at the same index, so both stay
            // aligned.
            listView.Items.RemoveAt( item);
            TextSources.RemoveAt( item);

            // The previews, counts and View buttons drop the removed source at once, because no
            // row may be selected after this point.
            textBoxSource.Clear();
            textBoxFilesBad.Clear();
            textBoxFilesGood.Clear();
            TextSource = null;
            labelSourceCount.Text = labelGoodCount.Text = labelBadCount.Text = "Total";

            if( listView.Items.Count == 0) return;

            // Selects the row before the removed one, or the new first row when the first row was
            // removed. This raises SelectedIndexChanged again.
            if( item == 0) listView.Items [0].Selected = true;
            else   listView.Items [ item - 1].Selected = true;

        }
        catch( Exception ex) {
            ExMgr.Error( ex);
        }
    }
    #endregion

    #region Start()

    /// <summary>
    /// Verify the selected source: its good and bad files get the results
    /// </summary>
    public void Start() {
        if( listView.SelectedIndices == null || listView.SelectedIndices.Count < 1)
            return;
        if( !Verifier.AppState.Conveyer.Start( TextSources[listView.SelectedIndices[0]], new Verifier.Conveyer.delegateFinished( OnStop)))
            return;

        toolBarButtonStart.Enabled = false;
        toolBarButtonStop.Enabled = true;
        if( !Verifier.AppState.Settings.DisableVisibility)
            Verifier.AppState.MainForm.ShowProgressDlg();
    }

    public void OnStop() {
        Verifier.AppState.Conveyer.Finished -= new Verifier.Conveyer.delegateFinished( OnStop);
        toolBarButtonStart.Enabled = true;
        toolBarButtonStop.Enabled = false;
        // Remove may have taken the last row, and with it the source, while the run went on.
        if( TextSource != null)
            listView_SelectedIndexChanged( null, null);
    }

    #endregion

    #region Clear()

    /// <summary>
    /// Empty the good and bad files of the selected source
    /// </summary>
    public void Clear() {
        try {
            if( listView.SelectedIndices == null || listView.SelectedIndices.Count < 1)
                return;

            TextSource textSource = TextSources[listView.SelectedIndices[0]];
            new StreamWriter( textSource.FileNameGood, false).Close();
            new StreamWriter( textSource.FileNameBad, false).Close();
            listView_SelectedIndexChanged( null, null);
        }
        catch( Exception ex) {
            ExMgr.Error( ex);
        }
    }

    #endregion

    #region Refresh()

    /// <summary>
    /// Refresh the preview
    /// </summary>
    public void Refresh() {
        try {
            if( listView.SelectedIndices == null || listView.SelectedIndices.Count < 1)
                return;
            // Rows and TextSources share their indexes, so two sources of one file stay apart.
            // Sets the public TextSource field, which the View buttons and GetEmailsCount read.
            TextSource = TextSources[listView.SelectedIndices[0]];
            TextSource.GetTop100();

            textBoxSource.Text = "";
            textBoxFilesGood.Text = "";
            textBoxFilesBad.Text = "";

            if( TextSource != null) {
                if( TextSource.Emails.Length > 0)
                    textBoxSource.Text   += TextSource.Emails;
            
                if( TextSource.Good.Length > 0)
                    textBoxFilesGood.Text   += TextSource.Good;
            
                if( TextSource.Bad.Length > 0)
                    textBoxFilesBad.Text   += TextSource.Bad;
            }
        }
        catch( Exception ex) {
            ExMgr.Error( ex);
        }
    }

    #endregion

    #endregion
    #region Private Methods

    private void listView_SelectedIndexChanged(object sender, System.EventArgs e) {
        // Refresh must run before GetEmailsCount, because it sets the TextSource field that the
        // counts are read from.
        Refresh();
        GetEmailsCount();
    }

    #endregion

    private void TextSourceBox_Resize(object sender, System.EventArgs e)
    {
      // The list takes a third of the height less the toolbar. For 768x400 the list is 768 wide
      // and 400/3-38 = 95 high.
      listView.Size = new Size(Size.Width, Size.Height/3 - toolBar.Height);
      // The source and bad panels each get a third of the width, 256 of 768. The good panel fills
      // the rest.
      panelSource.Size = new Size(Size.Width/3,Size.Height);
      panelBad.Size = new Size(Size.Width/3,Size.Height);
    }


    private void listView_DoubleClick(object sender, System.EventArgs e)
    {
      Edit();
    }

    private void buttonBadView_Click(object sender, System.EventArgs e)
    {
      // The file is opened only if it exists, so a result file that has not been written yet is
      // skipped without a message.
      if(TextSource!=null && File.Exists(TextSource.FileNameBad))
        Tools.ShellExecute(TextSource.FileNameBad);
    }

    private void buttonGoodView_Click(object sender, System.EventArgs e)
    {
      if(TextSource!=null && File.Exists(TextSource.FileNameGood))
        Tools.ShellExecute(TextSource.FileNameGood);
    }

    private void buttonSourceView_Click(object sender, System.EventArgs e)
    {
      if(TextSource!=null && File.Exists(TextSource.FileName))
        Tools.ShellExecute(TextSource.FileName);
    }

} // CLASS

} // NAMESPACE
