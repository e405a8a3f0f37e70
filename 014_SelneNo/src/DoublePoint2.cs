/// <summary>
/// Immutable pair of doubles fixed at construction; ToString formats X then Y between two other
/// table strings.
/// </summary>
internal struct DoublePoint2
{
	private readonly double y;

	private readonly double x;

	public DoublePoint2(double x, double y)
	{
		this.x = x;
		this.y = y;
	}

	public double GetY()
	{
		return y;
	}

	public double GetX()
	{
		return x;
	}

	public override string ToString()
	{
		return StringTable.GetString(1522869773) + string.Format(StringTable.GetString(1522791008), GetX(), GetY()) + StringTable.GetString(1522944722);
	}
}
