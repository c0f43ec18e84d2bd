/*
 * Builds the program's file paths once, in a static constructor, from the startup folder's Data
 * subfolder and Help.chm, except Database, which goes in the folder Folders sets up.
 */
using System.Windows.Forms;

namespace Verifier
{
	public class FileNames
	{
		public static string Database;
         
		public static string Log;
		public static string SendingResultsXml;
        
		public static string Databases;
		public static string DataSources;
		public static string Settings;
		public static string DomainRules;
		public static string TextSources;

		public static string Help;

		static FileNames()
		{
			Log = Application.StartupPath + @"\Data\Log.mdb";
			SendingResultsXml = Application.StartupPath + @"\Data\SendingResults.Xml";


			Databases   = Application.StartupPath + @"\Data\Databases.bin";
			DataSources = Application.StartupPath + @"\Data\DBSources.bin";
			Settings    = Application.StartupPath + @"\Data\Settings.ini";

			DomainRules = Application.StartupPath + @"\Data\DomainRules.bin";
			TextSources = Application.StartupPath + @"\Data\TextSources.bin";

			Help        = Application.StartupPath + @"\Help.chm";
            
			// Reading Folders.Database runs Folders' static constructor, which creates that folder
			// if it is missing.
			Database    = Verifier.Folders.Database + @"\lndata.mdb";
		}
	}
}
