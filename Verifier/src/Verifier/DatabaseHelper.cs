/*
 * Prepares the Jet database files at startup. It copies a template when the working database is
 * missing, compacts the log and main databases once per calendar day, and runs upgrade commands on
 * the open main connection when the stored version is below 2. Errors go to ExMgr.Alert and are
 * not rethrown.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Verifier
{
	public class DatabaseHelper
	{
		static OleDbConnection cn;
		private static string[] upgradeDbCommands = new string[] 
			{
			};

		/// <summary>
		/// Creates the working database from the template shipped in Data\lndata.mdb on first run.
		/// An existing file is never overwritten.
		/// </summary>
		public static void CheckDatabase()
		{
			try
			{
				if (!System.IO.File.Exists(FileNames.Database))
				{
					System.IO.File.Copy(Application.StartupPath + "\\Data\\lndata.mdb", FileNames.Database);
				}
			} 
			catch(Exception e)
            {
				Common.ExMgr.Alert(e);
			}
		}

		public static void UpgradeDatabase()
		{
			cn = AppState.cn;
			// get current db version
			int version = GetDBVersion();
			if (version < 2)
			{
				foreach(string cmdstr in DatabaseHelper.upgradeDbCommands)
				{
					// Each command has its own try, so one failing command does not stop the rest.
					try
					{
						OleDbCommand cmd = new OleDbCommand(cmdstr, DatabaseHelper.cn);
						cmd.ExecuteNonQuery();
						cmd.Dispose();
					} 
					catch(Exception e)
					{
						Common.ExMgr.Alert(e);
					}
				}
			}
		}
		
		private static int GetDBVersion()
		{
			// Stays 1 if the query throws, so the upgrade commands run. Convert.ToInt32 turns a
			// null scalar, as from an empty table, into 0.
			int version = 1;
			try
			{
				OleDbCommand cmd = new OleDbCommand("SELECT Version FROM Settings", DatabaseHelper.cn);
				version = Convert.ToInt32(cmd.ExecuteScalar());
			}
			catch(Exception e)
			{
				Common.ExMgr.Alert(e);
			}
			return version;
		}

		public static void DatabaseMaintenance()
		{
			// Compares dates only. If LastCompact is yesterday or earlier, both files are
			// compacted at any time of day.
			if (AppState.Settings.LastCompact.Date < DateTime.Now.Date)
			{
				CompactDatabase(FileNames.Log);
				CompactDatabase(FileNames.Database);
			}
		}

		public static void CompactDatabase(string path)
		{
			if (!System.IO.File.Exists(path)) return;
			string provider = "Provider=Microsoft.Jet.OLEDB.4.0";

			// create ldb path
			string name = System.IO.Path.GetFileNameWithoutExtension(path);
			string datadir = System.IO.Path.GetDirectoryName(path);

			// delete ldb if exists
			string ldbpath = datadir + "\\" + name + ".ldb";
			// A leftover .ldb lock file is removed first; if the delete fails, it is alerted and
			// compaction is still attempted.
			if (System.IO.File.Exists(ldbpath))
			{
				try 
				{
					System.IO.File.Delete(ldbpath);
				} 
				catch(Exception e)
				{
					Common.ExMgr.Alert(e);
				}
			}

			// create paths
			string path1 = datadir + "\\" + name + ".mdb";
			string path2 = datadir + "\\" + name + "_compacted.mdb";
			// For ...\Data\Log.mdb this gives Log.mdb, Log_compacted.mdb and Log_old.mdb in the
			// same folder.
			string path3 = datadir + "\\" + name + "_old.mdb";

			// connections strings 
			string cnstring1 = provider + "; Data Source=" + path1;
			string cnstring2 = provider + "; Data Source=" + path2;

			// compact
			try
			{
				JRO.JetEngine engine;
				engine = new JRO.JetEngineClass ();
				if (System.IO.File.Exists(path2)) 
				{
					System.IO.File.Delete(path2);
				}
				engine.CompactDatabase (cnstring1, cnstring2);

				if (System.IO.File.Exists(path3)) 
				{
					System.IO.File.Delete(path3);
				}
				// The original becomes the _old backup before the compacted file takes its name,
				// so a failed move still leaves the original on disk.
				System.IO.File.Move(path1, path3);
				System.IO.File.Move(path2, path1);

				// Set after each successful compaction, so one success marks the day done for both
				// files.
				AppState.Settings.LastCompact = DateTime.Now.Date;
			} 
			catch(Exception e)
			{
				Common.ExMgr.Alert(e);
			}
		}
	}
}
