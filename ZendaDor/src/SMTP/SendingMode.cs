namespace ZendaDor.SMTP
{
	/// <summary>
	/// How the workers reach port 25 of the exchangers.
	/// </summary>
	public enum SendingMode
	{
		Direct = 0,
		Socks5 = 1
	}
}
