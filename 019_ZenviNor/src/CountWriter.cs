/*
 * Writes a record as the shared header followed by its handle, cast from ResourceRef2 and stored
 * as an unsigned 32-bit value.
 */
using System.IO;
using ZenviNor;

internal sealed class CountWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey record, System.IO.BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(record, writer);
        ResourceRef2 reference = (ResourceRef2)record;
        writer.Write((uint)reference.GetHandle());
        return true;
    }
}
