// Stand-in for the Jet engine's OLE DB provider, which Mono does not have. It keeps the members
// that the program calls and hands the SQL on to SQLite through Mono.Data.Sqlite; under it the
// .mdb files are SQLite files.
using System;
using System.Collections;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection : IDisposable
	{
		internal SqliteConnection connection;
		internal string path;

		public OleDbConnection(string connectionString)
		{
			// Jet reads the file after "Data Source=" and takes Windows paths.
			int i = connectionString.IndexOf("Data Source=");
			path = connectionString.Substring(i + "Data Source=".Length).Split(';')[0].Trim().Replace('\\', '/');
		}

		/// <summary>
		/// As Jet does, fails on a missing file instead of creating it.
		/// </summary>
		public void Open()
		{
			if (!File.Exists(path))
				throw new FileNotFoundException("Could not find file '" + path + "'.", path);
			connection = new SqliteConnection("Data Source=" + path);
			connection.Open();
		}

		public void Close()
		{
			if (connection != null)
				connection.Close();
			connection = null;
		}

		public void Dispose()
		{
			Close();
		}
	}

	public class OleDbParameterCollection
	{
		internal ArrayList values = new ArrayList();

		/// <summary>
		/// OLE DB parameters are positional ("?"); the name is not used.
		/// </summary>
		public void Add(string name, object value)
		{
			values.Add(value);
		}
	}

	public class OleDbCommand : IDisposable
	{
		string commandText;
		OleDbConnection connection;
		public OleDbParameterCollection Parameters = new OleDbParameterCollection();

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			this.commandText = commandText;
			this.connection = connection;
		}

		SqliteCommand Create()
		{
			if (connection == null || connection.connection == null)
				throw new InvalidOperationException("The connection is not open.");
			SqliteCommand cmd = new SqliteCommand(commandText, connection.connection);
			foreach (object value in Parameters.values)
				cmd.Parameters.Add(new SqliteParameter((string)null, value));
			return cmd;
		}

		public int ExecuteNonQuery()
		{
			using (SqliteCommand cmd = Create())
				return cmd.ExecuteNonQuery();
		}

		public object ExecuteScalar()
		{
			using (SqliteCommand cmd = Create())
				return cmd.ExecuteScalar();
		}

		public void Dispose()
		{
		}
	}
}
