/*
 * Reads one size entry as two consecutive unsigned 16-bit values, four bytes in all, little-endian
 * as BinaryReader reads them.
 */
using System.IO;

internal sealed class EntryReader : BinaryElementReader
{
    public EntryReader()
    {
    }

    internal override Record ReadElement(BinaryReader binaryReader)
    {
        EntryData size = new EntryData();
        size.d(binaryReader.ReadUInt16());
        size.v(binaryReader.ReadUInt16());

        return size;
    }
}
