using System.Windows.Forms;

namespace Verifier
{
	/// <summary>
	/// A small window with one line of text: "please wait" while the program starts, and the
	/// progress of a run.
	/// </summary>
	public class WaitDlg : Form
	{
		public System.Windows.Forms.Label label;

		public WaitDlg()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.label = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label
			// 
			this.label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label.Name = "label";
			this.label.Text = "Loading, please wait...";
			this.label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// WaitDlg
			// 
			this.ClientSize = new System.Drawing.Size(360, 60);
			this.ControlBox = false;
			this.Controls.Add(this.label);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "WaitDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Email Verifier";
			this.ResumeLayout(false);
		}
	}
}
