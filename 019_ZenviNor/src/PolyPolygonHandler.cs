/// <summary>
/// Links the points of a record to the selected region.
/// </summary>
internal sealed class PolyPolygonHandler : RasterOperationRenderer
{
	internal override void RenderCore(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		ColorTableRecord table = (ColorTableRecord)record;
		var records = table.GetRecords();
		int available = records == null ? 0 : System.Linq.Enumerable.Count(records);
		// The point count is the record's version clamped to the number of records and to zero;
		// for example version 5 with 3 records gives 3 points.
		int count = System.Math.Max(0, System.Math.Min((int)table.GetVersion(), available));
		Offset2D[] points = new Offset2D[count];
		for (int i = 0; i < count; i++)
		{
			points[i] = records[i].ToOffset();
		}

		// Points are built even when no region is selected, but are linked only to a selected
		// region.
		if (context.GetSelectedRegion() != null)
		{
			bridge.Link(context.GetSelectedRegion(), points);
		}
	}
}
