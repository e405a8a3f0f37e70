/// <summary>
/// Computes the distance from a point to the nearer of two points.
/// </summary>
internal sealed class DistanceCalculator : IVisitor4
{
	private readonly Vector3D2 point;

	internal DistanceCalculator(Vector3D2 point)
	{
		this.point = point;
	}

	/// <summary>
	/// Stores the distance for the specified node.
	/// </summary>
	/// <param name="dataStore">The specified node.</param>
	public void Visit(VisitableNode dataStore)
	{
		// The node's spline must have at least two points; only the first two are measured.
		Vector3D2 point = dataStore.Spline.Points[0];
		Vector3D2 point2 = dataStore.Spline.Points[1];
		double value = System.Math.Min(System.Math.Sqrt((point - this.point).MagnitudeSquared()), System.Math.Sqrt((point2 - this.point).MagnitudeSquared()));
		// The distance is stored in thousandths and truncated toward zero, so 1.2345 becomes 1234.
		dataStore.Distance = (long)(value * 1000);
	}
}
