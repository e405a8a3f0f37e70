/*
 * Writes a record as the common header followed by the wrapped inner object, serialized with
 * PairSerializer4, and always returns true.
 */
using System.IO;

internal sealed class SimpleRecordWriter2 : BinaryPayloadWriter
{
    internal override bool WriteBody(
        FileCacheKey record, System.IO.BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(record, writer);
        ObjectWrapper4 wrapper = (ObjectWrapper4)(object)record;
        new PairSerializer4().WriteTo(
            writer, wrapper.GetInner());
        return true;
    }
}
