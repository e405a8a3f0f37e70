/// <summary>
/// Reads a polyline's vertices: the first point comes as two raw doubles, and each later coordinate
/// comes from ReadThickness given the previous coordinate's value, for PointCount - 1 more points.
/// One point is always added, even when PointCount is zero or less. Writing emits every stored
/// point as two raw doubles.
/// </summary>
internal class PolylineReader : PolylineHandler2
{
    protected override void ReadVertexData()
    {
        double x = this.ReadDouble();
        double y = this.ReadDouble();
        this.GetPolyline().Coordinates.Add(new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(x, y));
        for (int i = 1; i < this.GetPolyline().PointCount; i++)
        {
            x = this.ReadThickness(x);
            y = this.ReadThickness(y);
            this.GetPolyline().Coordinates.Add(new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(x, y));
        }
    }

    protected override void WritePostVertexData()
    {
        foreach (ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint point in this.GetPolyline().Coordinates)
        {
            this.reader.WriteDouble(point.X);
            this.reader.WriteDouble(point.Y);
        }
    }
}
