/// <summary>
/// Stores an int array as one byte per value and reads it back. ToBytes keeps only the low 8 bits,
/// so 300 becomes 44 and -1 becomes 255. ToIntArray masks each byte with 0xFF, so only values 0 to
/// 255 come back unchanged.
/// </summary>
internal sealed class IntArrayBitSet : BinaryBlobBase
{
	public IntArrayBitSet(BitConfig config, bool isExplicit, bool isLenient, byte[] data)
		: base(config, isExplicit, isLenient, data)
	{
	}

	public IntArrayBitSet(BitConfig config, bool isExplicit, int[] values)
		: base(config, isExplicit, false, ToBytes(values))
	{
	}

	private static byte[] ToBytes(int[] values)
	{
		byte[] array = new byte[values.Length];
		for (int i = 0; i != values.Length; i++)
		{
			array[i] = (byte)values[i];
		}
		return array;
	}

	public int[] ToIntArray()
	{
		int[] array = new int[afkk.Length];
		for (int i = 0; i != array.Length; i++)
		{
			array[i] = afkk[i] & 0xFF;
		}
		return array;
	}
}
