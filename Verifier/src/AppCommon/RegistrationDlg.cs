using System;
using System.Windows.Forms;
using Common;

namespace AppCommon
{
	/// <summary>
	/// Takes a registration key; it closes only when the key is taken or the user cancels.
	/// </summary>
	public class RegistrationDlg : DialogBase
	{
		private System.Windows.Forms.Label labelKey;
		private System.Windows.Forms.TextBox textBoxKey;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private Registration Registration;

		public RegistrationDlg()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.labelKey = new System.Windows.Forms.Label();
			this.textBoxKey = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelKey
			// 
			this.labelKey.Location = new System.Drawing.Point(12, 12);
			this.labelKey.Size = new System.Drawing.Size(300, 16);
			this.labelKey.Text = "Registration key";
			// 
			// textBoxKey
			// 
			this.textBoxKey.Location = new System.Drawing.Point(12, 30);
			this.textBoxKey.Name = "textBoxKey";
			this.textBoxKey.Size = new System.Drawing.Size(356, 20);
			this.textBoxKey.TabIndex = 0;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(212, 62);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(292, 62);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			// 
			// RegistrationDlg
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(380, 96);
			this.Controls.Add(this.labelKey);
			this.Controls.Add(this.textBoxKey);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Name = "RegistrationDlg";
			this.Text = "Registration";
			this.ResumeLayout(false);
		}

		public DialogResult Open(Registration registration)
		{
			this.Registration = registration;
			return ShowDialog();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if(!Registration.Register(textBoxKey.Text.Trim()))
			{
				Dialogs.Error("The registration key is not valid.");
				return;
			}
			Dialogs.Information(this, "Thank you for registering.");
			this.DialogResult = DialogResult.OK;
		}
	}
}
