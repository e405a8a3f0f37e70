/*
 * Reads and writes a sector allocation table whose 32-bit entries are kept in the inherited
 * WriterBase2 list. LoadSectorTable follows the master table to each table sector and reads its
 * entries. WriteSectorTables writes the entries and marker entries, pads to a sector boundary, and
 * then passes the first sector and the table sector count to WriteMasterTable. FloatPoint2
 * converts implicitly to and from NonNegativePair.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
internal sealed class CompoundFileWriter : WriterBase2 {
    private readonly Stream stream;
    private readonly FileLayout layout;
    internal CompoundFileWriter(Stream stream, FileLayout layout) {
        this.stream = stream;
        this.layout = layout;
    }
    internal void LoadSectorTable() {
        uint sectorIndex;
        int entryIndex;
        byte[] sectorBytes;
        BinaryReader reader;
        WriterBase2 masterTable = SectorWriter.ReadMasterTable(stream, layout.FatSectorCount, layout.FirstDifatSector, layout.DifatSectorCount);
        sectorBytes = new byte[512];
        reader = new BinaryReader(new MemoryStream(sectorBytes), Encoding.Unicode);
        for (sectorIndex = 0u; sectorIndex < layout.FatSectorCount; sectorIndex++) {
            // Each master-table entry is a sector number, which is turned into a byte offset
            // before the 512-byte read.
            stream.Position = SectorConverter.SectorToOffset(masterTable[sectorIndex], true);
            StreamUtil.ReadAtMost(stream, sectorBytes, 0, 512);
            // All sectors share one buffer and reader, so the reader is rewound before it parses
            // the sector's 128 four-byte entries.
            reader.BaseStream.Position = 0L;
            for (entryIndex = 0; entryIndex < 128; entryIndex++) {
                Add(reader.ReadUInt32());
            }
        }
    }
    /// <summary>
    /// Conditional removes calls to this method unless DEBUG is defined where the call is made.
    /// </summary>
    [Conditional("DEBUG")]
    internal void WriteDebugDump() {
        StreamWriter writer = new StreamWriter(StringTable2.Lookup(-2076747158));
        try {
            for (uint index = 0u; index < GetCount(); index++) {
                writer.WriteLine(string.Format(StringTable2.Lookup(-2076747109), (object)index, (object)this[index], (object)this[index]));
            }
        } finally {
            ((IDisposable)writer).Dispose();
        }
    }
    internal void WriteSectorTables() {
        int fatSectorCount, tableSectorCount;
        BinaryWriter writer;
        int entryCount, i, difatSectorCount, j, k;
        MemoryStream entries = ToMemoryStream();
        writer = new BinaryWriter(stream, Encoding.Unicode);
        // The sector is taken before writing, so the master table points at the sector where the
        // entries begin.
        uint firstSector = SectorConverter.OffsetToSector(stream.Position, true);
        entryCount = GetCount();
        fatSectorCount = MathUtil.DivideRoundUp((long)entryCount, 128);
        // The second pass adds entries for the table's own sectors. For example, 128 entries fit
        // in one sector, but 128 + 1 need two.
        fatSectorCount = MathUtil.DivideRoundUp((long)(entryCount + fatSectorCount), 128);
        // GetBuffer may include unused capacity, so only Length bytes are written.
        stream.Write(entries.GetBuffer(), 0, (int)entries.Length);
        for (i = 0; i < fatSectorCount; i++) {
            writer.Write(4294967293u);
        }
        tableSectorCount = MathUtil.DivideRoundUp((long)(entryCount + fatSectorCount), 128);
        // Past 109 table sectors, the excess is divided by 127 and rounded up to give the extra
        // sectors, and the table is resized to hold their entries. Example: 14000 entries give
        // 110, then 111 table sectors and 1 extra sector, and 14112 entries still fit in 111.
        if (tableSectorCount > 109) {
            difatSectorCount = MathUtil.DivideRoundUp((long)(tableSectorCount - 109), 127);
            tableSectorCount = MathUtil.DivideRoundUp((long)(entryCount + fatSectorCount + difatSectorCount), 128);
            for (j = fatSectorCount; j < tableSectorCount; j++) {
                writer.Write(4294967293u);
            }
            for (k = 0; k < difatSectorCount; k++) {
                writer.Write(4294967292u);
            }
        }
        layout.FatSectorCount = tableSectorCount;
        SectorConverter.PadToSector(writer);
        SectorWriter.WriteMasterTable(stream, firstSector, tableSectorCount, layout);
    }
}
internal struct FloatPoint2 {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Scalar X;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Scalar Y;
    public static implicit operator FloatPoint2(NonNegativePair pair) {
        return new FloatPoint2(){X = (Scalar)pair.GetX(), Y = (Scalar)pair.GetY()};
    }
    public static implicit operator NonNegativePair(FloatPoint2 point) {
        return new NonNegativePair((float)point.X, (float)point.Y);
    }
}
