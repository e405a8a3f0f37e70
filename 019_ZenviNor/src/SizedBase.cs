/// <summary>
/// Abstract base that stores an integer set at construction and returned by GetDimension;
/// subclasses create its points, vectors and bounds.
/// </summary>
internal abstract class SizedBase
{
	private readonly int sizeY;

	internal abstract Vector3D2 CreatePoint(double x, double y);

	internal abstract Vector3D2 CreateVector(double x, double y);

	internal abstract BoundingBox4 CreateBounds();

	protected SizedBase(int sizeY)
	{
		this.sizeY = sizeY;
	}

	internal int GetDimension()
	{
		return sizeY;
	}
}
