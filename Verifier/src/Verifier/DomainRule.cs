/*
 * Holds the list of per-domain rules that Run consults. The list is saved to fileName with the
 * binary serializer after each Add, RemoveAt and Clear. Replacing an item through an indexer does
 * not save, so callers call Serialize themselves. Each rule pairs an exact domain name with a
 * DomainAction.
 */
namespace Verifier
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Windows.Forms;

	[Serializable]
	public class DomainRules : ArrayList
	{
		public string fileName;
		
		public new DomainRule this[int index]
		{
			get
			{
				return (DomainRule)base[index];
			}
			set
			{
				base[index] = value;
			}
		}

		/// <summary>
		/// Linear, case-sensitive lookup that returns the first match or null; the setter replaces
		/// every rule with that domain and adds nothing when there is no match.
		/// </summary>
		public DomainRule this[string domain]
		{
			get
			{
				for(int i=0; i<this.Count; i++)
				{
					if(this[i].Domain == domain)
						return( this[i] );
				}
				return(null);
			}
			set
			{
				for(int i=0; i<this.Count; i++)
				if(this[i].Domain == domain)
					this[i] = value;
			}
		}

		/// <summary>
		/// Copies each rule, but leaves the copy's fileName null.
		/// </summary>
		public new DomainRules Clone()
		{
			DomainRules items = new DomainRules();
			
			for(int i=0; i<this.Count; i++)
				items.Add(this[i].Clone());

			return items;
		}

		public override void Clear()
		{
			base.Clear();
			Serialize();
		}

		public override void RemoveAt(int index)
		{
			base.RemoveAt(index);
			Serialize();
		}

		public void Add(DomainRule domainRule)
		{
			base.Add(domainRule);
			Serialize();
		}

		public void Serialize()
		{
			Common.BinarySerializer.Serialize(fileName, this);
		}

		/// <summary>
		/// Any read failure gives an empty list, which still keeps this file name, so the next save
		/// overwrites that file; a file that is there but can't be read is first copied to .bak.
		/// </summary>
		static public DomainRules Deserialize(string fileName)
		{
			DomainRules domainRules = null;
			
			try
			{
				domainRules = (DomainRules)Common.BinarySerializer.Deserialize(fileName);
			}
			catch(Exception)
			{
				if(File.Exists(fileName))
					File.Copy(fileName, fileName + ".bak", true);
			}

			if(domainRules == null)
				domainRules = new DomainRules();

			domainRules.fileName = fileName;

			return domainRules;
		}
	}

	[Serializable]
	public class DomainRule
	{
		/// <summary>
		/// Indexed by the integer value of DomainAction, so the two must stay in the same order;
		/// DomainRuleDlg fills its combo box from this array.
		/// </summary>
		public static string[] ActionNames = new string[] {"None", "Mark Bad", "Mark Good", "Delete From Data Base", "Do Not Load Into FEV"};

		public DomainAction Action;
		public string ActionName{
			get
			{
				return ActionNames[(int)Action];
			}
		}
		public string Domain = String.Empty;

		public DomainRule(string Domain)
		{
			this.Domain = Domain;
		}
		public DomainRule()
		{
		}

		public DomainRule Clone()
		{
			DomainRule domainRule = new DomainRule();
			domainRule.Domain = String.Copy(this.Domain);
			domainRule.Action = this.Action;
			return domainRule;
		}
	}
}
