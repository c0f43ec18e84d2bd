namespace ZendaDor.DNS.DnsLib
{
	/// <summary>
	/// Class that stores the MX Record
	/// </summary>
	public class MXRecord
	{
		/// <summary>
		/// A preference of -1 means no value has been read yet, since real preferences are never
		/// negative.
		/// </summary>
		public int preference = -1;
		public string exchange = null;
		public override string ToString()
		{
			return "Preference : " + preference + " Exchange : " + exchange;
		}
	}
}
