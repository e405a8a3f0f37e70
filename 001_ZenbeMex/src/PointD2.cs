/// <summary>
/// Mutable pair of doubles built from coordinates (default 0, 0), from another PointD2, or from a
/// Point2's egbk and egbl.
/// </summary>
internal struct PointD2
{

	public double X;

	public double Y;

	public PointD2(double x = 0.0, double y = 0.0)
	{
		this.X = x;
		this.Y = y;
	}

	public PointD2(PointD2 source)
	{
		this.X = source.X;
		this.Y = source.Y;
	}

	public PointD2(Point2 source)
	{
		this.X = source.egbk;
		this.Y = source.egbl;
	}
}
