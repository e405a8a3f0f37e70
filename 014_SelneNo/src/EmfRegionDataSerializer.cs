/*
 * Reads and writes a region data header as four 32-bit integers, Size, Type, CountRects and
 * RgnSize, followed by a bounds rectangle handled by RectangleIO. The two methods mirror each
 * other, so adding or reordering a field means changing both.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class EmfRegionDataSerializer
{
    public static EmfRegionDataHeader ReadRegionDataHeader(BinaryReader reader)
    {
        EmfRegionDataHeader header = new EmfRegionDataHeader();
        header.Size = reader.ReadInt32();
        header.Type = reader.ReadInt32();
        header.CountRects = reader.ReadInt32();
        header.RgnSize = reader.ReadInt32();
        header.Bounds = RectangleIO.ReadRectangle(reader);
        return header;
    }

    public static void WriteRegionDataHeader(BinaryWriter writer, EmfRegionDataHeader header)
    {
        writer.Write(header.Size);
        writer.Write(header.Type);
        writer.Write(header.CountRects);
        writer.Write(header.RgnSize);
        RectangleIO.WriteRectangle(writer, header.Bounds);
    }
}
