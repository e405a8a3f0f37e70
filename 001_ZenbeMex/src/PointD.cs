using System.Diagnostics;

/// <summary>
/// Точка с координатами двойной точности.
/// </summary>
internal struct PointD
{
	/// <summary>
	/// Mutable struct with public fields; copies are independent of each other.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public double X;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public double Y;

	public PointD(double x, double y)
	{
		X = x;
		Y = y;
	}
}
