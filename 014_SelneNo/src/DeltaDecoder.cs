/// <summary>
/// Expands a count-prefixed run of variable-length deltas into running 16-bit totals, written high
/// byte first. For example, count 2 with bytes 10, 239, 3 gives 10, then 10 - 3 = 7, stored as 00
/// 0A 00 07.
/// </summary>
internal sealed class DeltaDecoder
{
	public static byte[] Decode(byte[] data)
	{
		BigEndianReader reader = new BigEndianReader(data);
		byte[] array = new byte[reader.ReadUInt16() * 2];
		short num = 0;
		for (int i = 0; i < array.Length; i += 2)
		{
			short num2;
			byte b = reader.ReadByte();
			if (b < 238)
			{
				num2 = b;
			}
			else if (b >= 248 && b <= 255)
			{
				num2 = reader.ReadByte();
				num2 = (short)(num2 + (b - 248 + 1) * 238);
			}
			else if (b >= 239 && b <= 247)
			{
				num2 = reader.ReadByte();
				num2 = (short)(-(num2 + (b - 239) * 238));
			}
			else
			{
				num2 = reader.ReadInt16();
			}
			// The short cast wraps the running sum on overflow.
			num2 = (short)(num2 + num);
			num = num2;
			array[i] = (byte)(num2 >> 8);
			array[i + 1] = (byte)num2;
		}
		return array;
	}
}
