/*
 * Writes the record's owner as a single ushort, keeping only its low 16 bits.
 */
using System.IO;

internal sealed class UShortRecordWriter : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 record, Stream stream)
    {
        StyleHolder3 holder = (StyleHolder3)record;
        new BinaryWriter(stream).Write((ushort)holder.GetOwner());
        return true;
    }
}
