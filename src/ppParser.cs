using System;
using System.Collections.Generic;
using System.IO;

namespace SB3Utility
{
	/// <summary>
	/// A .pp archive: int32 count, then count × { string name; int32 length; bytes data }.
	/// </summary>
	public class ppParser
	{
		public string ppPath;
		public List<ppSubfile> Subfiles = new List<ppSubfile>();

		public ppParser(string path)
		{
			ppPath = path;
			using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
			{
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					ppSubfile subfile = new ppSubfile(this, reader.ReadString());
					subfile.data = reader.ReadBytesExact(reader.ReadInt32());
					Subfiles.Add(subfile);
				}
			}
		}
	}

	public class ppSubfile
	{
		public ppParser ppParser;
		public string name;
		public byte[] data;
		/// <summary>What the subfile was read into: an xxParser, xaParser or OtherFile; null until then.</summary>
		public object Tag;

		public ppSubfile(ppParser parser, string name)
		{
			ppParser = parser;
			this.name = name;
		}

		public BinaryReader CreateReader()
		{
			return new BinaryReader(new MemoryStream(data));
		}
	}

	/// <summary>A subfile that is neither model nor animation, kept as its raw bytes.</summary>
	public class OtherFile
	{
		public byte[] data;

		public OtherFile(ppSubfile subfile)
		{
			data = subfile.data;
			subfile.Tag = this;
		}
	}
}
