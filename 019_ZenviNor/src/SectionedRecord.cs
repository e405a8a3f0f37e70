/*
 * Reads and writes a binary record made of a fixed header (two 16-bit versions, flags, GUIDs, a
 * section count and table offsets) followed by one or two section tables. Each table holds a
 * 32-bit base field, an entry count, that many pairs of 32-bit values, section data handled by
 * SectionHeader6.ReadSection, and then entries whose type and relative position come from those
 * pairs. Read checks counts and seek targets against the stream length before using them. Write
 * emits the layout in order and then seeks back to patch sizes, table positions and entry offsets,
 * so its stream must be seekable and must start at the header. A second table exists only when the
 * section count is exactly 2.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class SectionedRecord
{
    private ushort majorVersion;
    private ushort minorVersion;
    private uint flags;
    private Guid primaryGuid;
    /// <summary>
    /// Only the value 2 turns on the secondary GUID, offset and table in both Read and Write; any
    /// other value means one table.
    /// </summary>
    private uint sectionCount;
    private Guid tableGuid;
    /// <summary>
    /// Read adds this to each record's PivotY to locate entries; Write overwrites it with the
    /// actual start position of the primary table.
    /// </summary>
    private uint tableOffset;
    private Guid secondaryGuid;
    /// <summary>
    /// Left at its previous or default value when the section count is not 2.
    /// </summary>
    private uint secondaryOffset;
    private SectionHeader6 primaryTable;
    private SectionHeader6 secondaryTable;

    public ushort GetMajorVersion()
    {
        return majorVersion;
    }

    public void SetMajorVersion(ushort value)
    {
        majorVersion = value;
    }

    public ushort GetMinorVersion()
    {
        return minorVersion;
    }

    public void SetMinorVersion(ushort value)
    {
        minorVersion = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public Guid GetPrimaryGuid()
    {
        return primaryGuid;
    }

    public void SetPrimaryGuid(Guid value)
    {
        primaryGuid = value;
    }

    public uint GetSectionCount()
    {
        return sectionCount;
    }

    public void SetSectionCount(uint value)
    {
        sectionCount = value;
    }

    public Guid GetTableGuid()
    {
        return tableGuid;
    }

    public void SetTableGuid(Guid value)
    {
        tableGuid = value;
    }

    public uint GetTableOffset()
    {
        return tableOffset;
    }

    public void SetTableOffset(uint value)
    {
        tableOffset = value;
    }

    public Guid GetSecondaryGuid()
    {
        return secondaryGuid;
    }

    public void SetSecondaryGuid(Guid value)
    {
        secondaryGuid = value;
    }

    public uint GetSecondaryOffset()
    {
        return secondaryOffset;
    }

    public void SetSecondaryOffset(uint value)
    {
        secondaryOffset = value;
    }

    public SectionHeader6 GetPrimaryTable()
    {
        return primaryTable;
    }

    public void SetPrimaryTable(SectionHeader6 value)
    {
        primaryTable = value;
    }

    public SectionHeader6 GetSecondaryTable()
    {
        return secondaryTable;
    }

    public void SetSecondaryTable(SectionHeader6 value)
    {
        secondaryTable = value;
    }

    /// <summary>
    /// The header fields are read in the same order Write emits them. The primary table is read
    /// straight after the header, with no seek, so it must follow the header directly, which is
    /// where Write places it.
    /// </summary>
    public void Read(BinaryReader reader)
    {
        SetMajorVersion(reader.ReadUInt16());
        SetMinorVersion(reader.ReadUInt16());
        SetFlags(reader.ReadUInt32());
        SetPrimaryGuid(new Guid(reader.ReadBytes(16)));
        SetSectionCount(reader.ReadUInt32());
        SetTableGuid(new Guid(reader.ReadBytes(16)));
        SetTableOffset(reader.ReadUInt32());
        if (GetSectionCount() == 2)
        {
            SetSecondaryGuid(new Guid(reader.ReadBytes(16)));
            SetSecondaryOffset(reader.ReadUInt32());
        }

        var primary = new SectionHeader6();
        primary.SetBaseOffset(reader.ReadUInt32());
        primary.SetEntryCount(reader.ReadUInt32());
        SetPrimaryTable(primary);
        // Checks that the pair list fits in the remaining bytes before the loop, so a corrupt
        // count fails with InvalidDataException instead of running off the stream.
        EnsureEntriesAvailable(reader, GetPrimaryTable().GetEntryCount());

        for (var i = 0; i < GetPrimaryTable().GetEntryCount(); ++i)
        {
            var pivot = new PivotHolder();
            pivot.SetPivotX(reader.ReadUInt32());
            pivot.SetPivotY(reader.ReadUInt32());
            GetPrimaryTable().GetRecords().Add(pivot);
        }

        // Entries are parsed after ReadSection, and each takes its version from the table's
        // header.
        GetPrimaryTable().ReadSection((int) GetTableOffset(), reader);

        // Each entry sits at table offset plus PivotY, and PivotX picks its kind in ReadEntry;
        // SeekWithin rejects positions beyond the stream.
        for (var index = 0; index < GetPrimaryTable().GetEntryCount(); ++index)
        {
            SeekWithin(reader.BaseStream, (long) GetTableOffset() + GetPrimaryTable().GetRecords()[index].GetPivotY());
            GetPrimaryTable().GetLinks().Add(ReadEntry(GetPrimaryTable().GetRecords()[index].GetPivotX(), GetPrimaryTable().GetHeader().GetVersion(), reader));
        }

        if (GetSectionCount() != 2u)
        {
            return;
        }

        // Unlike the primary table, the secondary table is reached by an explicit seek to its
        // stored offset.
        SeekWithin(reader.BaseStream, (long) GetSecondaryOffset());
        var secondary = new SectionHeader6();
        secondary.SetBaseOffset(reader.ReadUInt32());
        secondary.SetEntryCount(reader.ReadUInt32());
        SetSecondaryTable(secondary);
        EnsureEntriesAvailable(reader, GetSecondaryTable().GetEntryCount());
        for (var i = 0; i < GetSecondaryTable().GetEntryCount(); ++i)
        {
            var pivot = new PivotHolder();
            pivot.SetPivotX(reader.ReadUInt32());
            pivot.SetPivotY(reader.ReadUInt32());
            GetSecondaryTable().GetRecords().Add(pivot);
        }

        GetSecondaryTable().ReadSection((int) GetSecondaryOffset(), reader);

        for (var index = 0; index < GetSecondaryTable().GetEntryCount(); ++index)
        {
            SeekWithin(reader.BaseStream, (long) GetSecondaryOffset() + GetSecondaryTable().GetRecords()[index].GetPivotY());
            GetSecondaryTable().GetLinks().Add(ReadEntry(GetSecondaryTable().GetRecords()[index].GetPivotX(), GetSecondaryTable().GetHeader().GetVersion(), reader));
        }
    }

    /// <summary>
    /// Values written in the first pass are placeholders where patching follows: each table's base
    /// field, the two header offsets and each record's second word. The tail of this method
    /// overwrites them once the real positions are known.
    /// </summary>
    public void Write(BinaryWriter writer)
    {
        writer.Write(GetMajorVersion());
        writer.Write(GetMinorVersion());
        writer.Write(GetFlags());
        var primaryId = GetPrimaryGuid();
        writer.Write(primaryId.ToByteArray());
        writer.Write(GetSectionCount());
        var tableId = GetTableGuid();
        writer.Write(tableId.ToByteArray());
        writer.Write(GetTableOffset());
        if (GetSectionCount() == 2u)
        {
            var secondaryId = GetSecondaryGuid();
            writer.Write(secondaryId.ToByteArray());
            writer.Write(GetSecondaryOffset());
        }

        // Records where this table and each of its records and entries start, so the patch pass
        // can compute sizes and relative offsets.
        var primaryOffsets = new OffsetTable();
        primaryOffsets.SetPosition((int) writer.BaseStream.Position);
        writer.Write(GetPrimaryTable().GetBaseOffset());
        writer.Write(GetPrimaryTable().GetEntryCount());
        for (var i = 0; i < GetPrimaryTable().GetEntryCount(); ++i)
        {
            primaryOffsets.GetItemOffsets().Add(writer.BaseStream.Position);
            GetPrimaryTable().GetRecords()[i].Save(writer);
        }

        for (var i = 0; i < GetPrimaryTable().GetEntryCount(); ++i)
        {
            primaryOffsets.GetValueOffsets().Add(writer.BaseStream.Position);
            GetPrimaryTable().GetLinks()[i].Save(writer);
        }

        // Measured from the table start to the end of the last entry, before any secondary table
        // is written, so it excludes that table.
        var primarySize = (int) (writer.BaseStream.Position - primaryOffsets.GetPosition());
        var secondaryOffsets = new OffsetTable();
        if (GetSectionCount() == 2u)
        {
            secondaryOffsets.SetPosition((int) writer.BaseStream.Position);
            writer.Write(GetSecondaryTable().GetBaseOffset());
            writer.Write(GetSecondaryTable().GetEntryCount());
            for (var i = 0; i < GetSecondaryTable().GetRecords().Count; ++i)
            {
                secondaryOffsets.GetItemOffsets().Add(writer.BaseStream.Position);
                GetSecondaryTable().GetRecords()[i].Save(writer);
            }

            for (var i = 0; i < GetSecondaryTable().GetEntryCount(); ++i)
            {
                secondaryOffsets.GetValueOffsets().Add(writer.BaseStream.Position);
                GetSecondaryTable().GetLinks()[i].Save(writer);
            }

            var secondarySize = (int) (writer.BaseStream.Position - secondaryOffsets.GetPosition());
            // The secondary size goes at the table start, over the base offset field,
            // as the primary size does.
            writer.Seek(secondaryOffsets.GetPosition(), SeekOrigin.Begin);
            writer.Write(secondarySize);
        }

        // The primary size goes over the table's base field, as the secondary size does above.
        writer.Seek(primaryOffsets.GetPosition(), SeekOrigin.Begin);
        writer.Write(primarySize);
        // 44 is 2+2+4+16+4+16 bytes, the position of the table-offset field in the header.
        var headerOffset = 44;
        writer.Seek(headerOffset, SeekOrigin.Begin);
        writer.Write(primaryOffsets.GetPosition());
        if (GetSectionCount() == 2u)
        {
            // 44+4+16 = 64 skips the table offset and the secondary GUID to reach the
            // secondary-offset field.
            writer.Seek(headerOffset + 4 + 16, SeekOrigin.Begin);
            writer.Write(secondaryOffsets.GetPosition());
        }

        // Patches the word 4 bytes into each saved record, where Read expects PivotY, with the
        // entry's position relative to the table start; for example, a table at 200 with an entry
        // at 260 stores 60.
        for (var i = 0; i < GetPrimaryTable().GetRecords().Count; ++i)
        {
            writer.Seek((int) primaryOffsets.GetItemOffsets()[i] + 4, SeekOrigin.Begin);
            writer.Write((int) (primaryOffsets.GetValueOffsets()[i] - primaryOffsets.GetPosition()));
        }

        if (GetSecondaryTable() != null)
        {
            for (var i = 0; i < GetSecondaryTable().GetRecords().Count; ++i)
            {
                writer.Seek((int) secondaryOffsets.GetItemOffsets()[i] + 4, SeekOrigin.Begin);
                writer.Write((int) (secondaryOffsets.GetValueOffsets()[i] - secondaryOffsets.GetPosition()));
            }
        }
    }

    /// <summary>
    /// Each pair entry needs 8 bytes; for example, 100 bytes left allows at most 12 entries, using
    /// integer division.
    /// </summary>
    private static void EnsureEntriesAvailable(BinaryReader reader, long entryCount)
    {
        var available = reader.BaseStream.Length - reader.BaseStream.Position;
        if (entryCount < 0 || entryCount > available / 8)
        {
            throw new InvalidDataException("Entry count exceeds the size of the section.");
        }
    }

    /// <summary>
    /// A position equal to the stream length is accepted, which places the stream at its end.
    /// </summary>
    private static void SeekWithin(Stream stream, long position)
    {
        if (position < 0 || position > stream.Length)
        {
            throw new InvalidDataException("Section offset lies outside the stream.");
        }

        stream.Seek(position, SeekOrigin.Begin);
    }

    /// <summary>
    /// Type 0 yields a string table block loaded with the table version; any other type reads a
    /// 16-bit key, reads and discards the next 16-bit word, and loads whatever serializer the
    /// factory creates for that key and version.
    /// </summary>
    private IAttributeHolder ReadEntry(uint entryType, int version, BinaryReader reader)
    {
        if (entryType == 0)
        {
            var block = new StringTableBlock(version);
            ((IBinarySerializable) block).Load(reader);
            return block;
        }
        var key = (ItemKey) reader.ReadUInt16();
        reader.ReadUInt16();
        var serializer = ((IEntityGroup) SerializerFactory2.Current().CreateSerializer(key, version, false));
        serializer.Load(reader);
        return serializer;
    }

    /// <summary>
    /// Holds the positions Write collects during its first pass: the table start, then the start of
    /// each record and of each entry, in the same index order.
    /// </summary>
    private sealed class OffsetTable
    {
        private int position;
        private List<long> itemOffsets;
        private List<long> valueOffsets;

        public OffsetTable()
        {
            SetValueOffsets(new List<long>());
            SetItemOffsets(new List<long>());
        }

        public int GetPosition()
        {
            return position;
        }

        public void SetPosition(int value)
        {
            position = value;
        }

        public List<long> GetItemOffsets()
        {
            return itemOffsets;
        }

        public void SetItemOffsets(List<long> value)
        {
            itemOffsets = value;
        }

        public List<long> GetValueOffsets()
        {
            return valueOffsets;
        }

        public void SetValueOffsets(List<long> value)
        {
            valueOffsets = value;
        }
    }
}
