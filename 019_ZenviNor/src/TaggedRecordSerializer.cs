/*
 * Reads and writes a TileState as an area rectangle, an Int32, and a rectangle list. On read, the
 * Int32 is passed to ReadRectangles as the level. On write, the rectangles are first serialized to
 * memory so their byte length can fill that field; the area, the length and then the bytes are
 * written.
 */
using System.IO;
#pragma warning disable
internal sealed class TaggedRecordSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables)
    {
        TileState value = new TileState(record);
        value.SetArea(RectangleIO.ReadRect(reader));
        value.SetLevel(reader.ReadInt32());
        value.SetSource(RectangleListSerializer.ReadRectangles(reader, value.GetLevel()));
        record = value;
        return true;
    }

    public override void Write(ImageWrapper2 record, BinaryWriter writer, ResourceHolder7 resources)
    {
        TileState value = record as TileState;
        byte[] data;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter dataWriter = new BinaryWriter(memoryStream))
            {
                RectangleListSerializer.WriteRectangles(dataWriter, value.GetSource());
                dataWriter.Flush();
                data = memoryStream.ToArray();
            }
        }

        // This overwrites the passed record's level with the byte count, so the record changes as
        // a side effect of writing.
        value.SetLevel(data.Length);
        RectangleIO.WriteRect(writer, value.GetArea());
        writer.Write(value.GetLevel());
        writer.Write(data, 0, data.Length);
    }
}
