/*
 * An ArrayList that holds strings and returns them typed; Clone copies each string, AddRange skips
 * an empty list, and ToArray throws if a non-string item was added.
 */
namespace Verifier{

using System;
using System.Collections;
		
	[Serializable]
	public class StringArrayList : ArrayList
	{
		public String this[int i]
		{
			get
			{
				return (String)base[i];
			}
			set
			{
				base[i] = value;
			}
		}

		public void AddRange(StringArrayList list)
		{
			if(list.Count > 0)
				base.AddRange(list.ToArray());
		}

		public StringArrayList Clone()
		{
			StringArrayList r = new StringArrayList();
			foreach(String s in this)
				r.Add(String.Copy(s));
			return r;
		}

		public String[] ToArray()
		{
			return (String[])base.ToArray(typeof(String));
		}

	}
}
