using System.IO;
using System.Windows.Forms;
 
namespace Verifier
{
	public class Folders
	{
		public static string CommonProgramFiles;
		public static string Database;

		public static string Data;
		public static string Temp;

		/// <summary>
		/// Creates Temp and the database folder; Data is expected to ship with the program.
		/// </summary>
		static Folders()
		{
			Data = Application.StartupPath + "\\Data";
			Temp = Application.StartupPath + "\\Temp";
			CommonProgramFiles = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles);
			// The database folder sits under Common Program Files, not beside the application.
			Database = CommonProgramFiles + "\\EmailMarketingSoftware";

			if (!Directory.Exists(Temp)) 
				Directory.CreateDirectory(Temp);
			if (!Directory.Exists(Database)) 
				Directory.CreateDirectory(Database);
		}
	}
}
