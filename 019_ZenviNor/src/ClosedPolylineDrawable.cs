/*
 * Reads an IGES polyline whose points share one Z and draws it as a single closed Polyline.
 */
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

internal sealed class ClosedPolylineDrawable : IgesCurveBase
{
	public override IIgesDrawable[] CreateDrawables(IDrawableProperties properties)
	{
		Point3D[] array = new Point3D[PointCount + 1];
		System.Array.Copy(Points, array, Points.Length);
		// The extra slot repeats the first point, which closes the loop.
		array[array.Length - 1] = array[0];
		return new IIgesDrawable[1]
		{
			new Polyline(properties, array)
		};
	}

	protected override void ReadPoints(ContextScope scope)
	{
		// Parameter 3 holds the shared Z; point i takes its X and Y from 4+2i and 5+2i, so point 1
		// reads parameters 6 and 7.
		double z = IgesNumberReader.__n0ab3596bfc14fa181f436394(scope, 3);
		for (int i = 0; i < PointCount; i++)
		{
			double num = IgesNumberReader.__n0ab3596bfc14fa181f436394(scope, 4 + i * 2);
			double num2 = IgesNumberReader.__n0ab3596bfc14fa181f436394(scope, 5 + i * 2);
			Points[i] = new Point3D(num, num2, z);
		}
	}
}
