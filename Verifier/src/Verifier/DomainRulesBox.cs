/*
 * Shows the domain rules in a list view and lets the user add, edit and delete them through
 * DomainRuleDlg. Bind has to be called first, since every action works on the bound list. Row i of
 * the view stands for DomainRules[i]; Bind, Add and Remove keep them aligned, and Edit and Remove
 * use the selected row index directly as the list index.
 */
namespace Verifier
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using Common;

	public class DomainRulesBox : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ToolBarButton toolBarButtonNew;
		private System.Windows.Forms.ToolBarButton toolBarButtonEdit;
		private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
		public System.Windows.Forms.ListView listView;
		private System.Windows.Forms.ColumnHeader columnHeaderMask;
		private System.Windows.Forms.ColumnHeader columnHeadeAction;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ToolBar toolBar;
		private System.ComponentModel.IContainer components;

		private DomainRules DomainRules;
		private DomainRuleDlg DomainRuleDlg;

		public DomainRulesBox()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DomainRulesBox));
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonEdit = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.listView = new System.Windows.Forms.ListView();
			this.columnHeaderMask = new System.Windows.Forms.ColumnHeader();
			this.columnHeadeAction = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// toolBar
			// 
			this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar.AutoSize = false;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.toolBarButtonNew,
																					   this.toolBarButtonEdit,
																					   this.toolBarButtonDelete});
			this.toolBar.Divider = false;
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.imageList;
			this.toolBar.Location = new System.Drawing.Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(436, 38);
			this.toolBar.TabIndex = 9;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// toolBarButtonNew
			// 
			this.toolBarButtonNew.ImageIndex = 0;
			this.toolBarButtonNew.Text = "New";
			// 
			// toolBarButtonEdit
			// 
			this.toolBarButtonEdit.ImageIndex = 1;
			this.toolBarButtonEdit.Text = "Edit";
			// 
			// toolBarButtonDelete
			// 
			this.toolBarButtonDelete.ImageIndex = 2;
			this.toolBarButtonDelete.Text = "Delete";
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
																					   this.columnHeaderMask,
																					   this.columnHeadeAction});
			this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView.FullRowSelect = true;
			this.listView.HideSelection = false;
			this.listView.Location = new System.Drawing.Point(0, 38);
			this.listView.MultiSelect = false;
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(436, 258);
			this.listView.TabIndex = 10;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
			// 
			// columnHeaderMask
			// 
			this.columnHeaderMask.Text = "Domain";
			this.columnHeaderMask.Width = 209;
			// 
			// columnHeadeAction
			// 
			this.columnHeadeAction.Text = "Action";
			this.columnHeadeAction.Width = 222;
			// 
			// DomainRulesBox
			// 
			this.Controls.Add(this.listView);
			this.Controls.Add(this.toolBar);
			this.Name = "DomainRulesBox";
			this.Size = new System.Drawing.Size(436, 296);
			this.ResumeLayout(false);

		}
		#endregion

		private ListViewItem GetItem(DomainRule domainRule)
		{
			ListViewItem item = new ListViewItem(new string[] {String.Empty, String.Empty});
			SetListViewItem(item, domainRule);
			item.Tag = domainRule;
			return( item );
		}

		private void SetListViewItem(ListViewItem item, DomainRule domainRule)
		{
			item.SubItems[0].Text = domainRule.Domain;
			item.SubItems[1].Text = domainRule.ActionName;
		}

		public void Bind(DomainRules domainRules)
		{
			DomainRules = domainRules;
			listView.Items.Clear();

			for(int i=0; i<DomainRules.Count; i++)
				listView.Items.Add(GetItem(DomainRules[i]));

			if(listView.Items.Count > 0)
				listView.Items[0].Selected = true;
		}

		private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if(e.Button == toolBarButtonNew)
			{
				Add();
			}
			else if(e.Button == toolBarButtonEdit)
			{
				Edit();
			}
			else if(e.Button == toolBarButtonDelete)
			{
				Remove();
			}
		}

		/// <summary>
		/// The dialog edits a fresh rule, which is appended to both the list and the view, then
		/// selected, only on OK.
		/// </summary>
		public void Add()
		{
			DomainRule domainRule = new DomainRule();
			DomainRuleDlg = new DomainRuleDlg(domainRule);
			if(DomainRuleDlg.ShowDialog() == DialogResult.OK)
			{
				DomainRules.Add(domainRule);
				DomainRules.Serialize();
				listView.Items.Add(GetItem(domainRule));
				listView.Items[listView.Items.Count-1].Selected = true;
			}
			DomainRuleDlg.Dispose();
		}

		public void Edit()
		{
			try 
			{
				if (listView.SelectedIndices.Count < 1)
					return;
				int i = listView.SelectedIndices[0];
				if (i < 0)
					return;
				// The dialog edits a clone, so Cancel leaves the stored rule untouched. On OK the
				// clone replaces it, and Serialize is called because the indexer setter doesn't
				// save.
				DomainRule domainRule = DomainRules[i].Clone();

				DomainRuleDlg = new DomainRuleDlg(domainRule);
				if(DomainRuleDlg.ShowDialog() == DialogResult.OK)
				{
					DomainRules[i] = domainRule;
					SetListViewItem(listView.Items[i], DomainRules[i]);
					DomainRules.Serialize();
				}
				DomainRuleDlg.Dispose();
			} 
			catch (Exception ex) 
			{
				ExMgr.Alert(ex);
			}
		}

		public void Remove()
		{
			try 
			{
				if (listView.SelectedIndices.Count < 1)
					return;
				if(Dialogs.Confirm("Are you shure?") != DialogResult.OK)
					return;
				int i = listView.SelectedIndices[0];
				if (i < 0)
					return;
				// Removes from the view and the list at the same index to keep them aligned, then
				// selects the row before it, or the new first row: removing row 2 of 4 selects row
				// 1.
				listView.Items.RemoveAt(i);

				DomainRules.RemoveAt(i);
				DomainRules.Serialize();
				
				if(listView.Items.Count == 0)
					return;

				if(i == 0)
					listView.Items[0].Selected = true;
				else
					listView.Items[i-1].Selected = true;
			} 
			catch (Exception ex) 
			{
				ExMgr.Alert(ex);
			}
		}

		private void listView_DoubleClick(object sender, System.EventArgs e)
		{
			Edit();
		}
	}
}
