/*
 * Holds a fixed binary header and reads or writes it in one 76-byte layout. The reading
 * constructor checks an eight-byte signature, skips unused slots and builds a BlockAddressing from
 * WindowBits and BlockBits when WindowBits is not 9. In every other case, as after the default
 * constructor, Window stays BlockAddressing.azys. Save writes the same fields in the same order
 * with fixed values in the skipped slots, so a saved header reads back with equal fields.
 */
using System.IO;

internal sealed class StreamHeader
{
    internal BlockAddressing Window;

    internal ushort ChunkSize;

    internal ushort Alignment;

    internal ushort WindowBits;

    internal ushort BlockBits;

    internal int FirstOffset;

    internal int TableCount;

    internal uint Flags;

    internal uint Threshold;

    internal uint ExtraCount;

    internal int ItemCount;

    internal uint Reserved;

    internal int Trailer;

    internal StreamHeader()
    {
        ChunkSize = 33;
        Alignment = 3;
        WindowBits = 9;
        BlockBits = 6;
        Threshold = 4096;
        Window = BlockAddressing.azys;
    }

    internal StreamHeader(System.IO.BinaryReader r)
    {
        Window = BlockAddressing.azys;
        // A wrong signature throws a FileFormat FormulaException before any other field is read.
        if (r.ReadInt64() != -2226271756974174256L)
        {
            throw new FormulaException(ErrorKind.FileFormat, StringPool.Lookup(-188223727));
        }
        r.ReadBytes(16);
        ChunkSize = r.ReadUInt16();
        Alignment = r.ReadUInt16();
        r.ReadUInt16();
        WindowBits = r.ReadUInt16();
        BlockBits = r.ReadUInt16();
        if (WindowBits != 9)
        {
            // WindowBits 12 with BlockBits 6 gives BlockAddressing(4096, 64).
            Window = new BlockAddressing(1 << (int)WindowBits, 1 << (int)BlockBits);
        }
        r.ReadUInt16();
        r.ReadUInt32();
        FirstOffset = r.ReadInt32();
        TableCount = r.ReadInt32();
        Flags = r.ReadUInt32();
        r.ReadUInt32();
        Threshold = r.ReadUInt32();
        ExtraCount = r.ReadUInt32();
        ItemCount = r.ReadInt32();
        Reserved = r.ReadUInt32();
        Trailer = r.ReadInt32();
    }

    internal void Save(System.IO.BinaryWriter w)
    {
        w.Write(-2226271756974174256L);
        w.Write(new byte[16]);
        w.Write(ChunkSize);
        w.Write(Alignment);
        // The reader skips this slot, so the value written here is never kept.
        w.Write((ushort)65534);
        w.Write(WindowBits);
        w.Write(BlockBits);
        w.Write((short)0);
        w.Write(0);
        w.Write(FirstOffset);
        w.Write(TableCount);
        w.Write(Flags);
        w.Write(0u);
        w.Write(Threshold);
        w.Write(ExtraCount);
        w.Write(ItemCount);
        w.Write(Reserved);
        w.Write(Trailer);
    }

    internal bool ExceedsThreshold(long geokey)
    {
        // The comparison is inclusive, so with Threshold 4096 a geokey of 4096 returns true.
        return geokey >= Threshold;
    }

    internal int TotalSize()
    {
        return ItemCount * Window.LargeBlockSize;
    }
}
