/// <summary>
/// Static helpers for packing two bytes into an int and nudging a level kept within 0 to 100.
/// </summary>
internal abstract class LevelHelper : NamedItemBase
{
	protected LevelHelper()
	{
	}

	internal static int PackBytes(byte high, byte low)
	{
		return ((high & 0xFF) << 8) | (low & 0xFF);
	}

	internal static int AdjustLevel(int code, int level)
	{
		// Code 0 lowers the level by 10, codes 10 and 32 to 255 raise it by 10, and other codes
		// leave it unchanged. For example, 95 with code 65 clamps to 100.
		if (code == 0)
		{
			level -= 10;
		}
		else if ((code >= 32 && code <= 255) || code == 10)
		{
			level += 10;
		}
		if (level < 0)
		{
			level = 0;
		}
		else if (level > 100)
		{
			level = 100;
		}
		return level;
	}
}
