using System;

namespace Common
{
	/// <summary>
	/// Add, RemoveAt and the index setter each write the whole list to its file.
	/// </summary>
	[Serializable]
	public class TextSources : BinaryList
	{
		public new TextSource this[int index]
		{
			get { return (TextSource)base[index]; }
			set
			{
				base[index] = value;
				Serialize();
			}
		}

		public TextSource this[string fileName]
		{
			get
			{
				foreach(TextSource textSource in this)
					if(textSource.FileName == fileName)
						return textSource;
				return null;
			}
		}

		public void Add(TextSource textSource)
		{
			base.Add(textSource);
			Serialize();
		}

		public override void RemoveAt(int index)
		{
			base.RemoveAt(index);
			Serialize();
		}

		public static TextSources Deserialize(string fileName)
		{
			return (TextSources)Load(fileName, new TextSources());
		}
	}
}
