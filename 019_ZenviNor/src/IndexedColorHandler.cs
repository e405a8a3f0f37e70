/*
 * Reads a colour-table record made of three int counts, followed by as many 4-byte entries as the
 * third count. Each entry becomes an opaque ARGB int, and the record is replaced by a
 * NumericRecord that carries the table. Writing only flags the resource as Unsupported.
 */
using System.IO;

internal sealed class IndexedColorHandler : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables)
    {
        NumericRecord numericRecord = new NumericRecord(record);
        numericRecord.SetFirstCount(reader.ReadInt32());
        numericRecord.SetSecondCount(reader.ReadInt32());
        numericRecord.SetThirdCount(reader.ReadInt32());
        int colorCount = numericRecord.GetThirdCount();
        Stream stream = reader.BaseStream;
        // On a seekable stream, each entry needs 4 bytes. For example, 100 entries need 400
        // remaining bytes, so a count the stream can't hold fails before the array is allocated.
        if (stream.CanSeek && colorCount > 0 && colorCount > (stream.Length - stream.Position) / 4)
        {
            throw new EndOfStreamException();
        }

        int[] colors = new int[colorCount];
        for (int i = 0; i < colors.Length; i++)
        {
            // The first byte of each entry is discarded; blue, green and red follow.
            reader.ReadByte();
            int blue = reader.ReadByte();
            int green = reader.ReadByte();
            int red = reader.ReadByte();
            // -16777216 sets the top byte, giving full alpha.
            int color = -16777216 | (red << 16) | (green << 8) | blue;
            colors[i] = color;
        }

        numericRecord.SetIndices(colors);
        record = numericRecord;
        return true;
    }

    public override void Write(ImageWrapper2 record, BinaryWriter writer, ResourceHolder7 resources)
    {
        resources.ImageResource = CodecKind.Unsupported;
    }
}
