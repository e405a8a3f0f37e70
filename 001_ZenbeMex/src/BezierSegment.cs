/*
 * Builds a four-point Bezier from a start point taken from evpu().cfgi().ezks(), the first input
 * point, then the second input point twice.
 */
using System.Drawing;

internal sealed class BezierSegment : CurveSegmentBase
{
	public BezierSegment(OperationContext context)
		: base(LayoutType.Bezier, context, 4)
	{
	}

	protected override PointF[] BuildBezierPoints(ReadOnlyBuffer<PointF> points)
	{
		return new PointF[4]
		{
			evpu().cfgi().ezks(),
			points[0],
			points[1],
			points[1]
		};
	}
}
