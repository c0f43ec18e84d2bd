using System;
using System.Threading;
using System.Windows.Forms;

namespace Common
{
	/// <summary>
	/// Turns exceptions into messages for the user. Error reports a failed action; Alert warns and
	/// lets the program go on.
	/// </summary>
	public class ExMgr
	{
		public static void Error(Exception e)
		{
			Dialogs.Error(e.Message);
		}

		public static void Error(string text, Exception e)
		{
			Dialogs.Error(text + "\r\n\r\n" + e.Message);
		}

		public static void Alert(Exception e)
		{
			Dialogs.Show(null, e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public static void OnThreadException(object sender, ThreadExceptionEventArgs e)
		{
			Error(e.Exception);
		}

		public static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			Error(e.ExceptionObject as Exception);
		}
	}
}
