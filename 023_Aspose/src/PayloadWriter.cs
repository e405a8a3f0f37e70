/*
 * Writes a record block as two header values, then each range entry in enumeration order through
 * one shared entry writer, then a trailing value.
 */
using System.IO;

internal sealed class PayloadWriter : PixelWriterBase
{
    public PayloadWriter()
    {
    }

    internal override void WritePayload(BinaryWriter bw, Record4 layerResource)
    {
        RecordBlock block = (RecordBlock)layerResource;
        bw.Write(block.d());
        bw.Write(block.v());

        EntryWriter3 entryWriter = new EntryWriter3();

        foreach (RecordEntry2 dataRange in block.kwf())
        {
            entryWriter.WritePayload(bw, dataRange);
        }

        bw.Write(block.kwg());
    }
}
