using System.Windows.Forms;

namespace Common
{
	/// <summary>
	/// Base of the program's modal dialogs: fixed size, centred on its owner, not in the taskbar.
	/// </summary>
	public class DialogBase : Form
	{
		public DialogBase()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// DialogBase
			// 
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DialogBase";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
