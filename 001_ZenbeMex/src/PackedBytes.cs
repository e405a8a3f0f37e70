/// <summary>
/// Stores values one byte each. The int-array constructor keeps only each value's low eight bits,
/// and ToIntArray reads the bytes back as unsigned 0 to 255 integers, so 300 comes back as 44.
/// </summary>
internal sealed class PackedBytes : BinaryRecord5
{
	public PackedBytes(RecordKind2 d, bool e, bool x, byte[] y)
		: base(d, e, x, y)
	{
	}

	public PackedBytes(RecordKind2 d, bool e, int[] x)
		: base(d, e, false, PackedBytes.ToByteArray(x))
	{
	}

	private static byte[] ToByteArray(int[] d)
	{
		byte[] array = new byte[d.Length];
		for (int i = 0; i != d.Length; i++)
		{
			array[i] = (byte)d[i];
		}
		return array;
	}

	public int[] ToIntArray()
	{
		int[] array = new int[ecmc.Length];
		for (int i = 0; i != array.Length; i++)
		{
			array[i] = ecmc[i] & 0xFF;
		}
		return array;
	}
}
