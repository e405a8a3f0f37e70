/// <summary>
/// Splits an int into four bytes and joins them back through BitConverter; both use the same index
/// order, so a join undoes a split.
/// </summary>
internal sealed class BitPacking
{
	public static void SplitBytes(int value, out byte highest, out byte high, out byte low, out byte lowest)
	{
		byte[] bytes = System.BitConverter.GetBytes(value);
		highest = bytes[3];
		high = bytes[2];
		low = bytes[1];
		lowest = bytes[0];
	}

	public static int JoinBytes(byte highest, byte high, byte low, byte lowest)
	{
		return System.BitConverter.ToInt32(new byte[4] { lowest, low, high, highest }, 0);
	}
}
