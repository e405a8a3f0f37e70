/// <summary>
/// Stores a ushort start and end exactly as given, in the order passed, and never compares or
/// reorders them.
/// </summary>
internal sealed class UShortRange : CharRange
{
	private ushort rangeStart;

	private ushort rangeEnd;

	public UShortRange(ushort start, ushort end)
	{
		SetRangeStart(start);
		SetRangeEnd(end);
	}

	public ushort GetRangeStart()
	{
		return rangeStart;
	}

	public void SetRangeStart(ushort value)
	{
		rangeStart = value;
	}

	public ushort GetRangeEnd()
	{
		return rangeEnd;
	}

	public void SetRangeEnd(ushort value)
	{
		rangeEnd = value;
	}
}
