// Stand-in for JRO's JetEngine (Jet Replication Objects), used to compact a database. Under the
// Jet stand-in the databases are SQLite files, so compaction writes a vacuumed copy.
using System.Data.OleDb;
using Mono.Data.Sqlite;

namespace JRO
{
	public interface JetEngine
	{
		void CompactDatabase(string SourceConnection, string DestConnection);
	}

	public class JetEngineClass : JetEngine
	{
		public void CompactDatabase(string SourceConnection, string DestConnection)
		{
			string dest = new OleDbConnection(DestConnection).path;
			OleDbConnection cn = new OleDbConnection(SourceConnection);
			cn.Open();
			try
			{
				SqliteCommand cmd = new SqliteCommand("VACUUM INTO ?", cn.connection);
				cmd.Parameters.Add(new SqliteParameter((string)null, dest));
				cmd.ExecuteNonQuery();
			}
			finally
			{
				cn.Close();
			}
		}
	}
}
