/// <summary>
/// Pairs a 2D point key built from x and y with an integer index; both are set only by the
/// constructor, because the setters are private.
/// </summary>
internal sealed class IndexedPoint2
{
	internal IndexedPoint2(double x, double y, int index)
	{
		this.SetPoint(new PointKey2(x, y));
		this.SetIndex(index);
	}

	internal int GetIndex()
	{
		return this.index;
	}

	private void SetIndex(int value)
	{
		this.index = value;
	}

	internal PointKey2 GetPoint()
	{
		return this.point;
	}

	private void SetPoint(PointKey2 value)
	{
		this.point = value;
	}

	private int index;

	private PointKey2 point;
}
