/// <summary>
/// Reads a polyline record made of a point count, one shared z value and then x,y pairs, and turns
/// the points into two-point Polyline drawables. ReadValue must run first, because it checks and
/// stores the count that WriteValue uses to read the coordinates.
/// </summary>
internal sealed class IgesPolylineEntity : ContentBlock, abba, IMeshElement, IContextFactory, IIgesDrawableSource, DrawableBase
{
	private int pointCount;

	private ZenviNor.Primitives.Point3D[] points;

	public ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] CreateDrawables(ZenviNor.FileFormats.Iges.Drawables.IDrawableProperties properties)
	{
		int available = (points == null) ? 0 : points.Length;
		// Example: pointCount 5 with 5 points gives (5-1)/2 = 2 segments, (p1,p2) and (p2,p3). A
		// count of 0 or 1 gives 0, because integer division truncates toward zero.
		ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] array = new ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[System.Math.Max(0, (System.Math.Min(pointCount, available) - 1) / 2)];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = new ZenviNor.FileFormats.Iges.Drawables.Polyline(properties, new ZenviNor.Primitives.Point3D[2]
			{
				points[i + 1],
				points[i + 2]
			});
		}
		return array;
	}

	protected override int ReadValue(ContextScope scope, IStringLookup lookup)
	{
		int count = lookup.GetIntValue(scope, 2);
		// The upper bound keeps 3 + count * 2 from overflowing int.
		if (count < 0 || count > (int.MaxValue - 3) / 2)
		{
			throw new System.IO.InvalidDataException("Invalid number of polyline points.");
		}
		pointCount = count;
		return 3 + pointCount * 2;
	}

	protected override void WriteValue(ContextScope scope)
	{
		System.Collections.Generic.List<ZenviNor.Primitives.Point3D> list = new System.Collections.Generic.List<ZenviNor.Primitives.Point3D>();
		// One z from parameter 3 is used for every point.
		double z = byteReader.GetDoubleValue(scope, 3);
		for (int i = 0; i < pointCount; i++)
		{
			double x = byteReader.GetDoubleValue(scope, 4 + i * 2);
			double y = byteReader.GetDoubleValue(scope, 5 + i * 2);
			list.Add(new ZenviNor.Primitives.Point3D(x, y, z));
		}
		points = list.ToArray();
	}
}
