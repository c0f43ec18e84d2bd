using System;
using System.IO;
using System.Windows.Forms;

namespace Common
{
	/// <summary>
	/// Picks a text source's file of addresses and the files for its good and bad ones. OK writes
	/// them into the given source; Cancel leaves it as it was.
	/// </summary>
	public class TextSourceDlg : DialogBase
	{
		private System.Windows.Forms.Label labelSource;
		private System.Windows.Forms.Label labelGood;
		private System.Windows.Forms.Label labelBad;
		private System.Windows.Forms.TextBox textBoxSource;
		private System.Windows.Forms.TextBox textBoxGood;
		private System.Windows.Forms.TextBox textBoxBad;
		private System.Windows.Forms.Button buttonSource;
		private System.Windows.Forms.Button buttonGood;
		private System.Windows.Forms.Button buttonBad;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private TextSource TextSource;

		public TextSourceDlg(TextSource textSource, bool edit)
		{
			InitializeComponent();
			this.TextSource = textSource;
			this.Text = edit ? "Edit text source" : "Open text source";
			textBoxSource.Text = textSource.FileName;
			textBoxGood.Text = textSource.FileNameGood;
			textBoxBad.Text = textSource.FileNameBad;
		}

		private void InitializeComponent()
		{
			this.labelSource = new System.Windows.Forms.Label();
			this.labelGood = new System.Windows.Forms.Label();
			this.labelBad = new System.Windows.Forms.Label();
			this.textBoxSource = new System.Windows.Forms.TextBox();
			this.textBoxGood = new System.Windows.Forms.TextBox();
			this.textBoxBad = new System.Windows.Forms.TextBox();
			this.buttonSource = new System.Windows.Forms.Button();
			this.buttonGood = new System.Windows.Forms.Button();
			this.buttonBad = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelSource
			// 
			this.labelSource.Location = new System.Drawing.Point(12, 10);
			this.labelSource.Size = new System.Drawing.Size(300, 16);
			this.labelSource.Text = "File of e-mail addresses";
			// 
			// textBoxSource
			// 
			this.textBoxSource.Location = new System.Drawing.Point(12, 28);
			this.textBoxSource.Size = new System.Drawing.Size(360, 20);
			this.textBoxSource.TabIndex = 0;
			// 
			// buttonSource
			// 
			this.buttonSource.Location = new System.Drawing.Point(380, 27);
			this.buttonSource.Size = new System.Drawing.Size(75, 22);
			this.buttonSource.TabIndex = 1;
			this.buttonSource.Text = "Browse...";
			this.buttonSource.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// labelGood
			// 
			this.labelGood.Location = new System.Drawing.Point(12, 56);
			this.labelGood.Size = new System.Drawing.Size(300, 16);
			this.labelGood.Text = "File for good addresses";
			// 
			// textBoxGood
			// 
			this.textBoxGood.Location = new System.Drawing.Point(12, 74);
			this.textBoxGood.Size = new System.Drawing.Size(360, 20);
			this.textBoxGood.TabIndex = 2;
			// 
			// buttonGood
			// 
			this.buttonGood.Location = new System.Drawing.Point(380, 73);
			this.buttonGood.Size = new System.Drawing.Size(75, 22);
			this.buttonGood.TabIndex = 3;
			this.buttonGood.Text = "Browse...";
			this.buttonGood.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// labelBad
			// 
			this.labelBad.Location = new System.Drawing.Point(12, 102);
			this.labelBad.Size = new System.Drawing.Size(300, 16);
			this.labelBad.Text = "File for bad addresses";
			// 
			// textBoxBad
			// 
			this.textBoxBad.Location = new System.Drawing.Point(12, 120);
			this.textBoxBad.Size = new System.Drawing.Size(360, 20);
			this.textBoxBad.TabIndex = 4;
			// 
			// buttonBad
			// 
			this.buttonBad.Location = new System.Drawing.Point(380, 119);
			this.buttonBad.Size = new System.Drawing.Size(75, 22);
			this.buttonBad.TabIndex = 5;
			this.buttonBad.Text = "Browse...";
			this.buttonBad.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(300, 156);
			this.buttonOK.TabIndex = 6;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(380, 156);
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "Cancel";
			// 
			// TextSourceDlg
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(468, 190);
			this.Controls.Add(this.labelSource);
			this.Controls.Add(this.textBoxSource);
			this.Controls.Add(this.buttonSource);
			this.Controls.Add(this.labelGood);
			this.Controls.Add(this.textBoxGood);
			this.Controls.Add(this.buttonGood);
			this.Controls.Add(this.labelBad);
			this.Controls.Add(this.textBoxBad);
			this.Controls.Add(this.buttonBad);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Name = "TextSourceDlg";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The source must be an existing file; the good and bad files are written by a run.
		/// </summary>
		private void buttonBrowse_Click(object sender, System.EventArgs e)
		{
			FileDialog dlg;
			if(sender == buttonSource)
				dlg = new OpenFileDialog();
			else
				dlg = new SaveFileDialog();
			dlg.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
			if(dlg.ShowDialog() == DialogResult.OK)
			{
				if(sender == buttonSource)
					textBoxSource.Text = dlg.FileName;
				else if(sender == buttonGood)
					textBoxGood.Text = dlg.FileName;
				else
					textBoxBad.Text = dlg.FileName;
			}
			dlg.Dispose();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if(!File.Exists(textBoxSource.Text))
			{
				Dialogs.Error("Please, choose an existing file of addresses!");
				return;
			}
			if(textBoxGood.Text == "" || textBoxBad.Text == "")
			{
				Dialogs.Error("Please, choose the files for good and bad addresses!");
				return;
			}
			TextSource.FileName = textBoxSource.Text;
			TextSource.FileNameGood = textBoxGood.Text;
			TextSource.FileNameBad = textBoxBad.Text;
			this.DialogResult = DialogResult.OK;
		}
	}
}
