/*
 * Writes a record by casting it to ContextHolder4 and serializing its context with
 * ColladaRecordSerializer, always reporting success.
 */
using System.IO;

internal sealed class ChunkWriter : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 record, Stream stream)
    {
        ContextHolder4 data = (ContextHolder4)record;
        BinaryWriter writer = new BinaryWriter(stream);
        new ColladaRecordSerializer().WriteTo(writer, data.GetContext());
        return true;
    }
}
