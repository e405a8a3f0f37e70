/*
 * Two payload writers share one pattern. Each writes the common header for the key, casts the key
 * to its concrete type, and writes the contained values in a fixed order: a brush and then two
 * pairs, or a single payload. Both return true.
 */
using System.IO;

internal sealed class BoundsSerializer3 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(key, writer);
        // The key must be a CompositeKey5, and any reader must consume first, second and third in
        // this order.
        CompositeKey5 compositeKey = (CompositeKey5)(object)key;
        new BrushWriter2().WriteTo(writer, compositeKey.GetFirst());
        new PairSerializer4().WriteTo(writer, compositeKey.GetSecond());
        new PairSerializer4().WriteTo(writer, compositeKey.GetThird());
        return true;
    }
}

internal sealed class WrapperSerializer3 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(key, writer);
        PayloadNode payloadNode = (PayloadNode)(object)key;
        new BrushWriter2().WriteTo(writer, payloadNode.GetPayload());
        return true;
    }
}
