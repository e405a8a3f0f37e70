/*
 * Parses a section table from a binary reader into two arrays: a counted list of block headers,
 * each an offset, count and size, then a counted list of record headers, each a start, length and
 * stride. Visit reads both lists in one pass and only then replaces the stored arrays, and
 * GetAppInfoData identifies the table as EntityCode.SectionTable.
 */
using System.Collections.Generic;

internal sealed class SectionTable : AppInfoWriterBase
{
    private BlockHeader[] _blocks;

    private RecordHeader[] _records;

    public override EntityCode GetAppInfoData()
    {
        return EntityCode.SectionTable;
    }

    public BlockHeader[] GetBlocks()
    {
        return _blocks;
    }

    public void SetBlocks(BlockHeader[] value)
    {
        _blocks = value;
    }

    public RecordHeader[] GetRecords()
    {
        return _records;
    }

    public void SetRecords(RecordHeader[] value)
    {
        _records = value;
    }

    public override void Visit(ByteStreamReader2 reader, ReferenceReader2.ReaderContext context)
    {
        // Each count is a 32-bit value followed by 4 skipped bytes; a count of zero yields an
        // empty array, not null.
        uint blockCount = reader.ReadUInt32();
        reader.Skip(4);

        var blocks = new List<BlockHeader>();
        // Each block entry is three 32-bit fields, 12 bytes, read in the order offset, count,
        // size, so reordering the setter calls would put values into the wrong fields.
        for (uint index = 0; index < blockCount; index++)
        {
            var block = new BlockHeader();
            block.SetOffset(reader.ReadUInt32());
            block.SetCount(reader.ReadUInt32());
            block.SetSize(reader.ReadUInt32());
            blocks.Add(block);
        }

        // 8 bytes separate the block list from the record count; with 2 blocks and 1 record, Visit
        // consumes 8 + 24 + 8 + 8 + 12 = 60 bytes.
        reader.Skip(8);

        uint recordCount = reader.ReadUInt32();
        reader.Skip(4);

        var records = new List<RecordHeader>();
        for (uint index = 0; index < recordCount; index++)
        {
            var record = new RecordHeader();
            record.SetStart(reader.ReadUInt32());
            record.SetLength(reader.ReadUInt32());
            record.SetStride(reader.ReadUInt32());
            records.Add(record);
        }

        // Assigning only after both loops means an exception partway through leaves the previously
        // stored arrays in place.
        SetBlocks(blocks.ToArray());
        SetRecords(records.ToArray());
    }

    public sealed class RecordHeader
    {
        private uint _start;

        private uint _length;

        private uint _stride;

        public uint GetStart()
        {
            return _start;
        }

        public void SetStart(uint value)
        {
            _start = value;
        }

        public uint GetLength()
        {
            return _length;
        }

        public void SetLength(uint value)
        {
            _length = value;
        }

        public uint GetStride()
        {
            return _stride;
        }

        public void SetStride(uint value)
        {
            _stride = value;
        }
    }

    public sealed class BlockHeader
    {
        private uint _offset;

        private uint _count;

        private uint _size;

        public uint GetOffset()
        {
            return _offset;
        }

        public void SetOffset(uint value)
        {
            _offset = value;
        }

        public uint GetCount()
        {
            return _count;
        }

        public void SetCount(uint value)
        {
            _count = value;
        }

        public uint GetSize()
        {
            return _size;
        }

        public void SetSize(uint value)
        {
            _size = value;
        }
    }
}
