/// <summary>
/// Mutable point with X and Y and an optional Z that stays null unless the three-argument
/// constructor or SetZ supplies it.
/// </summary>
internal struct Position2
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double x;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double y;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Nullable<double> z;

	/// <summary>
	/// Chaining to this() zero-initialises every field, which lets the struct constructor call the
	/// setters before assigning fields directly.
	/// </summary>
	public Position2(double x, double y)
		: this()
	{
		SetX(x);
		SetY(y);
		SetZ(null);
	}

	public Position2(double x, double y, double z)
		: this()
	{
		SetX(x);
		SetY(y);
		SetZ(z);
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

	public System.Nullable<double> GetZ()
	{
		return z;
	}

	public void SetZ(System.Nullable<double> value)
	{
		z = value;
	}

	public override string ToString()
	{
		// Z is left out even when set, e.g. (1, 2, 3) prints as (1, 2); numbers are formatted with
		// the current culture.
		return string.Format("({0}, {1})", GetX(), GetY());
	}
}
