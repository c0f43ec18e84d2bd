using System;
using System.Collections;
using System.Xml;

namespace Common
{
	[Serializable]
	public class SendingResult
	{
		public int Code;
		public string Name;
		public string Description;
		public string[] Codes;
		public string[] Messages;

		public SendingResult Clone()
		{
			return (SendingResult)MemberwiseClone();
		}
	}

	/// <summary>
	/// The results defined in FileNames.SendingResultsXml, indexed by code; codes that the file
	/// does not define are null.
	/// </summary>
	public class SendingResults : ArrayList
	{
		public SendingResults()
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(Verifier.FileNames.SendingResultsXml);
			foreach(XmlElement node in doc.SelectNodes("/SendingResults/Result"))
			{
				SendingResult result = new SendingResult();
				result.Code = Convert.ToInt32(node.GetAttribute("Code"));
				result.Name = node.GetAttribute("Name");
				result.Description = node.GetAttribute("Description");
				result.Codes = node.GetAttribute("Codes").Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
				result.Messages = node.GetAttribute("Messages").Split(new char[] {'|'}, StringSplitOptions.RemoveEmptyEntries);
				while(Count <= result.Code)
					base.Add(null);
				base[result.Code] = result;
			}
		}

		/// <summary>
		/// A copy, which its caller may rename.
		/// </summary>
		public new SendingResult this[int code]
		{
			get
			{
				SendingResult result = (SendingResult)base[code];
				return result == null ? null : result.Clone();
			}
		}

		/// <summary>
		/// Messages are tried before codes, so that "550 ... blocked" is Blocked, not Bad.
		/// </summary>
		public SendingResult Get(int smtpCode, string lowerCaseMessage)
		{
			foreach(SendingResult result in this)
				if(result != null)
					foreach(string message in result.Messages)
						if(lowerCaseMessage.IndexOf(message) >= 0)
							return result;

			foreach(SendingResult result in this)
				if(result != null)
					foreach(string code in result.Codes)
						if(code == "*" || code == smtpCode.ToString())
							return result;
			return null;
		}
	}
}
