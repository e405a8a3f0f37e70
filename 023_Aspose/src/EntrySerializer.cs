/*
 * Writes an ExtraData record to a BinaryWriter: the values of d and v, then each int that iaq
 * yields, in order.
 */
using System.IO;

internal sealed class EntrySerializer : PixelWriterBase
{
    public EntrySerializer()
    {
    }

    internal override void WriteEntries(BinaryWriter writer, Record4 record)
    {
        ExtraData data = (ExtraData)record;
        writer.Write(data.d());
        writer.Write(data.v());
        foreach (int entry in data.iaq())
        {
            writer.Write(entry);
        }
    }
}
