/*
 * Reads one box of a nested binary container, whose header is a 32-bit size and a 32-bit type
 * code, with a 64-bit size following when the size field is 1. Read first sends the type to a
 * dedicated subclass. If there is none, it uses a factory added through RegisterFactory, and
 * otherwise it keeps a bare header. After parsing, Read compares the bits consumed since the box
 * start with the declared size. It throws on an overrun and skips any unread payload, so on return
 * the reader sits at the end of the box.
 */
#pragma warning disable CS1591

using System;
using System.Collections.Generic;


internal class Box2
{
    /// <summary>
    /// Declared box length in bytes, counted from the start of the header. After a size field of 1
    /// it holds the 64-bit extended value instead.
    /// </summary>
    public ulong size;
    public BlockKind type;

    /// <summary>
    /// Reads the header only and leaves the reader right after it: 8 bytes on, or 16 when the
    /// extended size is present.
    /// </summary>
    public Box2(BitReader4 reader)
    {
        size = (ulong)reader.ReadBits(32);
        type = (BlockKind)(uint)reader.ReadBits(32);
        if (size == 1)
        {
            // The first 32-bit read becomes the high half and the second the low half. For
            // example, reads of 1 and 16 give 4294967312.
            size = ((ulong)reader.ReadBits(32) << 32) | (ulong)reader.ReadBits(32);
        }
    }

    /// <summary>
    /// Builds a header without touching a reader; Read uses it for kinds with no subclass and no
    /// registered factory.
    /// </summary>
    public Box2(BlockKind type, ulong size)
    {
        this.size = size;
        this.type = type;
    }

    /// <summary>
    /// Reads a box header and checks that it has the expected type.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <param name="type">Assert the type</param>
    public Box2(BitReader4 reader, BlockKind type)
    {
        size = (ulong)reader.ReadBits(32);
        BlockKind readType = (BlockKind)(uint)reader.ReadBits(32);
        // The type is checked before any extended size is read, so on a mismatch the reader has
        // already advanced 8 bytes and the extended size stays unread.
        if (readType != type)
        {
            throw new ArgumentException();
        }

        this.type = readType;
        if (size == 1)
        {
            size = ((ulong)reader.ReadBits(32) << 32) | (ulong)reader.ReadBits(32);
        }
    }

    /// <summary>
    /// Maps a box kind to a constructor supplied by RegisterFactory; Read consults it only for
    /// kinds without a dedicated case.
    /// </summary>
    static Dictionary<BlockKind, BoxFactory> factories = new Dictionary<BlockKind, BoxFactory>();

    public string Describe()
    {
        return string.Format(StringTable.GetString(1523032354), this.type, this.size);
    }

