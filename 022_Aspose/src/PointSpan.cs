/*
 * Holds start and end float values from the constructor, plus start and end PointF fields.
 */
using Aspose.PSD;

internal sealed class PointSpan : dzk
{
	public PointSpan(float startValue, float endValue)
	{
		this.startValue = startValue;
		this.endValue = endValue;
	}

	private float startValue;

	private float endValue;

	private PointF startPoint;

	private PointF endPoint;
}
