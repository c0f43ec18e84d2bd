using System;
using System.Windows.Forms;

namespace Common
{
	/// <summary>
	/// The about box's layout; a program's AboutDlg fills in the texts.
	/// </summary>
	public class AboutBaseDlg : DialogBase
	{
		protected System.Windows.Forms.Label labelName;
		protected System.Windows.Forms.Label labelVersion;
		protected System.Windows.Forms.Label labelRegistered;
		protected System.Windows.Forms.Button buttonRegister;
		protected System.Windows.Forms.LinkLabel linkLabelUrl;
		protected System.Windows.Forms.LinkLabel linkLabelEmail;
		protected System.Windows.Forms.Button buttonOk;

		public AboutBaseDlg()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.labelName = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.labelRegistered = new System.Windows.Forms.Label();
			this.buttonRegister = new System.Windows.Forms.Button();
			this.linkLabelUrl = new System.Windows.Forms.LinkLabel();
			this.linkLabelEmail = new System.Windows.Forms.LinkLabel();
			this.buttonOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
			this.labelName.Location = new System.Drawing.Point(16, 12);
			this.labelName.Size = new System.Drawing.Size(300, 20);
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(16, 38);
			this.labelVersion.Size = new System.Drawing.Size(300, 16);
			// 
			// labelRegistered
			// 
			this.labelRegistered.Location = new System.Drawing.Point(16, 58);
			this.labelRegistered.Size = new System.Drawing.Size(300, 16);
			// 
			// linkLabelUrl
			// 
			this.linkLabelUrl.Location = new System.Drawing.Point(16, 82);
			this.linkLabelUrl.Size = new System.Drawing.Size(300, 16);
			this.linkLabelUrl.Text = Verifier.AppState.HomePage;
			this.linkLabelUrl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
			// 
			// linkLabelEmail
			// 
			this.linkLabelEmail.Location = new System.Drawing.Point(16, 102);
			this.linkLabelEmail.Size = new System.Drawing.Size(300, 16);
			this.linkLabelEmail.Text = Verifier.AppState.SupportEmail.Replace("mailto:", "");
			this.linkLabelEmail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
			// 
			// buttonRegister
			// 
			this.buttonRegister.Location = new System.Drawing.Point(340, 12);
			this.buttonRegister.Size = new System.Drawing.Size(75, 23);
			this.buttonRegister.Text = "Register";
			// 
			// buttonOk
			// 
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Location = new System.Drawing.Point(340, 108);
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.Text = "OK";
			// 
			// AboutBaseDlg
			// 
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonOk;
			this.ClientSize = new System.Drawing.Size(430, 143);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelRegistered);
			this.Controls.Add(this.linkLabelUrl);
			this.Controls.Add(this.linkLabelEmail);
			this.Controls.Add(this.buttonRegister);
			this.Controls.Add(this.buttonOk);
			this.Name = "AboutBaseDlg";
			this.Text = "About";
			this.ResumeLayout(false);
		}

		private void linkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Tools.ShellExecute(sender == linkLabelUrl ? Verifier.AppState.HomePage : Verifier.AppState.SupportEmail);
		}
	}
}
