namespace AppCommon
{
	/// <summary>
	/// Where the program's updates are published: the folder's address and its index file.
	/// </summary>
	public class ApplicationUpdateData
	{
		public string Url;
		public string File;

		public ApplicationUpdateData(string url, string file)
		{
			Url = url;
			File = file;
		}
	}
}
