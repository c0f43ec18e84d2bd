/*
 * Holds a fixed table of DNS response-code descriptions, each text starting with its own code
 * number.
 */
namespace ZendaDor.DNS
{
	/// <summary>
	/// Description of error code and error message stored in response 
	/// </summary>
	internal class ErrorMsgs
	{
		/// <summary>
		/// The array index equals the number at the start of each text, so Msgs[3] is the
		/// name-error text; only indexes 0 to 6 exist, and any other index throws
		/// IndexOutOfRangeException.
		/// </summary>
		public static string[] Msgs = new string[]{
			 "0: No error condition.",
          "1: Format error - The name server was unable to interpret the query.",
          "2: Server failure - The name server was unable to process this query due to a problem with the name server.",
          "3: Name Error - domain name referenced in the query does not exist.",
          "4: Not Implemented - The name server does not support the requested kind of query.",
          "5: Refused - The name server refuses to perform the specified operation for policy reasons.",
          "6: DNS operation returned because the DNS timeout period expired."
		};
	}
}
