using Microsoft.Win32;

namespace Common
{
	/// <summary>
	/// The copy is registered when the key kept under registryKey passes the licence check;
	/// otherwise it is a trial.
	/// </summary>
	public class Registration
	{
		string id;
		string name;
		string registryKey;
		public bool Registered;

		public Registration(string id, string name, string registryKey)
		{
			this.id = id;
			this.name = name;
			this.registryKey = registryKey;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKey);
			if(key != null)
			{
				Registered = Licence.LicenceCheck.IsValid(id, name, (string)key.GetValue("Key", ""));
				key.Close();
			}
		}

		public bool IsTrial
		{
			get { return !Registered; }
		}

		public string RegistartionText
		{
			get { return Registered ? "Registered copy" : "Unregistered trial copy"; }
		}

		/// <summary>
		/// Keeps the key only when the licence check takes it.
		/// </summary>
		public bool Register(string licenceKey)
		{
			if(!Licence.LicenceCheck.IsValid(id, name, licenceKey))
				return false;
			RegistryKey key = Registry.CurrentUser.CreateSubKey(registryKey);
			key.SetValue("Key", licenceKey);
			key.Close();
			Registered = true;
			return true;
		}
	}
}
