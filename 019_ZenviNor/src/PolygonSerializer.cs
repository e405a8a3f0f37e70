/// <summary>
/// Builds one path from several polylines, then adds it to the clip region if one is set, or else
/// passes it to the subclass to draw when a pen exists.
/// </summary>
internal abstract class PolygonSerializer : ForwardingVisitorBase
{
	public override void ProcessNode(FileCacheKey entry, DeviceContext writer)
	{
		var plf = (ShapeDescriptor)entry;

		var id = 0;
		var plv = new PathBuilder5();
		int i, j;
		// Coordinates gives one point count per polyline, and id marks where that polyline starts
		// in segments; for example, counts 3 and 2 use segments 0–2, then 3–4.
		for (i = 0; i < plf.GetWidth(); i++)
		{
			var count = (int)plf.GetCoordinates()[i];

			var pts = new Offset2D[count];

			for (j = 0; j < count; j++)
			{
				pts[j] = plf.GetSegments()[id + j].ToOffset();
			}

			plv.AddLines(pts);

			id += count;
		}

		if (writer.HasClipRegion())
		{
			writer.GetClipRegion().AddPath(plv, false);
		}
		else if (writer.GetPen() != null)
		{
			WritePolygons(plv, writer);
		}
	}

	protected abstract void WritePolygons(PathBuilder5 plval, DeviceContext writer);

	internal override bool TryProcess(FileCacheKey obj, DeviceContext writer)
	{
		// Returns false while a clip region is set.
		return !writer.HasClipRegion();
	}
}
