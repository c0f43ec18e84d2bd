using System;
using System.Windows.Forms;
using Common;

namespace AppCommon
{
	/// <summary>
	/// Shows an error that stopped the program, with its details, and can send them to the maker
	/// as a bug report.
	/// </summary>
	public class MainErrorDlg : DialogBase
	{
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.TextBox textBoxDetails;
		private System.Windows.Forms.Button buttonSend;
		private System.Windows.Forms.Button buttonClose;
		public AppCommon.Exceptions.delegateSendWebBugReport handlerSendWebBugReport;

		public MainErrorDlg()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.labelMessage = new System.Windows.Forms.Label();
			this.textBoxDetails = new System.Windows.Forms.TextBox();
			this.buttonSend = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.Location = new System.Drawing.Point(12, 12);
			this.labelMessage.Size = new System.Drawing.Size(456, 32);
			// 
			// textBoxDetails
			// 
			this.textBoxDetails.Location = new System.Drawing.Point(12, 48);
			this.textBoxDetails.Multiline = true;
			this.textBoxDetails.Name = "textBoxDetails";
			this.textBoxDetails.ReadOnly = true;
			this.textBoxDetails.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxDetails.Size = new System.Drawing.Size(456, 200);
			this.textBoxDetails.TabIndex = 0;
			// 
			// buttonSend
			// 
			this.buttonSend.Location = new System.Drawing.Point(248, 258);
			this.buttonSend.Name = "buttonSend";
			this.buttonSend.Size = new System.Drawing.Size(130, 23);
			this.buttonSend.TabIndex = 1;
			this.buttonSend.Text = "Send bug report";
			this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(393, 258);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.TabIndex = 2;
			this.buttonClose.Text = "Close";
			// 
			// MainErrorDlg
			// 
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(480, 292);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.textBoxDetails);
			this.Controls.Add(this.buttonSend);
			this.Controls.Add(this.buttonClose);
			this.Name = "MainErrorDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Error";
			this.ResumeLayout(false);
		}

		public void Open(Exception e)
		{
			labelMessage.Text = e.Message;
			textBoxDetails.Text = e.ToString();
			ShowDialog();
		}

		private void buttonSend_Click(object sender, System.EventArgs e)
		{
			if(handlerSendWebBugReport != null && handlerSendWebBugReport(textBoxDetails.Text))
				Dialogs.Information(this, "The bug report has been sent. Thank you.");
			else
				Dialogs.Error("The bug report could not be sent.");
		}
	}
}
