/// <summary>
/// Builds a fixed 256-byte table from a multiply-add recurrence seeded with 1, so every call
/// returns the same bytes.
/// </summary>
internal static class PseudoRandomTable
{
	public static byte[] CreateNoiseTable()
	{
		byte[] table = new byte[256];
		int seed = 1;
		for (int i = 0; i < 256; i++)
		{
			seed *= 214013;
			seed += 2531011;
			table[i] = (byte)(seed >> 16);
		}
		return table;
	}
}
