using System;
using System.Windows.Forms;
using ZendaDor.SMTP;

namespace Verifier
{
	/// <summary>
	/// Shows AppState.Settings each time it is shown; OK writes the changes back, Cancel drops
	/// them. AppState.Stop saves them to the settings file.
	/// </summary>
	public class SettingsDlg : Common.DialogBase
	{
		private System.Windows.Forms.Label labelMailFrom;
		private System.Windows.Forms.TextBox textBoxMailFrom;
		private System.Windows.Forms.Label labelHelo;
		private System.Windows.Forms.TextBox textBoxHelo;
		private System.Windows.Forms.Label labelThreads;
		private System.Windows.Forms.NumericUpDown numericUpDownThreads;
		private System.Windows.Forms.CheckBox checkBoxDnsFromTcpIp;
		private System.Windows.Forms.Label labelPrimaryDNS;
		private System.Windows.Forms.TextBox textBoxPrimaryDNS;
		private System.Windows.Forms.Label labelSecondaryDNS;
		private System.Windows.Forms.TextBox textBoxSecondaryDNS;
		private System.Windows.Forms.Label labelSendingMode;
		private System.Windows.Forms.ComboBox comboBoxSendingMode;
		private System.Windows.Forms.Label labelProxies;
		private System.Windows.Forms.TextBox textBoxProxies;
		private System.Windows.Forms.CheckBox checkBoxCheckConnection;
		private System.Windows.Forms.CheckBox checkBoxSkipJustBlocked;
		private System.Windows.Forms.CheckBox checkBoxDisableVisibility;
		private System.Windows.Forms.CheckBox checkBoxGood;
		private System.Windows.Forms.NumericUpDown numericUpDownGood;
		private System.Windows.Forms.CheckBox checkBoxBad;
		private System.Windows.Forms.NumericUpDown numericUpDownBad;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		public SettingsDlg()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelMailFrom = new System.Windows.Forms.Label();
			this.textBoxMailFrom = new System.Windows.Forms.TextBox();
			this.labelHelo = new System.Windows.Forms.Label();
			this.textBoxHelo = new System.Windows.Forms.TextBox();
			this.labelThreads = new System.Windows.Forms.Label();
			this.numericUpDownThreads = new System.Windows.Forms.NumericUpDown();
			this.checkBoxDnsFromTcpIp = new System.Windows.Forms.CheckBox();
			this.labelPrimaryDNS = new System.Windows.Forms.Label();
			this.textBoxPrimaryDNS = new System.Windows.Forms.TextBox();
			this.labelSecondaryDNS = new System.Windows.Forms.Label();
			this.textBoxSecondaryDNS = new System.Windows.Forms.TextBox();
			this.labelSendingMode = new System.Windows.Forms.Label();
			this.comboBoxSendingMode = new System.Windows.Forms.ComboBox();
			this.labelProxies = new System.Windows.Forms.Label();
			this.textBoxProxies = new System.Windows.Forms.TextBox();
			this.checkBoxCheckConnection = new System.Windows.Forms.CheckBox();
			this.checkBoxSkipJustBlocked = new System.Windows.Forms.CheckBox();
			this.checkBoxDisableVisibility = new System.Windows.Forms.CheckBox();
			this.checkBoxGood = new System.Windows.Forms.CheckBox();
			this.numericUpDownGood = new System.Windows.Forms.NumericUpDown();
			this.checkBoxBad = new System.Windows.Forms.CheckBox();
			this.numericUpDownBad = new System.Windows.Forms.NumericUpDown();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelMailFrom
			// 
			this.labelMailFrom.Location = new System.Drawing.Point(12, 14);
			this.labelMailFrom.Size = new System.Drawing.Size(140, 16);
			this.labelMailFrom.Text = "MAIL FROM address";
			// 
			// textBoxMailFrom
			// 
			this.textBoxMailFrom.Location = new System.Drawing.Point(160, 12);
			this.textBoxMailFrom.Name = "textBoxMailFrom";
			this.textBoxMailFrom.Size = new System.Drawing.Size(250, 20);
			this.textBoxMailFrom.TabIndex = 0;
			// 
			// labelHelo
			// 
			this.labelHelo.Location = new System.Drawing.Point(12, 40);
			this.labelHelo.Size = new System.Drawing.Size(140, 16);
			this.labelHelo.Text = "HELO domain";
			// 
			// textBoxHelo
			// 
			this.textBoxHelo.Location = new System.Drawing.Point(160, 38);
			this.textBoxHelo.Name = "textBoxHelo";
			this.textBoxHelo.Size = new System.Drawing.Size(250, 20);
			this.textBoxHelo.TabIndex = 1;
			// 
			// labelThreads
			// 
			this.labelThreads.Location = new System.Drawing.Point(12, 66);
			this.labelThreads.Size = new System.Drawing.Size(140, 16);
			this.labelThreads.Text = "Number of threads";
			// 
			// numericUpDownThreads
			// 
			this.numericUpDownThreads.Location = new System.Drawing.Point(160, 64);
			this.numericUpDownThreads.Minimum = new decimal(1);
			this.numericUpDownThreads.Name = "numericUpDownThreads";
			this.numericUpDownThreads.Size = new System.Drawing.Size(60, 20);
			this.numericUpDownThreads.TabIndex = 2;
			this.numericUpDownThreads.Value = new decimal(1);
			// 
			// checkBoxDnsFromTcpIp
			// 
			this.checkBoxDnsFromTcpIp.Location = new System.Drawing.Point(12, 90);
			this.checkBoxDnsFromTcpIp.Name = "checkBoxDnsFromTcpIp";
			this.checkBoxDnsFromTcpIp.Size = new System.Drawing.Size(400, 20);
			this.checkBoxDnsFromTcpIp.TabIndex = 3;
			this.checkBoxDnsFromTcpIp.Text = "Use the system's DNS servers instead of the two below";
			// 
			// labelPrimaryDNS
			// 
			this.labelPrimaryDNS.Location = new System.Drawing.Point(12, 118);
			this.labelPrimaryDNS.Size = new System.Drawing.Size(140, 16);
			this.labelPrimaryDNS.Text = "Primary DNS server";
			// 
			// textBoxPrimaryDNS
			// 
			this.textBoxPrimaryDNS.Location = new System.Drawing.Point(160, 116);
			this.textBoxPrimaryDNS.Name = "textBoxPrimaryDNS";
			this.textBoxPrimaryDNS.Size = new System.Drawing.Size(150, 20);
			this.textBoxPrimaryDNS.TabIndex = 4;
			// 
			// labelSecondaryDNS
			// 
			this.labelSecondaryDNS.Location = new System.Drawing.Point(12, 144);
			this.labelSecondaryDNS.Size = new System.Drawing.Size(140, 16);
			this.labelSecondaryDNS.Text = "Secondary DNS server";
			// 
			// textBoxSecondaryDNS
			// 
			this.textBoxSecondaryDNS.Location = new System.Drawing.Point(160, 142);
			this.textBoxSecondaryDNS.Name = "textBoxSecondaryDNS";
			this.textBoxSecondaryDNS.Size = new System.Drawing.Size(150, 20);
			this.textBoxSecondaryDNS.TabIndex = 5;
			// 
			// labelSendingMode
			// 
			this.labelSendingMode.Location = new System.Drawing.Point(12, 172);
			this.labelSendingMode.Size = new System.Drawing.Size(140, 16);
			this.labelSendingMode.Text = "Connect to mail servers";
			// 
			// comboBoxSendingMode
			// 
			this.comboBoxSendingMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSendingMode.Items.AddRange(new object[] {
																	 "Directly (port 25)",
																	 "Through SOCKS5 proxies"});
			this.comboBoxSendingMode.Location = new System.Drawing.Point(160, 170);
			this.comboBoxSendingMode.Name = "comboBoxSendingMode";
			this.comboBoxSendingMode.Size = new System.Drawing.Size(250, 21);
			this.comboBoxSendingMode.TabIndex = 6;
			// 
			// labelProxies
			// 
			this.labelProxies.Location = new System.Drawing.Point(12, 200);
			this.labelProxies.Size = new System.Drawing.Size(140, 44);
			this.labelProxies.Text = "SOCKS5 proxies, host:port, one a line";
			// 
			// textBoxProxies
			// 
			this.textBoxProxies.AcceptsReturn = true;
			this.textBoxProxies.Location = new System.Drawing.Point(160, 198);
			this.textBoxProxies.Multiline = true;
			this.textBoxProxies.Name = "textBoxProxies";
			this.textBoxProxies.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxProxies.Size = new System.Drawing.Size(250, 60);
			this.textBoxProxies.TabIndex = 7;
			// 
			// checkBoxCheckConnection
			// 
			this.checkBoxCheckConnection.Location = new System.Drawing.Point(12, 268);
			this.checkBoxCheckConnection.Name = "checkBoxCheckConnection";
			this.checkBoxCheckConnection.Size = new System.Drawing.Size(400, 20);
			this.checkBoxCheckConnection.TabIndex = 8;
			this.checkBoxCheckConnection.Text = "Test the connection before each run";
			// 
			// checkBoxSkipJustBlocked
			// 
			this.checkBoxSkipJustBlocked.Location = new System.Drawing.Point(12, 292);
			this.checkBoxSkipJustBlocked.Name = "checkBoxSkipJustBlocked";
			this.checkBoxSkipJustBlocked.Size = new System.Drawing.Size(400, 20);
			this.checkBoxSkipJustBlocked.TabIndex = 9;
			this.checkBoxSkipJustBlocked.Text = "Skip the domains that have just blocked a check";
			// 
			// checkBoxDisableVisibility
			// 
			this.checkBoxDisableVisibility.Location = new System.Drawing.Point(12, 316);
			this.checkBoxDisableVisibility.Name = "checkBoxDisableVisibility";
			this.checkBoxDisableVisibility.Size = new System.Drawing.Size(400, 20);
			this.checkBoxDisableVisibility.TabIndex = 10;
			this.checkBoxDisableVisibility.Text = "Disable visibility: show no progress during a run";
			// 
			// checkBoxGood
			// 
			this.checkBoxGood.Location = new System.Drawing.Point(12, 340);
			this.checkBoxGood.Name = "checkBoxGood";
			this.checkBoxGood.Size = new System.Drawing.Size(300, 20);
			this.checkBoxGood.TabIndex = 11;
			this.checkBoxGood.Text = "Don't check good addresses again within days";
			// 
			// numericUpDownGood
			// 
			this.numericUpDownGood.Location = new System.Drawing.Point(320, 340);
			this.numericUpDownGood.Maximum = new decimal(3650);
			this.numericUpDownGood.Name = "numericUpDownGood";
			this.numericUpDownGood.Size = new System.Drawing.Size(60, 20);
			this.numericUpDownGood.TabIndex = 12;
			// 
			// checkBoxBad
			// 
			this.checkBoxBad.Location = new System.Drawing.Point(12, 364);
			this.checkBoxBad.Name = "checkBoxBad";
			this.checkBoxBad.Size = new System.Drawing.Size(300, 20);
			this.checkBoxBad.TabIndex = 13;
			this.checkBoxBad.Text = "Don't check bad addresses again within days";
			// 
			// numericUpDownBad
			// 
			this.numericUpDownBad.Location = new System.Drawing.Point(320, 364);
			this.numericUpDownBad.Maximum = new decimal(3650);
			this.numericUpDownBad.Name = "numericUpDownBad";
			this.numericUpDownBad.Size = new System.Drawing.Size(60, 20);
			this.numericUpDownBad.TabIndex = 14;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(254, 396);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 15;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(335, 396);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 16;
			this.buttonCancel.Text = "Cancel";
			// 
			// SettingsDlg
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(424, 430);
			this.Controls.Add(this.labelMailFrom);
			this.Controls.Add(this.textBoxMailFrom);
			this.Controls.Add(this.labelHelo);
			this.Controls.Add(this.textBoxHelo);
			this.Controls.Add(this.labelThreads);
			this.Controls.Add(this.numericUpDownThreads);
			this.Controls.Add(this.checkBoxDnsFromTcpIp);
			this.Controls.Add(this.labelPrimaryDNS);
			this.Controls.Add(this.textBoxPrimaryDNS);
			this.Controls.Add(this.labelSecondaryDNS);
			this.Controls.Add(this.textBoxSecondaryDNS);
			this.Controls.Add(this.labelSendingMode);
			this.Controls.Add(this.comboBoxSendingMode);
			this.Controls.Add(this.labelProxies);
			this.Controls.Add(this.textBoxProxies);
			this.Controls.Add(this.checkBoxCheckConnection);
			this.Controls.Add(this.checkBoxSkipJustBlocked);
			this.Controls.Add(this.checkBoxDisableVisibility);
			this.Controls.Add(this.checkBoxGood);
			this.Controls.Add(this.numericUpDownGood);
			this.Controls.Add(this.checkBoxBad);
			this.Controls.Add(this.numericUpDownBad);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Name = "SettingsDlg";
			this.Text = "Settings";
			this.VisibleChanged += new System.EventHandler(this.SettingsDlg_VisibleChanged);
			this.ResumeLayout(false);
		}
		#endregion

