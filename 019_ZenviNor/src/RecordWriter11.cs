/*
 * Writes the common header, then the pen state's primary value with a brush writer, then its
 * secondary and tertiary values with pair serializers, in that fixed order.
 */
using System.IO;

internal sealed class RecordWriter11 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey a, BinaryWriter b)
    {
        BinaryPayloadWriter.WriteHeader(a, b);
        PenState penState = (PenState)a;
        new BrushWriter2().WriteTo(b, penState.GetPrimary());
        new PairSerializer4().WriteTo(b, penState.GetSecondary());
        new PairSerializer4().WriteTo(b, penState.GetTertiary());
        return true;
    }
}
