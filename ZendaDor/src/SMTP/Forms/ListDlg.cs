using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace ZendaDor.SMTP.Forms
{
	/// <summary>
	/// Edits a list of lines (DNS servers, proxies): a label, a text box of lines, OK and Cancel.
	/// </summary>
	public class ListDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label;
		private System.Windows.Forms.TextBox textBox;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		public ListDlg(string title, string prompt, string[] lines)
		{
			InitializeComponent();
			this.Text = title;
			this.label.Text = prompt;
			this.textBox.Lines = lines;
		}

		/// <summary>
		/// The non-blank lines, trimmed.
		/// </summary>
		public string[] Lines
		{
			get
			{
				ArrayList list = new ArrayList();
				foreach(string line in textBox.Lines)
				{
					if(line.Trim().Length > 0)
						list.Add(line.Trim());
				}
				return (string[])list.ToArray(typeof(string));
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label = new System.Windows.Forms.Label();
			this.textBox = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label
			// 
			this.label.Location = new System.Drawing.Point(8, 8);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(276, 16);
			this.label.TabIndex = 0;
			// 
			// textBox
			// 
			this.textBox.AcceptsReturn = true;
			this.textBox.Location = new System.Drawing.Point(8, 28);
			this.textBox.Multiline = true;
			this.textBox.Name = "textBox";
			this.textBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox.Size = new System.Drawing.Size(276, 96);
			this.textBox.TabIndex = 1;
			this.textBox.Text = "";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(128, 132);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(209, 132);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			// 
			// ListDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(292, 164);
			this.Controls.Add(this.label);
			this.Controls.Add(this.textBox);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ListDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
