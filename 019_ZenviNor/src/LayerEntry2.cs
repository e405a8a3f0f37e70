/*
 * Reads a layer entry from binary data: packed flags first, then a 16-bit index.
 */
using System.IO;

internal struct LayerEntry2
{
    public PackedFlags45 flags;
    public short index;

    public LayerEntry2 Read(BinaryReader reader)
    {
        PackedFlags45 entryFlags = default(PackedFlags45);
        flags = entryFlags.ReadFrom(reader);
        index = reader.ReadInt16();
        return this;
    }
}
