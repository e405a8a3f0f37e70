/*
 * Reads and writes the fixed header of a structured storage file, field by field in one order.
 * Reserved and constant slots are skipped on read and written as constants on save. A new header
 * starts with set defaults, while the reading constructor checks the leading signature and rejects
 * major versions above 3. The header also answers whether a stream length reaches the mini-stream
 * cutoff and how many bytes the mini FAT sectors span.
 */
using System;
using System.IO;

[CodecMarker]
internal sealed class CompoundFileHeader
{
    internal ushort minorVersion;
    internal ushort majorVersion;
    internal ushort sectorShift;
    internal ushort miniSectorShift;
    internal int fatSectorCount;
    internal int firstDirectorySector;
    internal uint transactionSignature;
    internal uint miniStreamCutoff;
    internal uint firstMiniFatSector;
    internal int miniFatSectorCount;
    internal uint firstDifatSector;
    internal int difatSectorCount;

    internal CompoundFileHeader()
    {
        this.minorVersion = (ushort)33;
        this.majorVersion = (ushort)3;
        this.sectorShift = (ushort)9;
        this.miniSectorShift = (ushort)6;
        this.miniStreamCutoff = 4096U;
    } // .ctor

    /// <summary>
    /// Reads must follow Save's order exactly. Each discarded read consumes a slot that Save writes
    /// as a constant or zero.
    /// </summary>
    internal CompoundFileHeader(BinaryReader reader)
    {
        if (reader.ReadInt64() != -2226271756974174256L)
            throw new InvalidOperationException("This is not a structured storage file.");
        reader.ReadBytes(16);
        this.minorVersion = reader.ReadUInt16();
        this.majorVersion = reader.ReadUInt16();
        if ((int)this.majorVersion > 3)
            throw new NotSupportedException("This structured storage version is not supported.");
        reader.ReadUInt16();
        this.sectorShift = reader.ReadUInt16();
        this.miniSectorShift = reader.ReadUInt16();
        reader.ReadUInt16();
        reader.ReadUInt32();
        this.fatSectorCount = reader.ReadInt32();
        this.firstDirectorySector = reader.ReadInt32();
        this.transactionSignature = reader.ReadUInt32();
        reader.ReadUInt32();
        this.miniStreamCutoff = reader.ReadUInt32();
        this.firstMiniFatSector = reader.ReadUInt32();
        this.miniFatSectorCount = reader.ReadInt32();
        this.firstDifatSector = reader.ReadUInt32();
        this.difatSectorCount = reader.ReadInt32();
    } // .ctor

    internal void Save(BinaryWriter writer) {
        writer.Write(-2226271756974174256L);
        writer.Write(new byte[16]);
        writer.Write(minorVersion);
        writer.Write(majorVersion);
        writer.Write((ushort)65534);
        writer.Write(sectorShift);
        writer.Write(miniSectorShift);
        writer.Write((short)0);
        writer.Write(0);
        writer.Write(fatSectorCount);
        writer.Write(firstDirectorySector);
        writer.Write(transactionSignature);
        writer.Write(0);
        writer.Write(miniStreamCutoff);
        writer.Write(firstMiniFatSector);
        writer.Write(miniFatSectorCount);
        writer.Write(firstDifatSector);
        writer.Write(difatSectorCount);
    } // Save

    /// <summary>
    /// The cutoff itself counts as large: with the default of 4096, a length of 4096 is large and
    /// 4095 is not.
    /// </summary>
    internal bool IsLargeStream(long length) => length >= (long)this.miniStreamCutoff;

    /// <summary>
    /// Uses 512 bytes per sector, so 3 mini FAT sectors give 1536 bytes.
    /// </summary>
    internal int GetMiniFatByteLength() => this.miniFatSectorCount * 512;
}
