/// <summary>
/// Adapts a chart point to the IShapeGeometry2 interface: its four methods read the point's area
/// and border, and its marker's area and border, from the wrapped point on each call.
/// </summary>
internal sealed class ChartPointAdapter : IShapeGeometry2
{
	private readonly Aspose.Cells.Charts.ChartPoint chartPoint;

	Aspose.Cells.Drawing.Area IShapeGeometry2.__ne0b7ef5971691138779f9ca7() => chartPoint.Area;

	Aspose.Cells.Drawing.Line IShapeGeometry2.__n92fff246815f39145d1a0623() => chartPoint.Border;

	Aspose.Cells.Drawing.Area IShapeGeometry2.__n16bf5520e28741496968cb70() => chartPoint.Marker.Area;

	Aspose.Cells.Drawing.Line IShapeGeometry2.__n497a7aa20058b79ac6742b47() => chartPoint.Marker.Border;

	internal ChartPointAdapter(Aspose.Cells.Charts.ChartPoint point)
	{
		chartPoint = point;
	}
}
