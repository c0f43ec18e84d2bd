using System;
using System.Collections;
using System.IO;

namespace Common
{
	/// <summary>
	/// A list kept in a file by BinarySerializer. A file that is missing or can't be read gives an
	/// empty list that still keeps the file name, so the next save writes that file; a file that is
	/// there but can't be read is first copied to .bak.
	/// </summary>
	[Serializable]
	public class BinaryList : ArrayList
	{
		public string fileName;

		public void Serialize()
		{
			BinarySerializer.Serialize(fileName, this);
		}

		protected static BinaryList Load(string fileName, BinaryList empty)
		{
			BinaryList list = null;
			try
			{
				list = BinarySerializer.Deserialize(fileName) as BinaryList;
			}
			catch(Exception)
			{
				if(File.Exists(fileName))
					File.Copy(fileName, fileName + ".bak", true);
			}

			if(list == null || list.GetType() != empty.GetType())
				list = empty;
			list.fileName = fileName;
			return list;
		}
	}
}
