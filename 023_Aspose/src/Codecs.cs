/// <summary>
/// Builds readers from two inputs: the packed flag and whether the byte order is BigEndian, where
/// any value other than BigEndian takes the second branch. CreateReader returns a BaseReader2 over
/// a ByteSource. CreateStreamReader and CreateFromBytes return an ArrayReader, one over a
/// ByteSource and one over a slice of a byte array given by offset and count. These two pick the
/// same concrete class for the same flag and byte-order pair.
/// </summary>
internal static class Codecs
{
	public static BaseReader2 CreateReader(ByteSource source, ByteOrder byteOrder, bool packed)
	{
		BaseReader2 result;
		if (packed)
		{
			BaseReader2 reader;
			if (byteOrder != ByteOrder.BigEndian)
			{
				reader = new CompactWriter(source);
			}
			else
			{
				reader = new WidthAwareWriter(source);
			}
			result = reader;
		}
		else
		{
			result = byteOrder == ByteOrder.BigEndian ? new Int32Writer(source) : new BaseReader2(source);
		}
		return result;
	}

	public static ArrayReader CreateStreamReader(ByteSource source, ByteOrder byteOrder, bool packed)
	{
		ArrayReader result;
		if (packed)
		{
			ArrayReader reader;
			if (byteOrder != ByteOrder.BigEndian)
			{
				reader = new BitReader(source);
			}
			else
			{
				reader = new LongPacker(source);
			}
			result = reader;
		}
		else
		{
			result = byteOrder == ByteOrder.BigEndian ? new BigEndianReader(source) : new ArrayReader(source);
		}
		return result;
	}

	public static ArrayReader CreateFromBytes(byte[] data, int offset, int count, ByteOrder byteOrder, bool packed)
	{
		ArrayReader result;
		if (packed)
		{
			ArrayReader reader;
			if (byteOrder != ByteOrder.BigEndian)
			{
				reader = new BitReader(data, offset, count);
			}
			else
			{
				reader = new LongPacker(data, offset, count);
			}
			result = reader;
		}
		else
		{
			result = byteOrder == ByteOrder.BigEndian ? new BigEndianReader(data, offset, count) : new ArrayReader(data, offset, count);
		}
		return result;
	}
}
