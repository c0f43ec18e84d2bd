/*
 * Edits the DomainRule it is given in place. Each change to the text box or combo box is written
 * straight into that object, so a cancelled dialog still leaves its edits behind, and callers pass
 * a clone when that matters. OK closes the dialog only when both a domain and an action are set.
 */
namespace Verifier
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class DomainRuleDlg : Common.DialogBase
	{
		private System.Windows.Forms.TextBox textBoxHost;
		private System.Windows.Forms.Label labelHost;
		private System.Windows.Forms.ComboBox comboBoxAction;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label label1;
		private Verifier.DomainRule DomainRule;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DomainRuleDlg(DomainRule domainRule)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.DomainRule = domainRule;

			this.textBoxHost.Text = DomainRule.Domain;
			comboBoxAction.Items.AddRange(DomainRule.ActionNames);

			// A new rule with an empty domain starts with no action selected, so OK makes the user
			// pick one.
			if(this.DomainRule.Domain != "")
				this.comboBoxAction.SelectedIndex = (int)this.DomainRule.Action;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBoxHost = new System.Windows.Forms.TextBox();
			this.labelHost = new System.Windows.Forms.Label();
			this.comboBoxAction = new System.Windows.Forms.ComboBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// textBoxHost
			// 
			this.textBoxHost.Location = new System.Drawing.Point(14, 24);
			this.textBoxHost.Name = "textBoxHost";
			this.textBoxHost.Size = new System.Drawing.Size(204, 20);
			this.textBoxHost.TabIndex = 0;
			this.textBoxHost.Text = "";
			this.textBoxHost.TextChanged += new System.EventHandler(this.textBoxHost_TextChanged);
			// 
			// labelHost
			// 
			this.labelHost.AutoSize = true;
			this.labelHost.BackColor = System.Drawing.Color.Transparent;
			this.labelHost.Location = new System.Drawing.Point(12, 10);
			this.labelHost.Name = "labelHost";
			this.labelHost.Size = new System.Drawing.Size(43, 16);
			this.labelHost.TabIndex = 1;
			this.labelHost.Text = "Domain";
			// 
			// comboBoxAction
			// 
			this.comboBoxAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAction.Location = new System.Drawing.Point(236, 24);
			this.comboBoxAction.Name = "comboBoxAction";
			this.comboBoxAction.Size = new System.Drawing.Size(206, 21);
			this.comboBoxAction.TabIndex = 2;
			this.comboBoxAction.SelectedIndexChanged += new System.EventHandler(this.comboBoxAction_SelectedIndexChanged);
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = System.Drawing.Color.Transparent;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(228, 56);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			// 
			// buttonOK
			// 
			this.buttonOK.BackColor = System.Drawing.Color.Transparent;
			this.buttonOK.Location = new System.Drawing.Point(152, 56);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(234, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(36, 16);
			this.label1.TabIndex = 5;
			this.label1.Text = "Action";
			// 
			// DomainRuleDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(454, 90);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.comboBoxAction);
			this.Controls.Add(this.textBoxHost);
			this.Controls.Add(this.labelHost);
			this.Controls.Add(this.label1);
			this.Name = "DomainRuleDlg";
			this.Text = "Domain Rule";
			this.ResumeLayout(false);

		}
		#endregion

		private void comboBoxAction_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The selected index becomes the enum value directly, relying on the combo box holding
			// ActionNames in enum order.
			this.DomainRule.Action = (DomainAction)this.comboBoxAction.SelectedIndex;
		}

		private void textBoxHost_TextChanged(object sender, System.EventArgs e)
		{
			this.DomainRule.Domain = this.textBoxHost.Text;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if(this.textBoxHost.Text == "")
			{
				Common.Dialogs.Error("Please, enter domain!");
				return;
			}
			if(this.comboBoxAction.Text == "")
			{
				Common.Dialogs.Error("Please, select action!");
				return;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
