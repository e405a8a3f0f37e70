/*
 * Reads four consecutive uint32 values. The first, cast through int, becomes the MetafileSignature
 * root, and the rest become the three key parts.
 */
using System.IO;

sealed class UInt32RecordReader2
    : EntryReaderBase
{
    internal override RecordBase7 ReadEntry(BinaryReader reader)
    {
        var key = new CompositeKey6();
        key.SetRoot((MetafileSignature)(int)reader.ReadUInt32());
        key.SetFirst(reader.ReadUInt32());
        key.SetSecond(reader.ReadUInt32());
        key.SetThird(reader.ReadUInt32());
        return key;
    }
}
