using System;
using System.Collections;

namespace Common
{
	public class MemField
	{
		public string Name;
		public object Value;

		public MemField(string name, object value)
		{
			Name = name;
			Value = value;
		}
	}

	/// <summary>
	/// The fields of one record; IDFieldName names the field that identifies it.
	/// </summary>
	public class MemFields : ArrayList
	{
		public string IDFieldName;

		public void Add(string name, object value)
		{
			base.Add(new MemField(name, value));
		}

		/// <summary>
		/// Null when the record has no such field.
		/// </summary>
		public MemField this[string name]
		{
			get
			{
				foreach(MemField field in this)
					if(field.Name == name)
						return field;
				return null;
			}
		}
	}
}
