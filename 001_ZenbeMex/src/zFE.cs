/// <summary>
/// Holds bytes through TFE. The int[] constructor keeps only each value's low 8 bits, so 300
/// becomes 44, and v widens t's bytes back without sign to 0–255.
/// </summary>
internal sealed class zFE : TFE
{
	public zFE(CFE owner, bool first, bool second, byte[] data)
		: base(owner, first, second, data)
	{
	}

	public zFE(CFE owner, bool first, int[] values)
		: base(owner, first, false, zFE.ToBytes(values))
	{
	}

	private static byte[] ToBytes(int[] values)
	{
		byte[] bytes = new byte[values.Length];
		for (int index = 0; index != values.Length; index++)
		{
			bytes[index] = (byte)values[index];
		}
		return bytes;
	}

	public int[] v()
	{
		int[] values = new int[this.t.Length];
		for (int index = 0; index != values.Length; index++)
		{
			values[index] = this.t[index] & 255;
		}
		return values;
	}
}
