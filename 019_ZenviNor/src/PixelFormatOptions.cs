/// <summary>
/// Holds a flag limited to 0 or 1 and a level limited to 0–255; the setters silently ignore
/// out-of-range values, so an invalid constructor argument leaves that field at 0.
/// </summary>
internal sealed class PixelFormatOptions
{
	private int flag;

	private int level;

	internal PixelFormatOptions(int flag, int level)
	{
		SetFlag(flag);
		SetLevel(level);
	}

	internal int GetLevel()
	{
		return level;
	}

	internal void SetLevel(int value)
	{
		if (value < 0 || value > 255)
		{
			return;
		}
		level = value;
	}

	internal int GetFlag()
	{
		return flag;
	}

	internal void SetFlag(int value)
	{
		if (value < 0 || value > 1)
		{
			return;
		}
		flag = value;
	}
}
