/*
 * Reads one entry as two little-endian 32-bit unsigned values, first then second, consuming eight
 * bytes.
 */
using System.IO;

internal sealed class PairReader2 : EntryReaderBase
{
    internal override RecordBase7 ReadEntry(BinaryReader reader)
    {
        UintPair pair = new UintPair();
        pair.SetFirst(reader.ReadUInt32());
        pair.SetSecond(reader.ReadUInt32());
        return pair;
    }
}
