namespace AppCommon.Exceptions
{
	/// <summary>
	/// Sends a bug report's text to the maker; false when it could not be sent.
	/// </summary>
	public delegate bool delegateSendWebBugReport(string report);
}
