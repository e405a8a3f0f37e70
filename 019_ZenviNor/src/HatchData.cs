/// <summary>
/// Carries a packed color point and two short fields, flags and count, each behind a plain get and
/// set accessor with no checks.
/// </summary>
internal sealed class HatchData : ShapeRecord5
{
	private PackedColor5 point;
	private short flags;
	private short count;

	internal PackedColor5 GetPoint()
	{
		return point;
	}

	internal void SetPoint(PackedColor5 value)
	{
		point = value;
	}

	internal short GetFlags6()
	{
		return flags;
	}

	internal void SetFlags(short value)
	{
		flags = value;
	}

	internal short GetCount()
	{
		return count;
	}

	internal void SetCount(short value)
	{
		count = value;
	}
}
