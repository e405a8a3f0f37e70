/*
 * Writes the shared record header and then the entity's wrapped value through a new BrushWriter2.
 * If the entity is not a WrappedValue, the cast throws.
 */
using System.IO;

internal sealed class CompoundRecordWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey entity, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(entity, writer);
        WrappedValue helix = (WrappedValue)entity;

        new BrushWriter2().WriteTo(writer, helix.GetWrapped());

        return true;
    }

}
