// Stand-in for the maker's licence check. The project has no key algorithm, so this check refuses
// every key and the program stays a trial copy.
namespace Licence
{
	public class LicenceCheck
	{
		public static bool IsValid(string productId, string name, string key)
		{
			return false;
		}
	}
}
