/*
 * Holds the fixed header fields of a compound file: one constructor sets defaults for a new file,
 * the other parses the fields from a reader, and WriteHeader emits the same 76-byte layout in the
 * same order. Reserved slots are discarded on read and rewritten as constants, so their stored
 * values are not round-tripped.
 */
using System;
using System.IO;

internal sealed class CompoundFileHeader
{
    internal CompoundFileHeader()
    {
        this.flags = 33;
        this.majorVersion = 3;
        this.sectorShift = 9;
        this.miniSectorShift = 6;
        this.miniStreamCutoff = 4096U;
    }

    internal CompoundFileHeader(BinaryReader reader)
    {
        // Any other first eight bytes abort with InvalidOperationException before more is read;
        // WriteHeader emits this same constant.
        if (reader.ReadInt64() != -2226271756974174256L)
        {
            throw new InvalidOperationException(StringTable.cgza(1247182137));
        }
        reader.ReadBytes(16);
        this.flags = reader.ReadUInt16();
        this.majorVersion = reader.ReadUInt16();
        // Versions above 3 are refused; any lower value passes.
        if (this.majorVersion > 3)
        {
            throw new NotSupportedException(StringTable.cgza(1247182100));
        }
        // Discarded; WriteHeader writes 65534 here.
        reader.ReadUInt16();
        this.sectorShift = reader.ReadUInt16();
        this.miniSectorShift = reader.ReadUInt16();
        // Six more discarded bytes, written back as zeros.
        reader.ReadUInt16();
        reader.ReadUInt32();
        this.directorySectorCount = reader.ReadInt32();
        this.fatSectorCount = reader.ReadInt32();
        this.firstDirectorySector = reader.ReadUInt32();
        // Discarded; written back as zero.
        reader.ReadUInt32();
        this.miniStreamCutoff = reader.ReadUInt32();
        this.firstMiniFatSector = reader.ReadUInt32();
        this.miniFatSectorCount = reader.ReadInt32();
        this.firstDifatSector = reader.ReadUInt32();
        this.difatSectorCount = reader.ReadInt32();
    }

    internal void WriteHeader(BinaryWriter writer)
    {
        writer.Write(-2226271756974174256L);
        writer.Write(new byte[16]);
        writer.Write(this.flags);
        writer.Write(this.majorVersion);
        writer.Write((ushort)65534);
        writer.Write(this.sectorShift);
        writer.Write(this.miniSectorShift);
        writer.Write((short)0);
        writer.Write(0);
        writer.Write(this.directorySectorCount);
        writer.Write(this.fatSectorCount);
        writer.Write(this.firstDirectorySector);
        writer.Write(0);
        writer.Write(this.miniStreamCutoff);
        writer.Write(this.firstMiniFatSector);
        writer.Write(this.miniFatSectorCount);
        writer.Write(this.firstDifatSector);
        writer.Write(this.difatSectorCount);
    }

    internal bool IsMiniStream(long position)
    {
        // Strict comparison: with the default cutoff 4096, 4095 is a mini-stream position and 4096
        // is not.
        return position < this.miniStreamCutoff;
    }

    internal int GetMiniFatByteLength()
    {
        // Fixed 512 bytes per sector: 3 sectors give 1536 bytes, and counts from 4194304 up
        // overflow int.
        return this.miniFatSectorCount * 512;
    }

    internal ushort flags;

    internal ushort majorVersion;

    internal ushort sectorShift;

    internal ushort miniSectorShift;

    internal int directorySectorCount;

    internal int fatSectorCount;

    internal uint firstDirectorySector;

    internal uint miniStreamCutoff;

    internal uint firstMiniFatSector;

    internal int miniFatSectorCount;

    internal uint firstDifatSector;

    internal int difatSectorCount;
}
