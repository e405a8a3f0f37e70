/// <summary>
/// Wraps an EndianBinaryReader with small read helpers and passes itself to HuffmanTable3 as that
/// table's input.
/// </summary>
internal sealed class ChunkReader7 {
	private readonly EndianBinaryReader reader;

	internal ChunkReader7(EndianBinaryReader reader)
	{
		this.reader = reader;
	}

	internal short ReadShortFromByte()
	{
		return (short)this.reader.ReadByte();
	}

	internal ushort ReadUShortValue()
	{
		return (ushort)this.reader.ReadUInt16();
	}

	internal short ReadPackedByte()
	{
		return (short)this.reader.ReadByte();
	}

	/// <summary>
	/// Reads n1 values of k bytes each from one block of k*n1 bytes, most significant byte first,
	/// e.g. k=3 with bytes 1,2,3 gives 66051.
	/// </summary>
	internal int[] ReadBigEndianInts(short k, int n1)
	{
		int[] array = new int[n1];
		byte[] array2 = this.reader.ReadBytes((int)k * n1);
		for (int i = 0; i < n1; i++)
		{
			for (int j = 0; j < (int)k; j++)
			{
				array[i] |= (int)array2[i * (int)k + j];
				if ((int)k - j - 1 > 0)
				{
					array[i] <<= 8;
				}
			}
		}
		return array;
	}

	internal EndianBinaryReader GetSource()
	{
		return this.reader;
	}

	internal HuffmanTable3 CreateDecoder()
	{
		return new HuffmanTable3(this);
	}
}
