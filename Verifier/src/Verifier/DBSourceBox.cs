using System.Windows.Forms;
using Common;

namespace Verifier
{
	/// <summary>
	/// Shows the records of a database source; a run updates the row of each checked address.
	/// </summary>
	public class DBSourceBox : UserControl
	{
		public EmailBox emailBox;

		public DBSourceBox()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.emailBox = new EmailBox();
			this.SuspendLayout();
			// 
			// emailBox
			// 
			this.emailBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.emailBox.Name = "emailBox";
			// 
			// DBSourceBox
			// 
			this.Controls.Add(this.emailBox);
			this.Name = "DBSourceBox";
			this.ResumeLayout(false);
		}
	}

	public class EmailBox : ListView
	{
		public EmailBox()
		{
			this.View = System.Windows.Forms.View.Details;
			this.Columns.Add(Strings.dEmail, 200, HorizontalAlignment.Left);
			this.Columns.Add(Strings.dStatus, 120, HorizontalAlignment.Left);
			this.Columns.Add(Strings.dSMTPServerReply, 300, HorizontalAlignment.Left);
		}

		/// <summary>
		/// Shows a record's result in the row of its ID field, adding the row if it is new.
		/// </summary>
		public void Update(MemFields fields)
		{
			string id = fields[fields.IDFieldName].Value.ToString();
			ListViewItem item = null;
			foreach(ListViewItem row in Items)
				if(row.Text == id)
					item = row;
			if(item == null)
				item = Items.Add(new ListViewItem(new string[] {id, "", ""}));
			item.SubItems[1].Text = fields[Strings.fResult].Value.ToString();
			item.SubItems[2].Text = fields[Strings.fSMTPServerReply].Value.ToString();
		}
	}
}
