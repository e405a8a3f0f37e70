/*
 * Reads a GridBox through QuadIntReader and stores it in a ContainerRecord2 built from the
 * incoming key. That record is handed back through the ref key and the method returns true.
 */
using System.IO;

internal sealed class ContainerPayloadLoader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
    {
        BinaryReader reader = new BinaryReader(stream);
        ContainerRecord2 record = new ContainerRecord2(key);
        record.SetContent((GridBox)new QuadIntReader().ReadEntity(reader));
        key = record;
        return true;
    }
}
