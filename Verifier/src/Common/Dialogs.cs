using System.Windows.Forms;

namespace Common
{
	/// <summary>
	/// Message boxes. One called from a worker thread is shown on its owner's thread, or on the
	/// main window's when it has no owner.
	/// </summary>
	public class Dialogs
	{
		delegate DialogResult ShowHandler(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);

		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			if(owner == null)
				owner = StaticCommon.MainForm;
			Control control = owner as Control;
			if(control != null && control.InvokeRequired)
				return (DialogResult)control.Invoke(new ShowHandler(Show), new object[] {owner, text, caption, buttons, icon});
			if(control != null && !control.IsHandleCreated)
				owner = null;
			return MessageBox.Show(owner, text, caption, buttons, icon);
		}

		public static DialogResult Confirm(string text)
		{
			return Confirm(null, text, Application.ProductName);
		}

		public static DialogResult Confirm(IWin32Window owner, string text, string caption)
		{
			return Show(owner, text, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
		}

		public static void Error(string text)
		{
			Show(null, text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void Information(IWin32Window owner, string text)
		{
			Show(owner, text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