		private void SettingsDlg_VisibleChanged(object sender, System.EventArgs e)
		{
			if(!Visible)
				return;
			Settings settings = AppState.Settings;
			SMTPSettings smtp = settings.SMTPSettings;
			textBoxMailFrom.Text = smtp.MailFROM;
			textBoxHelo.Text = smtp.DomainForHELO;
			numericUpDownThreads.Value = smtp.ThreadsCount;
			checkBoxDnsFromTcpIp.Checked = smtp.DnsFromTcpIp;
			textBoxPrimaryDNS.Text = smtp.PrimaryDNS;
			textBoxSecondaryDNS.Text = smtp.SecondaryDNS;
			comboBoxSendingMode.SelectedIndex = (int)smtp.SendingMode;
			textBoxProxies.Text = String.Join("\r\n", smtp.Socks5Proxies);
			checkBoxCheckConnection.Checked = smtp.CheckConnection;
			checkBoxSkipJustBlocked.Checked = settings.SkipJustBlocked;
			checkBoxDisableVisibility.Checked = settings.DisableVisibility;
			checkBoxGood.Checked = settings.DontCheckGoodEmailsWithin;
			numericUpDownGood.Value = settings.DontCheckGoodEmailsWithinDays;
			checkBoxBad.Checked = settings.DontCheckBadEmailsWithin;
			numericUpDownBad.Value = settings.DontCheckBadEmailsWithinDays;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			Settings settings = AppState.Settings;
			SMTPSettings smtp = settings.SMTPSettings;
			smtp.MailFROM = textBoxMailFrom.Text.Trim();
			smtp.DomainForHELO = textBoxHelo.Text.Trim();
			smtp.ThreadsCount = (int)numericUpDownThreads.Value;
			smtp.DnsFromTcpIp = checkBoxDnsFromTcpIp.Checked;
			smtp.PrimaryDNS = textBoxPrimaryDNS.Text.Trim();
			smtp.SecondaryDNS = textBoxSecondaryDNS.Text.Trim();
			if(smtp.DnsFromTcpIp)
				ZendaDor.DNS.DnsResolver.DnsServers = null;
			else
				ZendaDor.DNS.DnsResolver.DnsServers = new string[] {smtp.PrimaryDNS, smtp.SecondaryDNS};
			smtp.SendingMode = (SendingMode)comboBoxSendingMode.SelectedIndex;
			smtp.Socks5Proxies = textBoxProxies.Text.Split(new char[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
			smtp.CheckConnection = checkBoxCheckConnection.Checked;
			settings.SkipJustBlocked = checkBoxSkipJustBlocked.Checked;
			settings.DisableVisibility = checkBoxDisableVisibility.Checked;
			settings.DontCheckGoodEmailsWithin = checkBoxGood.Checked;
			settings.DontCheckGoodEmailsWithinDays = (int)numericUpDownGood.Value;
			settings.DontCheckBadEmailsWithin = checkBoxBad.Checked;
			settings.DontCheckBadEmailsWithinDays = (int)numericUpDownBad.Value;
			this.DialogResult = DialogResult.OK;
		}
	}
}
