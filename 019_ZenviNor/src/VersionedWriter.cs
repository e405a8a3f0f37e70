/*
 * Writes a record's target as an unsigned 16-bit value, then its index only when the flags value
 * exceeds 4.
 */
using System.IO;

internal sealed class VersionedWriter : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 record, Stream stream)
    {
        ValueHolder9 holder = (ValueHolder9)(object)record;
        BinaryWriter binaryWriter = new BinaryWriter(stream);
        binaryWriter.Write((ushort)holder.GetTarget());
        if (holder.GetFlags() > 4)
        {
            binaryWriter.Write(holder.GetIndex());
        }
        return true;
    }
}
