/*
 * Writes a ReferenceRecord2 as its index followed by its reference, written through CapWriter. It
 * then requires that the index equals the number of bytes the reference took, throwing
 * CorruptDataException otherwise.
 */
using System.IO;

internal sealed class LengthPrefixedWriter : BinaryWritableBase
{
    internal override void WriteTo(KindedBase elem, BinaryWriter writer)
    {
        ReferenceRecord2 record = (ReferenceRecord2)elem;
        writer.Write(record.GetIndex());
        long position = writer.BaseStream.Position;
        new CapWriter().WriteTo(record.GetReference(), writer);
        int num = (int)(writer.BaseStream.Position - position);
        if (record.GetIndex() != num)
        {
            throw new CorruptDataException("Invalid length of loop node!");
        }
    }
}
