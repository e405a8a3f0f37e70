/// <summary>
/// Reads and writes a point marker as a 32-bit index, then a point, then a color, in the same field
/// order for both directions.
/// </summary>
internal sealed class PointMarkerIo
{
    public static PointMarker Read(System.IO.BinaryReader reader)
    {
        PointMarker marker = new PointMarker();
        marker.SetIndex((ElementNode2)reader.ReadInt32());
        marker.SetLocation(ArrayIo2.ReadPoint(reader));
        marker.SetSize(ColorIo.ReadArgbColor(reader));
        return marker;
    }

    public static void Write(System.IO.BinaryWriter writer, PointMarker marker)
    {
        writer.Write((int)marker.GetIndex());
        ArrayIo2.WritePoint(writer, marker.GetLocation());
        ColorIo.WriteRgbColor(writer, marker.GetSize());
    }
}
