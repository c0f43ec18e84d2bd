using System.Diagnostics;

namespace Common
{
	public class Tools
	{
		/// <summary>
		/// Opens the file or address with the program that the system has for it.
		/// </summary>
		public static void ShellExecute(string path)
		{
			Process.Start(path);
		}
	}
}
