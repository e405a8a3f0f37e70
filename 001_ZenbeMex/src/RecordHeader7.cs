/// <summary>
/// Record header with a four-character signature, a version and two counts.
/// </summary>
internal sealed class RecordHeader7
{
	public string NSignature;
	public int SignV;
	public uint NStrings;
	public uint NHashElements;

	/// <summary>
	/// Fields are read in a fixed order: 4 signature characters, a signed 32-bit version, and two
	/// unsigned 32-bit counts. Write emits them in the same order.
	/// </summary>
	public static RecordHeader7 Read(BinaryInput conv)
	{
		return new RecordHeader7
		{
			NSignature = new string(conv.ReadChars(4)),
			SignV = conv.ReadInt32(),
			NStrings = conv.ReadUInt32(),
			NHashElements = conv.ReadUInt32()
		};
	}

	public void Write(ByteWriter writer)
	{
		// Each signature character is written as a single byte, so only its low 8 bits are kept.
		for (int i = 0; i < NSignature.Length; i++)
			writer.Write((byte) NSignature[i]);
		writer.Write(SignV);
		writer.Write(NStrings);
		writer.Write(NHashElements);
	}

	public static int ComputeChecksum(byte[] buffer)
	{
		return ComputeChecksum(buffer, 0, buffer.Length);
	}

	public static int ComputeChecksum(byte[] buffer, int offset, int count)
	{
		int sum = 0;
		int index = offset;
		int end = offset + count;
		/**
         * CheckSum by ints
         **/
		int fullUInts = count/4;
		// Each full group of 4 bytes is read as a big-endian word and added to the sum. For
		// example, bytes 00 00 01 02 add 258. Sums wrap on overflow in the default unchecked
		// context.
		for (int i = 0; i < fullUInts; i++)
		{
			byte b1 = buffer[index++];
			byte b2 = buffer[index++];
			byte b3 = buffer[index++];
			byte b4 = buffer[index++];
			int uint32 = b4 | (b3 << 8) | (b2 << 16) | (b1 << 24);
			sum += uint32;
		}

		/**
         * if need - work with tail.
         **/
		byte tail4 = index < end ? buffer[index++] : (byte) 0;
		byte tail3 = index < end ? buffer[index++] : (byte) 0;
		byte tail2 = index < end ? buffer[index] : (byte) 0;
		// Up to 3 leftover bytes fill the top of one more word, padded with zeros. For example, a
		// tail of 01 02 adds 0x01020000. When count is a multiple of 4, this adds 0.
		int tail = (tail2 << 8) | (tail3 << 16) | (tail4 << 24);
		sum += tail;
		return sum;
	}
}
