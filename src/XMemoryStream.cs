/*
 * Wraps one MemoryStream with a UTF-8 BinaryWriter and BinaryReader that share its position, so
 * Position must be set back after writing and before reading. Lists are written as an Int32 count
 * followed by their items, and IXMemoryStream objects write and read themselves through this
 * stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

public class XMemoryStream
{
	MemoryStream stream;
	BinaryWriter writer;
	BinaryReader reader;

	public XMemoryStream()
	{
		stream = new MemoryStream();
		writer = new BinaryWriter(stream, Encoding.UTF8);
		reader = new BinaryReader(stream, Encoding.UTF8);
	}

	public long Position
	{
		get { return stream.Position; }
		set { stream.Position = value; }
	}

	public void Seek(long position)
	{
		stream.Position = position;
	}

	public byte[] ToArray()
	{
		return stream.ToArray();
	}

	#region Write
	public void Write(int value)
	{
		writer.Write(value);
	}

	public void Write(bool value)
	{
		writer.Write(value);
	}

	public void Write(string value)
	{
		// Strings carry a 7-bit encoded UTF-8 byte length first, which ReadString expects.
		writer.Write(value);
	}

	public void Write(byte[] bytes)
	{
		// Bytes go without a length, so a reader must know the count; Load uses this to fill the
		// stream with a file's contents.
		writer.Write(bytes);
	}

	public void Write(IXMemoryStream item)
	{
		item.WriteTo(this);
	}

	public void Write(List<int> list)
	{
		writer.Write(list.Count);
		foreach (int item in list)
		{
			writer.Write(item);
		}
	}

	public void Write<T>(List<T> list) where T : IXMemoryStream
	{
		writer.Write(list.Count);
		foreach (T item in list)
		{
			item.WriteTo(this);
		}
	}
	#endregion

	#region Read
	public int ReadInt()
	{
		return reader.ReadInt32();
	}

	public bool ReadBool()
	{
		return reader.ReadBoolean();
	}

	public string ReadString()
	{
		return reader.ReadString();
	}

	public List<int> ReadIntList()
	{
		List<int> list = new List<int>();
		for (int count = reader.ReadInt32(); count > 0; --count)
		{
			list.Add(reader.ReadInt32());
		}
		return list;
	}

	/// <summary>
	/// Each T's ReadFrom must consume exactly what its WriteTo wrote, or every later read is
	/// misaligned.
	/// </summary>
	public List<T> ReadIXMemoryStreamSimpleObjectDerivedList<T>() where T : IXMemoryStream, new()
	{
		List<T> list = new List<T>();
		for (int count = reader.ReadInt32(); count > 0; --count)
		{
			T item = new T();
			item.ReadFrom(this);
			list.Add(item);
		}
		return list;
	}
	#endregion
}
