namespace ZenviNor.Primitives
{
/// <summary>
/// A point or vector in 3D space; a reference type, so callers copy it with Copy or the copy constructor.
/// </summary>
public partial class Point3D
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
}
