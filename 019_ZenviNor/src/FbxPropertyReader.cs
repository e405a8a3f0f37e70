/*
 * Reads one typed FBX property value found at a fixed stream offset. Each Read method seeks to
 * Offset, reads a one-character type code, checks it against the codes it accepts, and then reads
 * the value or throws FbxImageException. Because every call seeks first, calls can be repeated or
 * made in any order, and the reader is left just past the value. ReadArray reads an array header
 * and returns a cursor that yields elements through a generator. The nested classes each wrap a
 * source reader and return its next sequential value, ignoring the index argument.
 */
using ZenviNor.FileFormats.Fbx;

internal struct FbxPropertyReader
{
	/// <summary>
	/// Holds the absolute position of the property's type code.
	/// </summary>
	public readonly long Offset;

	public FbxPropertyReader(long offset)
	{
		Offset = offset;
	}

	public ByteCharacter ReadId(BinaryStreamReader7 reader)
	{
		reader.SeekTo(Offset);
		if (reader.ReadChar() == 'C')
		{
			return new ByteCharacter(reader.ReadRequiredByte());
		}
		throw new FbxImageException(ResourceStrings2.GetString(-923362149));
	}

	public double ReadDouble(BinaryStreamReader7 reader)
	{
		reader.SeekTo(Offset);
		char c = reader.ReadChar();
		// Accepts both 'D' (double) and 'F' (float), widening a float to double; any other code
		// throws.
		if (c != 'D')
		{
			if (c == 'F')
			{
				return reader.ReadFloat();
			}
		}
		else
		{
			return reader.ReadDouble();
		}
		throw new FbxImageException(ResourceStrings2.GetString(-923362191));
	}

	public float ReadFloat(BinaryStreamReader7 reader)
	{
		reader.SeekTo(Offset);
		char c = reader.ReadChar();
		if (c != 'D')
		{
			if (c == 'F')
			{
				return reader.ReadFloat();
			}
		}
		else
		{
			// Narrows a stored double to float, so precision beyond float is lost.
			return (float)reader.ReadDouble();
		}
		throw new FbxImageException(ResourceStrings2.GetString(-923362219));
	}

	public int ReadInt(BinaryStreamReader7 reader)
	{
		reader.SeekTo(Offset);
		if (reader.ReadChar() == 'I')
		{
			return reader.ReadInt();
		}
		throw new FbxImageException(ResourceStrings2.GetString(-923362262));
	}

	public long ReadLong(BinaryStreamReader7 reader)
	{
		reader.SeekTo(Offset);
		if (reader.ReadChar() == 'L')
		{
			return reader.ReadLong();
		}
		throw new FbxImageException(ResourceStrings2.GetString(-923362303));
	}

	public short ReadShort(BinaryStreamReader7 reader)
	{
		reader.SeekTo(Offset);
		if (reader.ReadChar() == 'Y')
		{
			return reader.ReadShort();
		}
		throw new FbxImageException(ResourceStrings2.GetString(-923361817));
	}

	public byte[] ReadBytes(BinaryStreamReader7 reader)
	{
		reader.SeekTo(Offset);
		if (reader.ReadChar() == 'R')
		{
			// Raw data carries an int length prefix giving the number of bytes that follow.
			int count = reader.ReadInt();
			return reader.ReadBytes(count);
		}
		throw new FbxImageException(ResourceStrings2.GetString(-923361796));
	}

	public string ReadString(BinaryStreamReader7 reader)
	{
		reader.SeekTo(Offset);
		if (reader.ReadChar() == 'S')
		{
			int count = reader.ReadInt();
			// The int prefix gives the string's stored length, and ReadNullTerminatedString reads
			// within that length.
			return reader.ReadNullTerminatedString(count);
		}
		throw new FbxImageException(ResourceStrings2.GetString(-923361839));
	}

	/// <summary>
	/// Does not seek. It expects the reader to be positioned just after the type code and reads
	/// three ints: element count, encoding and compressed length.
	/// </summary>
	private IDataCursor<T> ReadArray<T>(BinaryStreamReader7 reader, Generator<T> generator)
	{
		int count = reader.ReadInt();
		int encoding = reader.ReadInt();
		int compressedLength = reader.ReadInt();
		switch (encoding)
		{
		// Encoding 0 means the elements are stored uncompressed and are produced one by one
		// through the generator, while encoding 1 hands the compressed length to
		// CompressedPropertyValue. Any other encoding throws.
		case 0:
			return new SequenceEnumerator<T>(count, generator);
		case 1:
			return new CompressedPropertyValue<T>(reader, count, compressedLength, generator);
		default:
			throw new FbxImageException(ResourceStrings2.GetString(-923361867));
		}
	}

	private sealed class DoubleReader
	{
		public BinaryStreamReader7 Source;

		internal double ReadDirect(int index)
		{
			return Source.ReadDouble();
		}

		/// <summary>
		/// Reads a stored float and widens it to double, for float-typed data requested as doubles.
		/// </summary>
		internal double ReadConverted(int index)
		{
			return Source.ReadFloat();
		}
	}

	private sealed class IdReader
	{
		public BinaryStreamReader7 Source;

		internal ByteCharacter Read(int index)
		{
			return new ByteCharacter(Source.ReadRequiredByte());
		}
	}

	private sealed class FloatReader
	{
		public BinaryStreamReader7 Source;

		internal float ReadDirect(int index)
		{
			return Source.ReadFloat();
		}

		/// <summary>
		/// Reads a stored double and narrows it to float.
		/// </summary>
		internal float ReadConverted(int index)
		{
			return (float)Source.ReadDouble();
		}
	}

	private sealed class LongReader
	{
		public BinaryStreamReader7 Source;

		internal long Read(int index)
		{
			return Source.ReadLong();
		}
	}

	private sealed class IntReader
	{
		public BinaryStreamReader7 Source;

		internal int Read(int index)
		{
			return Source.ReadInt();
		}
	}

	private sealed class BoolReader
	{
		public BinaryStreamReader7 Source;

		internal bool Read(int index)
		{
			return Source.ReadBool();
		}
	}
}
