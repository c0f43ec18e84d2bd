/*
 * Shows the About box with the running product version and the registration text, and offers the
 * Register button only while the program is unregistered.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Verifier
{
	public class AboutDlg : Common.AboutBaseDlg
	{
		private System.ComponentModel.Container components = null;

		public AboutDlg()
		{
			InitializeComponent();
			labelVersion.Text = "Version " + Application.ProductVersion;
			labelRegistered.Text = AppState.Registration.RegistartionText;
			buttonRegister.Visible = !AppState.Registration.Registered;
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

		#region Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(96, 19);
			this.labelName.Text = "Email Verifier";
			// 
			// labelVersion
			// 
			this.labelVersion.Name = "labelVersion";
			// 
			// labelRegistered
			// 
			this.labelRegistered.Name = "labelRegistered";
			// 
			// buttonRegister
			// 
			this.buttonRegister.Name = "buttonRegister";
			this.buttonRegister.Click += new System.EventHandler(this.buttonRegister_Click);
			// 
			// linkLabelUrl
			// 
			this.linkLabelUrl.Name = "linkLabelUrl";
			// 
			// linkLabelEmail
			// 
			this.linkLabelEmail.Name = "linkLabelEmail";
			// 
			// buttonOk
			// 
			this.buttonOk.Name = "buttonOk";
			// 
			// AboutDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(430, 143);
			this.Name = "AboutDlg";
			this.Text = "AboutDlg";
			this.ResumeLayout(false);

		}
		#endregion

        private void buttonRegister_Click(object sender, System.EventArgs e)
        {
            AppCommon.RegistrationDlg dlg = new AppCommon.RegistrationDlg();
            // The labels set in the constructor are not refreshed after this dialog returns.
            dlg.Open(AppState.Registration);
        }
	}
}
