/*
 * Reads a block-structured binary package from a stream, using the base reader's block count stu,
 * its value stx and the raw block accessor sty. The constructor checks the header block and then
 * runs four steps in a fixed order. DecodeContent joins the content blocks into Bytes,
 * ReadSections types the trailing section blocks, ReadTables parses the mapping, entry, value and
 * sheet-range tables, and SplitBlocks slices Bytes into Blocks and Strings. That order is
 * required: SplitBlocks needs Bytes, SectionOffsets, Mappings and Entries from the earlier steps.
 * Every block read is stored in stw under its own index as a typed record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class IPackage : BinaryReaderBase
{
    /// <summary>
    /// The decoded content of blocks 1 through aloe, concatenated. DecodeContent fills it and
    /// SplitBlocks slices it.
    /// </summary>
    public byte[] Bytes;
    public FileHeader Header;
    public BlockDecoder Decoder;
    public OffsetTable SectionOffsets;
    public StringTable Catalog;
    public string[] Labels;
    public List<EntryRange> Mappings;
    public List<EntryInfo> Entries;
    public List<ValueInfo> Values;
    public List<SheetRange> Records;
    /// <summary>
    /// Holds one assembled buffer per mapping, built by SplitBlocks. EntryInfo.bhld indexes into
    /// this list.
    /// </summary>
    public List<byte[]> Blocks = new List<byte[]>();
    /// <summary>
    /// Holds the UTF-8 text of each section after the first, in section order.
    /// </summary>
    public List<string> Strings = new List<string>();

    public IPackage(Stream stream) : base(stream)
    {
        // With no blocks nothing is parsed and stw is left unassigned here.
        if (stu > 0)
        {
            stw = new BinaryRecord[(int)stu];
            // Parsing happens only when stx equals the expected pooled string.
            if (stx == StringPool.Lookup(-187822551))
            {
                Header = new FileHeader(sty(0u));
                stw[0] = Header;
                // Header field alok must equal 65001 and alom must equal 8. A mismatch raises a
                // file-format error, and for alom the actual value is appended to the message.
                if (Header.alok != 65001u)
                {
                    throw new FormulaException(ErrorKind.FileFormat, StringPool.Lookup(-187836502));
                }
                if (Header.alom != 8u)
                {
                    throw new FormulaException(ErrorKind.FileFormat, StringPool.Lookup(-187836485) + Header.alom.ToString());
                }
                DecodeContent();
                ReadSections();
                ReadTables();
                SplitBlocks();
                // Blocks that no step claimed are wrapped as plain BinaryRecord, so every slot
                // ends up non-null.
                for (int i = 0; i < stu; i++)
                {
                    if (stw[i] == null)
                    {
                        stw[i] = new BinaryRecord(sty((uint)i));
                    }
                }
            }
        }
    }

    public string GetName()
    {
        return Header.alod;
    }

    public string GetDescription()
    {
        // Returns the value under key 100 in the header's property map, or an empty string when
        // there is none. The cast expects that value to be a string.
        if (Header.alpa.bqxd.ContainsKey(100))
        {
            return (string)Header.alpa.bqxd[100];
        }
        return string.Empty;
    }

    private void DecodeContent()
    {
        ushort compression = Header.alof;
        // Header alof selects the decoder. A value of 2 uses est, 17480 builds a BlockChain from
        // aloz blocks starting at aloy, and any other value is rejected.
        if (compression == 2)
        {
            Decoder = new est();
        }
        else if (compression == 17480)
        {
            // The chain needs at least one block and must end within the package. For example,
            // aloy = 10 and aloz = 3 over 12 blocks fails because 13 > 12. The sum is formed in
            // long so it cannot wrap.
            if (Header.aloz == 0u || (long)Header.aloy + (long)Header.aloz > (long)stu)
            {
                throw new FormulaException(ErrorKind.FileFormat, "Package data is out of range.");
            }
            byte[] block = sty(Header.aloy);
            BlockChain chain = new BlockChain(block);
            // The first chain block is stored as qe and each following one as bzt, each in its own
            // slot.
            stw[(int)Header.aloy] = new qe(block);
            for (uint i = 0u; i < Header.aloz - 1u; i++)
            {
                block = sty(Header.aloy + i + 1u);
                chain.cbmy(block);
                stw[(int)(Header.aloy + i) + 1] = new bzt(block);
            }
            Decoder = chain;
        }
        else
        {
            throw new FormulaException(ErrorKind.FileFormat, StringPool.Lookup(-187836514));
        }

        // Bit 0 of aloh marks a final padding trailer, and every set bit above it adds one
        // size-trailer layer. For aloh = 7 (binary 111), hasTrailer is true and layers is 2.
        bool hasTrailer = (Header.aloh & 1) > 0;
        int layers = 0;
        for (ushort bits = Header.aloh; bits > 1; bits >>= 1)
        {
            if ((bits & 2) > 0)
            {
                layers++;
            }
        }
        ByteBuffer3 buffer = new ByteBuffer3(128);
        // Content blocks are numbered 1 through aloe, since block 0 is the header. Each one is
        // stripped, decoded and appended in order.
        for (int i = 0; i < Header.aloe; i++)
        {
            stw[i + 1] = new BinaryBlob(sty((uint)(i + 1)));
            foreach (byte value in Decoder.avge(StripTrailers(sty((uint)(i + 1)), layers, hasTrailer)))
            {
                buffer.WriteByte(value);
            }
        }
        Bytes = buffer.ToArray(true);
    }

    private byte[] StripTrailers(byte[] data, int layers, bool hasTrailer)
    {
        // Each layer's size sits in the last four bytes, 7 bits per byte. A byte with the high bit
        // set restarts the value, so only the bytes from the last such byte count. Tail bytes 0x81
        // 0x05 give (1 << 7) | 5 = 133, and 133 bytes are cut from the end.
        for (int layer = 0; layer < layers; layer++)
        {
            int size = 0;
            for (int i = Math.Max(data.Length - 4, 0); i < data.Length; i++)
            {
                if ((data[i] & 128) != 0)
                {
                    size = 0;
                }
                size = size << 7 | data[i] & 127;
            }
            // A size larger than the data is a format error rather than a negative copy length.
            CheckRange(0L, (long)size, (long)data.Length);
            data = BinaryUtil.CopyRange(data, 0L, (long)(data.Length - size));
        }
        if (hasTrailer)
        {
            CheckRange(0L, 1L, (long)data.Length);
            // The low two bits of the last byte give the padding length minus one, so between 1
            // and 4 bytes are removed. A last byte of 0x06 removes 3.
            int padding = (data[data.Length - 1] & 3) + 1;
            CheckRange(0L, (long)padding, (long)data.Length);
            data = BinaryUtil.CopyRange(data, 0L, (long)(data.Length - padding));
        }
        return data;
    }

    private static void CheckRange(long offset, long length, long total)
    {
        // Rejects negative values and ranges that run past total. The length is checked against
        // total - offset, so offset + length is never formed and cannot overflow. Offset 5 with
        // length 3 passes against total 8, while length 4 fails.
        if (offset < 0L || length < 0L || offset > total || length > total - offset)
        {
            throw new FormulaException(ErrorKind.FileFormat, "Package data is out of range.");
        }
    }

    private void ReadSections()
    {
        // Blocks from aloo to the end are section records. Each one is retyped when its axtx kind
        // matches a pooled name, or wrapped as EncodedBlock when DetectFileType recognises its
        // axty payload. If several blocks share a kind, the last one is kept in SectionOffsets or
        // Catalog.
        for (int i = (int)Header.aloo; i < stu; i++)
        {
            stw[i] = new BinaryRecord(sty((uint)i));
            string kind = stw[i].axtx;
            if (kind == StringPool.Lookup(-187836808))
            {
                stw[i] = new OffsetTable(stw[i]);
                SectionOffsets = (OffsetTable)stw[i];
            }
            else if (kind == StringPool.Lookup(-187836851))
            {
                stw[i] = new StringTable(stw[i]);
                Catalog = (StringTable)stw[i];
            }
            else if (kind == StringPool.Lookup(-187745009))
            {
                stw[i] = new PackedResource(stw[i]);
            }
            else
            {
                string fileType = BinaryUtil.DetectFileType(stw[i].axty);
                if (fileType != null)
                {
                    stw[i] = new EncodedBlock(stw[i], fileType);
                }
            }
        }
    }

    private Hashtable LoadStringMap(uint start, IndexedTableReader reader)
    {
        Hashtable map = new Hashtable();
        int offset = 0;
        // String blocks follow directly after the index block and its bvmt table blocks. Block i
        // adds its keys shifted by i * 65536, so key 5 in the second block becomes 65541 and keys
        // from different blocks stay distinct. A repeated key keeps the later string.
        for (uint i = 0u; i < reader.bcmk.bvmm; i++)
        {
            uint index = start + reader.bcmk.bvmt + 1u + i;
            StringTable2 table = new StringTable2(sty(index));
            stw[(int)index] = table;
            foreach (int key in table.admy.Keys)
            {
                map[key + offset] = table.admy[key];
            }
            offset += 65536;
        }
        return map;
    }

    private void ReadTables()
    {
        // A start of uint.MaxValue means the table is absent, and its list stays null.
        if (Header.alos != uint.MaxValue)
        {
            Mappings = new List<EntryRange>();
            IndexedTableReader reader = new IndexedTableReader(sty(Header.alos), StringPool.Lookup(-187836842));
            stw[(int)Header.alos] = reader;
            // The index header is parsed first because each TableBlock is built from this reader
            // and read through it.
            reader.ParseHeader();
            for (uint i = 0u; i < reader.bcmk.bvmt; i++)
            {
                TableBlock block = new TableBlock(sty(Header.alos + i + 1u), reader);
                block.aicx();
                stw[(int)(Header.alos + i) + 1] = block;
                for (int j = 0; j < block.aicu.Length; j++)
                {
                    // Item 1 of each row carries the mapping. Values 0, 2 and 3 become the
                    // EntryRange fields, following the row key from aicu.
                    IntList values = (IntList)block.aict[j][1];
                    Mappings.Add(new EntryRange(block.aicu[j], values[0], values[2], values[3]));
                }
            }
        }

        if (Header.alor != uint.MaxValue)
        {
            Entries = new List<EntryInfo>();
            IndexedTableReader reader = new IndexedTableReader(sty(Header.alor), StringPool.Lookup(-187836883));
            stw[(int)Header.alor] = reader;
            reader.ParseHeader();
            // Name fields in rows are keys into this map, and a key that is not present gives a
            // null name.
            Hashtable names = LoadStringMap(Header.alor, reader);
            for (uint i = 0u; i < reader.bcmk.bvmt; i++)
            {
                TableBlock block = new TableBlock(sty(Header.alor + i + 1u), reader);
                stw[(int)(Header.alor + i) + 1] = block;
                block.aicx();
                for (int j = 0; j < block.aicu.Length; j++)
                {
                    IntList values = (IntList)block.aict[j][2];
                    Entries.Add(new EntryInfo(block.aicu[j], (string)names[values[0]], values[1], values[2], values[3], values[4]));
                }
            }
        }

        if (Header.alot != uint.MaxValue)
        {
            Values = new List<ValueInfo>();
            IndexedTableReader reader = new IndexedTableReader(sty(Header.alot), StringPool.Lookup(-187836872));
            stw[(int)Header.alot] = reader;
            reader.ParseHeader();
            Hashtable names = LoadStringMap(Header.alot, reader);
            for (uint i = 0u; i < reader.bcmk.bvmt; i++)
            {
                TableBlock block = new TableBlock(sty(Header.alot + i + 1u), reader);
                stw[(int)(Header.alot + i) + 1] = block;
                block.aicx();
                for (int j = 0; j < block.aicu.Length; j++)
                {
                    IntList values = (IntList)block.aict[j][1];
                    Values.Add(new ValueInfo(block.aicu[j], (string)names[values[0]], values[1]));
                }
            }
        }

        if (Header.aloq != uint.MaxValue)
        {
            Records = new List<SheetRange>();
            IndexedTableReader reader = new IndexedTableReader(sty(Header.aloq), StringPool.Lookup(-187836918));
            stw[(int)Header.aloq] = reader;
            reader.ParseHeader();
            Hashtable names = LoadStringMap(Header.aloq, reader);
            for (uint i = 0u; i < reader.bcmk.bvmt; i++)
            {
                TableBlock block = new TableBlock(sty(Header.aloq + i + 1u), reader);
                stw[(int)(Header.aloq + i) + 1] = block;
                block.aicx();
                // Unlike the other tables, this loop runs over aict. Only the first entry of each
                // row is read, because of the break at the end of the foreach.
                for (int j = 0; j < block.aict.Length; j++)
                {
                    SheetRange range = new SheetRange();
                    range.bljo = block.aicu[j];
                    foreach (DictionaryEntry entry in block.aict[j])
                    {
                        IntList values = (IntList)entry.Value;
                        range.endRow = values[0];
                        range.endColumn = values[1];
                        range.sheetName = (string)names[values[2]];
                        range.flags = values[3];
                        // With non-zero flags, 7 items carry blju and then the start row and
                        // column. 9 items add the extern sheet and name indexes before the start
                        // cell, and 8 items skip item 4. Any other count leaves those fields at
                        // their defaults.
                        if (range.flags > 0)
                        {
                            switch (values.GetCount())
                            {
                                case 7:
                                    range.blju = values[4];
                                    range.startRow = values[5];
                                    range.startColumn = values[6];
                                    break;
                                case 9:
                                    range.blju = values[4];
                                    range.externSheetIndex = values[5];
                                    range.nameIndex = values[6];
                                    range.startRow = values[7];
                                    range.startColumn = values[8];
                                    break;
                                case 8:
                                    range.blju = values[5];
                                    range.startRow = values[6];
                                    range.startColumn = values[7];
                                    break;
                            }
                        }
                        else
                        {
                            // Without flags there is no blju. 6 items put the start cell at 4 and
                            // 5, 7 items skip item 4, 8 items add the extern sheet and name
                            // indexes first, and 9 items do the same after skipping item 4.
                            switch (values.GetCount())
                            {
                                case 6:
                                    range.startRow = values[4];
                                    range.startColumn = values[5];
                                    break;
                                case 7:
                                    range.startRow = values[5];
                                    range.startColumn = values[6];
                                    break;
                                case 8:
                                    range.externSheetIndex = values[4];
                                    range.nameIndex = values[5];
                                    range.startRow = values[6];
                                    range.startColumn = values[7];
                                    break;
                                case 9:
                                    range.externSheetIndex = values[5];
                                    range.nameIndex = values[6];
                                    range.startRow = values[7];
                                    range.startColumn = values[8];
                                    break;
                            }
                        }
                        break;
                    }
                    Records.Add(range);
                }
            }
        }
    }

    private void SplitBlocks()
    {
        uint[] lengths;
        byte[] content;
        if (SectionOffsets == null)
        {
            // Without an offset table the whole of Bytes is the content section. lengths then has
            // a single element, so no strings are extracted below.
            lengths = new uint[1];
            content = Bytes;
        }
        else
        {
            uint[] offsets = SectionOffsets.Offsets;
            lengths = new uint[offsets.Length];
            // Section i runs from offsets[i] to offsets[i+1], and the last section runs to the end
            // of Bytes. Offsets {0, 100, 130} over 150 bytes give lengths 100, 30 and 20.
            for (int i = 0; i < lengths.Length - 1; i++)
            {
                CheckRange((long)offsets[i], (long)offsets[i + 1] - (long)offsets[i], (long)Bytes.Length);
                lengths[i] = offsets[i + 1] - offsets[i];
            }
            CheckRange((long)offsets[offsets.Length - 1], 0L, (long)Bytes.Length);
            lengths[offsets.Length - 1] = (uint)Bytes.Length - offsets[offsets.Length - 1];
            // Only the first section holds mapped content.
            content = BinaryUtil.CopyRange(Bytes, (long)offsets[0], (long)lengths[0]);
        }

        int entryIndex = 0;
        // Each mapping gives a base range, bxxd start and bxxe length, plus a count bxxc of
        // entries stored right after it. entryIndex walks Entries across all mappings, so Entries
        // must list those entries in the same order.
        foreach (EntryRange range in Mappings ?? new List<EntryRange>())
        {
            CheckRange((long)range.bxxd, (long)range.bxxe, (long)content.Length);
            int position = range.bxxd + range.bxxe;
            byte[] block = BinaryUtil.CopyRange(content, (long)range.bxxd, (long)range.bxxe);
            for (int i = 0; i < range.bxxc; i++)
            {
                EntryInfo entry = Entries[entryIndex];
                CheckRange((long)position, (long)entry.bhlb, (long)content.Length);
                byte[] part = BinaryUtil.CopyRange(content, (long)position, (long)entry.bhlb);
                // The entry records where its bytes lie in the content and which Blocks index it
                // joins. The buffer being built is added at Blocks.Count.
                entry.bhlc = position;
                entry.bhld = Blocks.Count;
                position += entry.bhlb;
                byte[] merged = new byte[block.Length + part.Length];
                block.CopyTo(merged, 0);
                // The buffer grows by the entry's length, and the entry's bytes are placed at bhkx
                // relative to the mapping start.
                part.CopyTo(merged, entry.bhkx - range.bxxd);
                block = merged;
                entryIndex++;
            }
            Blocks.Add(block);
        }

        for (int i = 1; i < lengths.Length; i++)
        {
            // Each section after the first becomes one UTF-8 string.
            Strings.Add(Encoding.UTF8.GetString(BinaryUtil.CopyRange(Bytes, (long)SectionOffsets.Offsets[i], (long)lengths[i])));
        }
    }
}
