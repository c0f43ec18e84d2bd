using System;
using System.IO;
using System.Net;
using System.Text;

namespace Common
{
	/// <summary>
	/// Sends reports to the maker's web host as a form post. A host that can't be reached is not
	/// an error for the user: the send just reports false.
	/// </summary>
	public class WebReports
	{
		const string Url = "http://www.verifier.example/webreport.asp";

		public static bool SendWebReportTestConnection(string text)
		{
			return Send("TestConnection", text);
		}

		public static bool SendWebBugReport(string text)
		{
			return Send("BugReport", text);
		}

		static bool Send(string type, string text)
		{
			try
			{
				byte[] data = Encoding.UTF8.GetBytes("type=" + type + "&product=" + Uri.EscapeDataString(System.Windows.Forms.Application.ProductName + " " + System.Windows.Forms.Application.ProductVersion) + "&text=" + Uri.EscapeDataString(text));
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				request.ContentLength = data.Length;
				request.Timeout = 15000;
				Stream stream = request.GetRequestStream();
				stream.Write(data, 0, data.Length);
				stream.Close();
				request.GetResponse().Close();
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}
	}
}
