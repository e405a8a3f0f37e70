/// <summary>
/// Maps values by mode. Mode 0 sends every value to 0; any other mode sends 0 to 0, 1 and 2 to 1,
/// and everything else, negatives included, to 2.
/// </summary>
internal sealed class ModeSelector
{
	private int mode;

	public ModeSelector(int mode)
	{
		this.mode = mode;
	}

	public int Map(int value)
	{
		if (mode == 0)
		{
			return MapDefault(value);
		}
		return MapExtended(value);
	}

	private int MapDefault(int value)
	{
		return 0;
	}

	private int MapExtended(int value)
	{
		if (value == 0)
		{
			return 0;
		}
		if (value == 1 || value == 2)
		{
			return 1;
		}
		return 2;
	}
}
