/*
 * Supplies a shape builder with an empty TransformMatrix for bounds and with connector elements
 * spanning two points.
 */
using System.Drawing;

internal sealed class ShapeGeometryFactory : LinkedShapeBuilder
{
	protected override TransformMatrix CreateBounds(RectangleF rectF)
	{
		return new TransformMatrix();
	}

	protected override BoundedElement2 CreateConnector(PointF first, PointF second, ArgbColor3 origin, ArgbColor3 opposite)
	{
		RectangleF rectangleF = RectangleF.FromLTRB(first.X, first.Y, second.X, second.Y);
		// Width is second.X minus first.X; when it is not positive the colors swap, so x from 10
		// to 4 (width -6) puts opposite first.
		ArgbColor3 originMaster = ((rectangleF.Width > 0f) ? origin : opposite);
		ArgbColor3 oppositeMaster = ((rectangleF.Width > 0f) ? opposite : origin);
		BoundedElement2 result = new BoundedElement2(FloatComparer.Normalize(rectangleF), originMaster, oppositeMaster);
		return result;
	}
}
