/*
 * Reads and writes a record stored as a palette count, a palette offset and an int value aligned
 * to 4 bytes. On read, a positive count seeks to the offset, measured from 8 bytes before the
 * count, and loads the palette colors from there.
 */
using System.IO;

internal sealed class BinaryRecordSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 value, System.IO.BinaryReader reader, DecoderTables3 type)
    {
        long position = reader.BaseStream.Position - 8L;
        var record = new BinaryRecord5(value);
        int count = reader.ReadInt32();
        int offset = reader.ReadInt32();
        if (count > 0)
        {
            reader.BaseStream.Seek(position + offset, SeekOrigin.Begin);
            record.SetPalette(PaletteSerializer.ReadColors(reader, count));
        }
        BinaryHelpers.AlignReader(reader, 4);
        record.SetValue(reader.ReadInt32());
        value = record;
        return true;
    }

    public override void Write(ImageWrapper2 value, System.IO.BinaryWriter writer, ResourceHolder7 resources)
    {
        var record = value as BinaryRecord5;
        if (record.GetPalette() != null)
            throw new System.NotSupportedException();

        // A zero count and a zero offset make Read skip the palette seek. A record that has a
        // palette throws instead of being written.
        writer.Write(0);
        writer.Write(0);
        writer.Write(record.GetValue());
    }
}
