/*
 * Writes the shared header, then the KeyedEntity's source through a new PairRecordWriter3, and
 * always reports success.
 */
using System.IO;

internal sealed class PayloadWriter9 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey a, System.IO.BinaryWriter b)
    {
        BinaryPayloadWriter.WriteHeader(a, b);
        KeyedEntity c = (KeyedEntity)a;
        new PairRecordWriter3().WriteTo(b, c.GetSource());
        return true;
    }
}
