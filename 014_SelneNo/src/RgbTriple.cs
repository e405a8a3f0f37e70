/// <summary>
/// Stores one color as three bytes. SetFromRgb splits 0x102030 into Red 0x10, Green 0x20 and Blue
/// 0x30, ignoring higher bits, and ToArgb rebuilds the value with alpha 0xFF.
/// </summary>
internal struct RgbTriple
{
	public byte Green;
	public byte Blue;
	public byte Red;

	public void Reset()
	{
		Blue = 0;
		Green = 0;
		Red = 0;
	}

	public void SetFromRgb(int value)
	{
		Blue = (byte)value;
		Green = (byte)(value >> 8);
		Red = (byte)(value >> 16);
	}

	public int ToArgb()
	{
		unchecked
		{
			return (int)(0xff000000 | Red << 16 | Green << 8 | Blue);
		}
	}
}
