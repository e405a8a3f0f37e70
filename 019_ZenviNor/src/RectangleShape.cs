/*
 * Draws an EndParameter by StartParameter rectangle as one closed five-point polyline, centred on
 * the first point and turned by the angle from the first point to the second. The radius is half
 * of EndParameter, and no knot values are given.
 */
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

internal sealed class RectangleShape : ArcBasedCurveBase
{
	protected override double ComputeRadius()
	{
		return EndParameter / 2.0;
	}

	protected override double[] GetKnotValues()
	{
		return new double[0];
	}

	protected override IIgesDrawable[] CreateDrawables(Point3D[] points, IDrawableProperties properties)
	{
		// Corners in order, the first repeated to close the outline: for example, a 4 by 2 size spans
		// (-2,-1) to (2,1) before rotation and translation.
		Point3D point = new Point3D((0.0 - EndParameter) / 2.0, (0.0 - StartParameter) / 2.0, 0.0);
		Point3D point2 = new Point3D(EndParameter / 2.0, StartParameter / 2.0, 0.0);
		Point3D pointB = new Point3D(EndParameter / 2.0, (0.0 - StartParameter) / 2.0, 0.0);
		Point3D pointD = new Point3D((0.0 - EndParameter) / 2.0, StartParameter / 2.0, 0.0);
		// At least two points are needed; points[0] fixes both the centre and the start of the
		// rotation direction.
		double angle = PointMath2.GetAngle(points[0], points[1]);
		Point3D[] array = new Point3D[5] { point, pointB, point2, pointD, point };
		for (int i = 0; i < array.Length; i++)
		{
			// Each corner is rotated about the origin first and moved afterwards; moving it first
			// would swing the rectangle around the origin.
			Point3D point3 = PointMath2.Rotate(array[i], angle);
			array[i] = PointMath2.Add(point3, points[0]);
		}
		return new IIgesDrawable[1]
		{
			new Polyline(properties, array)
		};
	}
}
