/// <summary>
/// Wraps a BigEndianReader4 and forwards short and ushort reads to it, packs groups of bytes into
/// integers, and hands itself to a new CompressedTable.
/// </summary>
internal sealed class BigEndianReader2
{
	private readonly BigEndianReader4 reader;

	internal BigEndianReader2(BigEndianReader4 a)
	{
		reader = a;
	}

	internal short ReadByteAsShort()
	{
		return reader.bski();
	}

	internal ushort ReadUInt16()
	{
		return reader.bskd();
	}

	internal short ReadSmallByte()
	{
		return reader.bski();
	}

	internal int[] ReadPackedValues(short a, int b)
	{
		int[] array = new int[b];
		byte[] array2 = reader.bskj(a * b);
		for (int i = 0; i < b; i++)
		{
			for (int j = 0; j < a; j++)
			{
				// Bytes go in most significant first: with a = 2, bytes 0x12 and 0x34 give 0x1234,
				// because the shift happens only between bytes.
				array[i] |= array2[i * a + j];
				if (a - j - 1 > 0)
				{
					array[i] = array[i] << 8;
				}
			}
		}
		return array;
	}

	internal BigEndianReader4 GetStream()
	{
		return reader;
	}

	internal CompressedTable CreateSubReader()
	{
		return new CompressedTable(this);
	}
}
