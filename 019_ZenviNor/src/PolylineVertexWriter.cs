/// <summary>
/// Reads PointCount pairs of doubles, X then Y, and appends them to the polyline's Coordinates.
/// Writing emits every coordinate back as two reals in the same order. Reading adds to whatever
/// Coordinates already holds.
/// </summary>
internal sealed class PolylineVertexWriter : PolylineHandler2
{
    protected override void ReadPreVertexData()
    {
        for (int i = 0; i < this.GetPolyline().PointCount; i++)
        {
            double x = this.ReadDouble();
            double y = this.ReadDouble();
            this.GetPolyline().Coordinates.Add(new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(x, y));
        }
    }

    protected override void WritePreVertexData()
    {
        foreach (ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint point
            in this.GetPolyline().Coordinates
            )
        {
            reader.WriteReal(point.X);
            reader.WriteReal(point.Y);
        }
    }
}
