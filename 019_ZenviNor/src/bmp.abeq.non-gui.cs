using System.IO;

/// <summary>
/// Reads a world transform multiplication record from a stream.
/// </summary>
internal sealed class ObjectStreamLoader : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
    {
        MultiplyWorldTransformRecord record = new MultiplyWorldTransformRecord(header);
        // The reader is not disposed, so the stream stays open for the caller.
        BinaryReader reader = new BinaryReader(stream);
        // The payload must decode as an affine transform; the cast throws otherwise.
        record.SetTransform((AffineTransform3)new FloatVectorReader().ReadPayload(reader));
        // The caller's header is replaced with the built record through the ref parameter.
        header = record;
        return true;
    }
}
