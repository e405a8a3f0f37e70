/*
 * Reads a binary table of pair records and gathers them into a NestedKeyedMap keyed by a first
 * item, where each entry holds a second key and two ImageCounters. ReadRecords reads a header and
 * an offset map, then follows one of two layouts: lists of pairs for each map entry, or a matrix
 * of records addressed through two class maps. Every 16-bit offset stored in the table is relative
 * to the table start. When ReadRecords finishes, the stream is back where it was when the reader
 * was built.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class GeometryRecordReader
{
    private readonly EndianBinaryReader _reader;
    private readonly long _baseOffset;
    /// <summary>
    /// Captured at construction, not when ReadRecords runs; ReadRecords seeks back to this position
    /// when it is done.
    /// </summary>
    private readonly long _savedPosition;
    private readonly List<long> _offsets;
    /// <summary>
    /// GetEntries returns this same instance, which stays empty until ReadRecords has run.
    /// </summary>
    private readonly NestedKeyedMap _map = new NestedKeyedMap();

    public GeometryRecordReader(EndianBinaryReader container, long offsetListBase, long offset)
    {
        _reader = container;
        _savedPosition = _reader.GetBaseStream().Position;
        _baseOffset = offsetListBase;
        _offsets = new List<long> { offset };
    }

    public GeometryRecordReader(EndianBinaryReader container, long offsetListBase, List<long> offsets)
    {
        _reader = container;
        _savedPosition = _reader.GetBaseStream().Position;
        _baseOffset = offsetListBase;
        _offsets = offsets;
    }

    public NestedKeyedMap GetEntries()
    {
        return this._map;
    }

    public void ReadRecords()
    {
        this._reader.GetBaseStream().Position = this._baseOffset + this._offsets[0];
        // The header holds the layout selector and the offset of the offset map, then two flag
        // words. These name the fields of the first and second counter record in each pair, and
        // only their low bytes are kept.
        short num = this._reader.ReadInt16();
        ulong num2 = this._reader.ReadUInt16();
        AttributeFlags2 quadType = (AttributeFlags2)(byte)this._reader.ReadInt16();
        AttributeFlags2 quadType2 = (AttributeFlags2)(byte)this._reader.ReadInt16();
        long num3 = (long)num2;
        OffsetMapReader node = new OffsetMapReader(this._reader, this._baseOffset + this._offsets[0] + num3);
        node.ReadTable();
        if (num == 1)
        {
            // The count is capped by the map's size, so a stored count of 5 with 3 map entries
            // reads only 3 sets.
            int num4 = Math.Min((int)this._reader.ReadInt16(), Enumerable.Count(node.GetOffsetMap()));
            uint num5 = 0U;
            while ((long)num5 < (long)num4)
            {
                long num6 = this._reader.ReadUInt16();
                long position = this._reader.GetBaseStream().Position;
                // A set's pairs are stored at another offset, so the loop seeks there and then
                // returns to read the next set offset.
                this._reader.GetBaseStream().Position = this._baseOffset + this._offsets[0] + num6;
                uint num7 = this._reader.ReadUInt16();
                for (uint num8 = 0U; num8 < num7; num8 += 1U)
                {
                    ushort key = this._reader.ReadUInt16();
                    ImageCounters bounding = this.ReadCounters(quadType);
                    ImageCounters bounding2 = this.ReadCounters(quadType2);
                    Span3 signature = new Span3(key, bounding, bounding2);
                    // Pairs of the i-th set are filed under the i-th offset map entry.
                    this._map.AddEntry(node.GetOffsetMap()[(int)num5], signature);
                }
                this._reader.GetBaseStream().Position = position;
                num5 += 1U;
            }
        }
        else
        {
            long num9 = this._reader.ReadUInt16();
            IndexMapBuilder node2 = new IndexMapBuilder(this._reader, this._baseOffset + this._offsets[0] + num9);
            node2.Build();
            long num10 = this._reader.ReadUInt16();
            IndexMapBuilder node3 = new IndexMapBuilder(this._reader, this._baseOffset + this._offsets[0] + num10);
            node3.Build();
            uint num11 = this._reader.ReadUInt16();
            uint num12 = this._reader.ReadUInt16();
            long classCount1 = Enumerable.Count(node2.Map());
            long classCount2 = Enumerable.Count(node3.Map());
            for (uint num13 = 0U; num13 < num11; num13 += 1U)
            {
                for (uint num14 = 0U; num14 < num12; num14 += 1U)
                {
                    // Both records are read for every cell, whether the cell is used or not, so
                    // the stream stays aligned; 2 rows and 3 columns give 6 cells read in
                    // row-major order.
                    ImageCounters bounding3 = this.ReadCounters(quadType);
                    ImageCounters bounding4 = this.ReadCounters(quadType2);
                    // A cell is used only if its row and column lie within the class maps and at
                    // least one of its records holds data. It then adds one entry for every
                    // pairing of a row-class member with a column-class member.
                    if ((long)num13 < classCount1 && (long)num14 < classCount2 && (!bounding3.IsEmpty() || !bounding4.IsEmpty()))
                    {
                        int num15 = 0;
                        while ((long)num15 < (long)node2.Map()[(int)num13].Count)
                        {
                            for (int i = 0; i < node3.Map()[(int)num14].Count; i++)
                            {
                                Span3 signature3 = new Span3(node3.Map()[(int)num14][i], bounding3, bounding4);
                                this._map.AddEntry(node2.Map()[(int)num13][num15], signature3);
                            }
                            num15++;
                        }
                    }
                }
            }
        }
        this._reader.GetBaseStream().Position = this._savedPosition;
    }

    /// <summary>
    /// Reads one field per set flag in a fixed order that matches the stream layout: four 16-bit
    /// values, then four packed tables. With no flags set, nothing is read.
    /// </summary>
    private ImageCounters ReadCounters(AttributeFlags2 flags)
    {
        ImageCounters bounding = new ImageCounters();
        if ((flags & AttributeFlags2.PointCount) != AttributeFlags2.None)
        {
            bounding.SetPointCount(this._reader.ReadInt16());
        }
        if ((flags & AttributeFlags2.RowCount) != AttributeFlags2.None)
        {
            bounding.SetRowCount(this._reader.ReadInt16());
        }
        if ((flags & AttributeFlags2.LastIndex) != AttributeFlags2.None)
        {
            bounding.SetLastIndex(this._reader.ReadInt16());
        }
        if ((flags & AttributeFlags2.ColumnCount) != AttributeFlags2.None)
        {
            bounding.SetColumnCount(this._reader.ReadInt16());
        }
        if ((flags & AttributeFlags2.TagIndexes) != AttributeFlags2.None)
        {
            bounding.SetTagIndexes(this.ReadPackedValues());
        }
        if ((flags & AttributeFlags2.TagOffsets) != AttributeFlags2.None)
        {
            bounding.SetTagOffsets(this.ReadPackedValues());
        }
        if ((flags & AttributeFlags2.TagLengths) != AttributeFlags2.None)
        {
            bounding.SetTagLengths(this.ReadPackedValues());
        }
        if ((flags & AttributeFlags2.TagFlags) != AttributeFlags2.None)
        {
            bounding.SetTagFlags(this.ReadPackedValues());
        }
        return bounding;
    }

    private Dictionary<uint, int> ReadPackedValues()
    {
        Dictionary<uint, int> dictionary = null;
        long num = this._reader.ReadUInt16();
        long position = this._reader.GetBaseStream().Position;
        // The packed table sits at a 16-bit offset from the table start. The saved position is
        // restored afterwards, so the caller's reads continue right after that offset.
        this._reader.GetBaseStream().Position = this._baseOffset + this._offsets[0] + num;
        uint num2 = this._reader.ReadUInt16();
        uint num3 = this._reader.ReadUInt16();
        // Any mode other than the three listed yields null, and the position is still restored.
        BitPackingMode packingMode = (BitPackingMode)this._reader.ReadUInt16();
        if (packingMode == BitPackingMode.TwoBits || packingMode == BitPackingMode.FourBits || packingMode == BitPackingMode.EightBits)
        {
            dictionary = new Dictionary<uint, int>();
            // Bits per value are 2 raised to the mode's numeric value, values per word are 16
            // divided by that, and the mask has that many low bits set. Mode value 2 gives 4 bits,
            // 4 values per word and mask 15, so the word 0x1234 yields 4, 3, 2, 1.
            int num4 = (int)Math.Pow(2.0, (double)(int)packingMode);
            int num5 = 16 / num4;
            int num6 = (int)(Math.Pow(2.0, (double)num4) - 1.0);
            uint num7 = num2;
            do
            {
                uint num8 = this._reader.ReadUInt16();
                for (int i = 0; i < num5; i++)
                {
                    // Stops after last minus first plus one values. With first 10, last 14 and 4
                    // values per word, two words are read and the second gives only key 14.
                    if (dictionary.Count > (long)(num3 - num2))
                    {
                        break;
                    }
                    int num9 = (int)((long)(num8 >> i * num4) & num6);
                    dictionary.Add(num7++, num9);
                }
            }
            while (num7 <= num3);
        }
        this._reader.GetBaseStream().Position = position;
        return dictionary;
    }
}
