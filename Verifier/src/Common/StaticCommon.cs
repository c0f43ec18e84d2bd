using System.Windows.Forms;

namespace Common
{
	public class StaticCommon
	{
		public static Form MainForm;
		public static SendingResults SendingResults;
		public static Databases Databases;
	}
}
