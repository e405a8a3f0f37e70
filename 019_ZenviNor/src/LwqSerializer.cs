/*
 * Serializes a positioned item as a point, then a colour held as its z-index, then a 32-bit style
 * value.
 */
using System.IO;

internal sealed class LwqSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables)
    {
        PositionedItem3 item = new PositionedItem3(record);
        item.SetLocation(ArrayIo2.ReadPoint(reader));
        item.SetZIndex(ColorIo.ReadArgbColor(reader));
        item.SetStyle((ItemStyle)reader.ReadInt32());
        record = item;
        return true;
    }

    /// <summary>
    /// Writes the fields in the order Read takes them and expects the record to be a
    /// PositionedItem3.
    /// </summary>
    public override void Write(ImageWrapper2 record, BinaryWriter writer, ResourceHolder7 resources)
    {
        PositionedItem3 item = record as PositionedItem3;
        ArrayIo2.WritePoint(writer, item.GetLocation());
        ColorIo.WriteRgbColor(writer, item.GetZIndex());
        writer.Write((int)item.GetStyle());
    }
}
