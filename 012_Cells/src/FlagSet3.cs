/// <summary>
/// Holds 24 boolean flags indexed by FlagIndex, all true after construction. An index outside 0 to
/// 23 throws IndexOutOfRangeException.
/// </summary>
internal sealed class FlagSet3
{
	private bool[] flags = new bool[24];

	internal FlagSet3()
	{
		for (int i = 0; i < 24; i++)
		{
			flags[i] = true;
		}
	}

	internal bool GetFlag(FlagIndex category)
	{
            FlagSet3 set = this;
		return set.flags[(int)category];
	}

	internal void SetFlag(FlagIndex category, bool enable)
	{
            FlagSet3 set = this;
		set.flags[(int)category] = enable;
	}

	internal void SetAll(bool enable)
	{
		for (int i = 0; i < 24; i++)
		{
			flags[i] = enable;
		}
	}
}
