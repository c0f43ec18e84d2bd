using System;
using System.Data.OleDb;

namespace Common
{
	/// <summary>
	/// Adds rows to the log table; each row has its own short connection, so any thread may add.
	/// </summary>
	public class Log
	{
		string connectionString;
		string table;

		public Log(string connectionString, string table)
		{
			this.connectionString = connectionString;
			this.table = table;
		}

		public void Add(string type, string message, string details)
		{
			lock(this)
			{
				OleDbConnection cn = new OleDbConnection(connectionString);
				cn.Open();
				try
				{
					OleDbCommand cmd = new OleDbCommand("INSERT INTO [" + table + "] ([Date], [Type], [Message], [Details]) VALUES (?, ?, ?, ?)", cn);
					cmd.Parameters.Add("@Date", DateTime.Now);
					cmd.Parameters.Add("@Type", type);
					cmd.Parameters.Add("@Message", message);
					cmd.Parameters.Add("@Details", details);
					cmd.ExecuteNonQuery();
					cmd.Dispose();
				}
				finally
				{
					cn.Close();
				}
			}
		}
	}
}
