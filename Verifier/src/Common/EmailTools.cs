using System.Text.RegularExpressions;

namespace Common
{
	public class EmailTools
	{
		public const string EmailPattern = @"[A-Za-z0-9._%+\-]+@(?:[A-Za-z0-9\-]+\.)+[A-Za-z]{2,}";
		static Regex emailRegex = new Regex("^" + EmailPattern + "$");

		public static bool IsEmail(string text)
		{
			return emailRegex.IsMatch(text);
		}

		/// <summary>
		/// The part after the last "@", in lower case as domain rules are written.
		/// </summary>
		public static string GetDomain(string email)
		{
			return email.Substring(email.LastIndexOf('@') + 1).ToLower();
		}
	}
}
