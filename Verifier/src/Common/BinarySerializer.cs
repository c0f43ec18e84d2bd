using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Common
{
	public class BinarySerializer
	{
		public static void Serialize(string path, object obj)
		{
			FileStream stream = new FileStream(path, FileMode.Create);
			try
			{
				new BinaryFormatter().Serialize(stream, obj);
			}
			finally
			{
				stream.Close();
			}
		}

		public static object Deserialize(string path)
		{
			FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
			try
			{
				return new BinaryFormatter().Deserialize(stream);
			}
			finally
			{
				stream.Close();
			}
		}
	}
}
