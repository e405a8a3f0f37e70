/*
 * Writes the shared record header, then the reference target as an unsigned 32-bit value.
 */
using System.IO;

internal sealed class IdWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey obj, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(obj, writer);
        ReferenceRecord reference = (ReferenceRecord)obj;
        // The int is reinterpreted as unsigned, so a target of -1 is written as 0xFFFFFFFF.
        writer.Write((uint)(int)reference.GetTarget());
        return true;
    }
}
