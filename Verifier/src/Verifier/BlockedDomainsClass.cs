/*
 * Keeps a set of domain names, with every method locking the instance; Add throws on a domain that
 * is already present.
 */
using System.Collections;

namespace Verifier
{
	public class BlockedDomainsClass
	{
		Hashtable items = new Hashtable();

		public BlockedDomainsClass()
		{
		}

		public bool IsBlocked(string domain)
		{
			bool r;
			lock(this)
				r = items.ContainsKey(domain);
			return(r);
		}

		public void Add(string domain)
		{
			lock(this)
				items.Add(domain, true);
		}

		public void Remove(string domain)
		{
			lock(this)
				items.Remove(domain);
		}
	}
}
