/// <summary>
/// Supplies alignment, width, height, depth, and origin, start and end points.
/// </summary>
internal interface IMetricsSource
{
	Alignment2 GetAlignment();

	double GetWidth();

	double GetHeight();

	double GetDepth();

	IPointHandler GetOrigin();

	IPointHandler GetStartPoint();

	IPointHandler GetEndPoint();
}
