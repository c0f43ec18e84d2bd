using System;
using System.Diagnostics;

namespace Common
{
	public class Tools
	{
		/// <summary>
		/// Opens the file or address with the program that the system has for it; on Linux Mono
		/// hands that to xdg-open.
		/// </summary>
		public static void ShellExecute(string path)
		{
			if(Environment.OSVersion.Platform == PlatformID.Unix)
				Process.Start("xdg-open", "\"" + path + "\"");
			else
				Process.Start(path);
		}
	}
}
