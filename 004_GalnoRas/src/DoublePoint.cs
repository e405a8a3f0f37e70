/// <summary>
/// Mutable pair of doubles behind getters and setters; the constructor stores its first argument,
/// lng, in y and its second, lat, in x.
/// </summary>
internal struct DoublePoint
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double x;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double y;

	public DoublePoint(double lng, double lat)
	{
		this = default(DoublePoint);
		SetY(lng);
		SetX(lat);
	}

	public double GetX()
	{
		return x;
	}

	public void SetX(double value)
	{
		x = value;
	}

	public double GetY()
	{
		return y;
	}

	public void SetY(double value)
	{
		y = value;
	}
}
