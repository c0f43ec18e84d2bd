using System;
using System.Data.OleDb;

namespace Common
{
	/// <summary>
	/// The databases that hold address lists, by connection string.
	/// </summary>
	[Serializable]
	public class Databases : BinaryList
	{
		public static Databases Deserialize(string fileName)
		{
			return (Databases)Load(fileName, new Databases());
		}
	}

	/// <summary>
	/// The database sources of addresses, by connection string.
	/// </summary>
	[Serializable]
	public class DBSources : BinaryList
	{
		public static DBSources Deserialize(string fileName)
		{
			return (DBSources)Load(fileName, new DBSources());
		}

		/// <summary>
		/// Opens each source once, so that one that can't be reached is reported at start.
		/// </summary>
		public void Open()
		{
			foreach(string cnstring in this)
			{
				OleDbConnection cn = new OleDbConnection(cnstring);
				try
				{
					cn.Open();
				}
				catch(Exception e)
				{
					ExMgr.Alert(e);
				}
				cn.Close();
			}
		}
	}

	public class DBConnectionsManager
	{
	}
}
