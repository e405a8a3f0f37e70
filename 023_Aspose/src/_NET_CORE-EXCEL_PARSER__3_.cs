/*
 * Writes a PixelColor record as red, green, blue, then alpha; the cast throws for any other record
 * type.
 */
using System.IO;

internal sealed class PixelRecordWriter: WriterBase {
    public PixelRecordWriter() { }

    internal override void WriteRecord(BinaryWriter writer, Record record) {
        PixelColor color = (PixelColor)record;
        writer.Write(color.GetRed());
        writer.Write(color.GetGreen());
        writer.Write(color.GetBlue());
        writer.Write(color.GetAlpha());
    }
}
