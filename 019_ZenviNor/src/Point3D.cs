/// <summary>
/// Mutable value type, so copies carry independent coordinates.
/// </summary>
internal struct Point3D
{
	public double X;

	public double Y;

	public double Z;

	public Point3D(double valX, double valY, double valZ)
	{
		X = valX;
		Y = valY;
		Z = valZ;
	}
}
