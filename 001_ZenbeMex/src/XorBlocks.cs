/// <summary>
/// XORs length bytes of two buffers. The three-array overloads write first XOR second into output,
/// and the two-array overloads XOR source into target in place. The offset forms start each array
/// at its own index; e.g. 0x0F ^ 0xF0 gives 0xFF. Every buffer needs length bytes from its offset.
/// </summary>
internal static class XorBlocks
{
	public static void XorInto(int length, byte[] first, byte[] second, byte[] output)
	{
		for (int i = 0; i < length; i++)
		{
			output[i] = (byte)(first[i] ^ second[i]);
		}
	}

	public static void XorInto(int length, byte[] first, int firstOffset, byte[] second, int secondOffset, byte[] output, int outputOffset)
	{
		for (int i = 0; i < length; i++)
		{
			output[outputOffset + i] = (byte)(first[firstOffset + i] ^ second[secondOffset + i]);
		}
	}

	public static void XorInto(int length, byte[] source, byte[] target)
	{
		for (int i = 0; i < length; i++)
		{
			target[i] ^= source[i];
		}
	}

	public static void XorInto(int length, byte[] source, int sourceOffset, byte[] target, int targetOffset)
	{
		for (int i = 0; i < length; i++)
		{
			target[targetOffset + i] ^= source[sourceOffset + i];
		}
	}
}