    public static Box2 Read(BitReader4 reader)
    {
        // Taken before the header because the declared size covers the header too; several
        // subclasses also receive this position.
        ulong start = reader.GetBitPosition();
        ulong boxSize = (ulong)reader.ReadBits(32);
        BlockKind kind = (BlockKind)(uint)reader.ReadBits(32);

        if (boxSize == 1)
        {
            boxSize = ((ulong)reader.ReadBits(32) << 32) | (ulong)reader.ReadBits(32);
        }

        Box2 box;

        // Kinds with a dedicated case are built by that subclass, which continues reading from
        // just after the header.
        switch (kind)
        {
            case BlockKind.ftyp:
                box = new HandleListRecord(reader, boxSize);
                break;
            case BlockKind.meta:
                box = new MetaBox(reader, boxSize, start);
                break;
            case BlockKind.pitm:
                box = new IndexedRecord(reader, boxSize);
                break;

            case BlockKind.iloc:
                box = new ColorTableSection(reader, boxSize);
                break;
            case BlockKind.ipro:
                box = new PaletteRecord4(reader, boxSize);
                break;
            case BlockKind.iinf:
                box = new EntryArrayBox(reader, boxSize);
                break;
            case BlockKind.iref:
                box = new EntryListBlock(reader, boxSize, start);
                break;
            case BlockKind.idat:
                box = new RawDataBlock(reader, boxSize, start);
                break;
            case BlockKind.iprp:
                box = new PartitionedBlock(reader, boxSize, start);
                break;
            case BlockKind.dinf:
                box = new fug(reader, boxSize);
                break;
            case BlockKind.grpl:
                box = new dme(reader, boxSize, start);
                break;
            case BlockKind.ispe:
                box = new BitmapBlock(reader, boxSize);
                break;
            case BlockKind.pasp:
                box = new DualValueBlock(reader, boxSize);
                break;
            case BlockKind.colr:
                box = new ColorProfileBlock(reader, boxSize);
                break;
            case BlockKind.pixi:
                box = new PaletteRecord2(reader, boxSize);
                break;
            case BlockKind.rloc:
                box = new RationalRecord(reader, boxSize);
                break;
            case BlockKind.auxC:
                box = new AuxiliaryPropertyBox(reader, boxSize);
                break;
            case BlockKind.clap:
                box = new SectionHeader2(reader, boxSize);
                break;
            case BlockKind.irot:
                box = new RotationRecord(reader, boxSize);
                break;
            case BlockKind.lsel:
                box = new dqd(reader, boxSize);
                break;
            case BlockKind.imir:
                box = new ToggleRecord(reader, boxSize);
                break;
            case BlockKind.oinf:
                box = new UnsupportedElement(reader, boxSize);
                break;
            case BlockKind.udes:
                box = new UserDescriptionBox(reader, boxSize, start);
                break;
            case BlockKind.moov:
                box = new GroupBlock(reader, boxSize, start);
                break;
            // These kinds share the default path: a registered factory if one exists, otherwise a
            // bare Box2 whose payload is skipped below.
            case BlockKind.auxl:
            case BlockKind.av1C:
            case BlockKind.co64:
            case BlockKind.edts:
            case BlockKind.elst:
            case BlockKind.hvcC:
            case BlockKind.mdhd:
            case BlockKind.mdia:
            case BlockKind.minf:
            case BlockKind.prem:
            case BlockKind.stbl:
            case BlockKind.stco:
            case BlockKind.stsc:
            case BlockKind.stss:
            case BlockKind.stsz:
            case BlockKind.stts:
            case BlockKind.trak:
            case BlockKind.tref:
            default:
                if (factories.ContainsKey(kind))
                {
                    box = factories[kind](reader, boxSize);
                }
                else
                {
                    box = new Box2(kind, boxSize);
                }

                break;
        }

        ulong end = reader.GetBitPosition();
        // Consuming more bits than the declared size means the parse ran past the box. A declared
        // size of 0 always lands here, because the header alone is 64 bits.
        if ((end - start) > boxSize * 8)
        {
            throw new System.DataMisalignedException();
        }

        // Example: a box declared as 20 bytes whose header and parser consumed 96 bits leaves 160
        // - 96 = 64 bits to skip.
        if ((end - start) < boxSize * 8)
        {
            // The remaining payload is skipped in steps that each fit in an int.
            ulong remaining = boxSize * 8 - (end - start);
            while (remaining > 0)
            {
                // Each step is capped at int.MaxValue bits because SkipBits takes an int, so very
                // large boxes are skipped in several steps.
                int step = (int)Math.Min(remaining, (ulong)int.MaxValue);
                reader.SkipBits(step);
                remaining -= (ulong)step;
            }
        }

        return box;
    }

    /// <summary>
    /// Registration runs under a lock on the dictionary, and the first factory for a kind stays;
    /// later calls for the same kind change nothing.
    /// </summary>
    public static void RegisterFactory(BlockKind type, BoxFactory factory)
    {
        lock (factories)
        {
            if (!factories.ContainsKey(type))
            {
                factories[type] = factory;
            }
        }
    }

    /// <summary>
    /// Turns a 32-bit type code into four characters, most significant byte first; for example
    /// 0x41424344 gives "ABCD".
    /// </summary>
    protected static string FourCcToString(uint value)
    {

        string result = String.Empty;
        for (int shift = 24; shift >= 0; shift -= 8)
        {
            // Shifts of 24, 16, 8 and 0 take the bytes from high to low, and each byte becomes one
            // char with the same code.
            uint code = (value >> shift) & 0xff;
            result += System.Convert.ToChar(code).ToString();
        }

        return result;
    }

    /// <summary>
    /// Signature a registered factory must match; it receives the reader positioned just after the
    /// header, plus the declared size.
    /// </summary>
    public delegate Box2 BoxFactory(BitReader4 reader, ulong size);
}
