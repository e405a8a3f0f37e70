/*
 * Reads an entry as three unsigned 32-bit integers in a row, stored as first, second and third
 * key.
 */
using System.IO;

internal sealed class TripleUintReader : EntryReaderBase
{
    internal override RecordBase7 ReadEntry(BinaryReader reader)
    {
        CompositeKey7 result = new CompositeKey7();
        result.SetFirstKey(reader.ReadUInt32());
        result.SetSecondKey(reader.ReadUInt32());
        result.SetThirdKey(reader.ReadUInt32());
        return result;
    }
}
