using System.IO;

internal sealed class BlobSerializer : BinaryWritableBase
{
    internal override void WriteTo(KindedBase obj, BinaryWriter stream)
    {
        Snapshot2 snapshot = (Snapshot2)obj;
        stream.Write(snapshot.GetDepth());
        if (snapshot.GetDepth() > 0)
        {
            ArrayWriters2.WriteOffsetPairs(snapshot.GetSegments(), stream);
        }
    }
}
