/*
 * Writes a Record4 by casting it to FontObject and writing d() then v().
 */
using System.IO;

sealed class PairSerializer : PixelWriterBase
{
    public PairSerializer() { }

    internal override void WriteValue(BinaryWriter writer, Record4 value)
    {
        var item = (FontObject)(object)value;
        writer.Write(item.d());
        writer.Write(item.v());
    }
}
