/// <summary>
/// Holds a table of fixed-size binary records as a record count, a reserved count, a record size
/// and one raw byte array, and converts between that array and typed arrays. Each typed constructor
/// sizes the table through the private constructor and serializes its items into the byte array
/// with a BinaryWriter. The matching Read* method parses the bytes back. ReadFields and WriteFields
/// move a 6-byte header plus the bytes, and do nothing when the table's length is zero. PackOffset
/// and UnpackOffset store a marked flag in the sign bit for values from 0 to 127.
/// </summary>
internal sealed class RecordTable : TableBase
{
    private int recordCount;

    /// <summary>
    /// Set equal to recordCount by the typed constructors and otherwise only read and written
    /// through the header.
    /// </summary>
    private int reservedCount;

    private int recordSize;

    /// <summary>
    /// Holds recordCount * recordSize bytes; it stays null for a table read with zero length.
    /// </summary>
    private byte[] data;

    internal RecordTable(int tag, int length)
        : base(tag, length)
    {
    }

    /// <summary>
    /// Length is the 6-byte header plus the record bytes, e.g. 3 gradient stops of 8 bytes give 6 +
    /// 24 = 30.
    /// </summary>
    private RecordTable(int tag, int count, int size)
        : base(tag, ComputeLength(count, size))
    {
        recordCount = count;
        reservedCount = count;
        recordSize = size;
        data = new byte[recordSize * recordCount];
    }

    internal RecordTable(int tag, GradientStopInfo[] stops)
        : this(tag, stops.Length, 8)
    {
        // The MemoryStream wraps the preallocated array and is not expandable, so the writes fill
        // the array in place and must total exactly count * size bytes.
        using (global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream(data))
        {
            global::System.IO.BinaryWriter writer = new global::System.IO.BinaryWriter(stream);
            for (int i = 0; i < stops.Length; i++)
            {
                // Each stop is a 4-byte packed color followed by a 4-byte position, giving the
                // 8-byte record size.
                writer.Write(ColorPalette.PackColor(stops[i].Color));
                writer.Write(stops[i].Position);
            }
        }
    }

    internal RecordTable(int tag, DimensionSet[] dimensions)
        : this(tag, dimensions.Length, 12)
    {
        using (global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream(data))
        {
            global::System.IO.BinaryWriter writer = new global::System.IO.BinaryWriter(stream);
            for (int i = 0; i < dimensions.Length; i++)
            {
                // Three 4-byte values per record, giving 12 bytes.
                writer.Write(dimensions[i].Width);
                writer.Write(dimensions[i].Height);
                writer.Write(dimensions[i].Depth);
            }
        }
    }

    internal RecordTable(int tag, CoordinatePair[] pairs)
        : this(tag, pairs.Length, 8)
    {
        using (global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream(data))
        {
            global::System.IO.BinaryWriter writer = new global::System.IO.BinaryWriter(stream);
            for (int i = 0; i < pairs.Length; i++)
            {
                // Two packed offsets of 4 bytes each, giving 8 bytes; ReadIndexPairs reads this
                // layout back when the record size is 8.
                writer.Write(PackOffset(pairs[i].GetX()));
                writer.Write(PackOffset(pairs[i].GetY()));
            }
        }
    }

    internal RecordTable(int tag, FlagHolder[] holders)
        : this(tag, holders.Length, 8)
    {
        using (global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream(data))
        {
            global::System.IO.BinaryWriter writer = new global::System.IO.BinaryWriter(stream);
            for (int i = 0; i < holders.Length; i++)
            {
                // 1 + 1 + 2 + 2 + 2 bytes, giving 8; the three 16-bit values are truncated by the
                // short casts.
                writer.Write((byte)holders[i].Kind);
                writer.Write((byte)holders[i].Flags);
                writer.Write((short)holders[i].Position);
                writer.Write((short)holders[i].Limit);
                writer.Write((short)holders[i].Extent);
            }
        }
    }

    internal RecordTable(int tag, StyleFlags[] styles)
        : this(tag, styles.Length, 36)
    {
        using (global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream(data))
        {
            global::System.IO.BinaryWriter writer = new global::System.IO.BinaryWriter(stream);
            for (int i = 0; i < styles.Length; i++)
            {
                // Nine 4-byte values (bitmask, two offsets, six borders), giving 36 bytes in the
                // order ReadFlagRecords expects.
                writer.Write(styles[i].ToBitmask());
                writer.Write(styles[i].FirstOffset.ToRaw());
                writer.Write(styles[i].SecondOffset.ToRaw());
                writer.Write(styles[i].TopBorder.GetValue());
                writer.Write(styles[i].BottomBorder.GetValue());
                writer.Write(styles[i].LeftBorder.GetValue());
                writer.Write(styles[i].RightBorder.GetValue());
                writer.Write(styles[i].HorizontalBorder.GetValue());
                writer.Write(styles[i].VerticalBorder.GetValue());
            }
        }
    }

    internal RecordTable(int tag, ProtectionKey[] keys)
        : this(tag, keys.Length, 16)
    {
        using (global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream(data))
        {
            global::System.IO.BinaryWriter writer = new global::System.IO.BinaryWriter(stream);
            for (int i = 0; i < keys.Length; i++)
            {
                ProtectionKey key = keys[i];
                // Four packed offsets of 4 bytes, giving 16 bytes.
                writer.Write(PackOffset(key.First));
                writer.Write(PackOffset(key.Second));
                writer.Write(PackOffset(key.Third));
                writer.Write(PackOffset(key.Fourth));
            }
        }
    }

    internal RecordTable(int tag, int[] values)
        : this(tag, values.Length, 4)
    {
        using (global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream(data))
        {
            global::System.IO.BinaryWriter writer = new global::System.IO.BinaryWriter(stream);
            for (int i = 0; i < values.Length; i++)
            {
                writer.Write(values[i]);
            }
        }
    }

    internal RecordTable(int tag, PathSegment3[] segments)
        : this(tag, segments.Length, 2)
    {
        using (global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream(data))
        {
            global::System.IO.BinaryWriter writer = new global::System.IO.BinaryWriter(stream);
            for (int i = 0; i < segments.Length; i++)
            {
                // Each segment is stored as its 16-bit index; ReadShortIndices maps it back
                // through ConnectorIndexer.
                int index = ConnectorIndexer.GetIndex(segments[i]);
                writer.Write((ushort)index);
            }
        }
    }

    private static int ComputeLength(int count, int size)
    {
        // The 6 bytes are the three 16-bit header fields written by WriteFields.
        return 6 + count * size;
    }

    internal override void ReadFields(global::System.IO.BinaryReader reader)
    {
        // A zero-length table has no header or data, so the fields keep their defaults.
        if (GetLength() == 0)
        {
            return;
        }
        recordCount = reader.ReadUInt16();
        reservedCount = reader.ReadUInt16();
        recordSize = reader.ReadUInt16();
        // A stored record size of 65520 is read as 4, which sends such tables down the 16-bit path
        // in ReadIndexPairs.
        if (recordSize == 65520)
        {
            recordSize = 4;
        }
        data = reader.ReadBytes(recordCount * recordSize);
    }

    internal override void WriteFields(global::System.IO.BinaryWriter writer)
    {
        if (GetLength() == 0)
        {
            return;
        }
        // Written as signed shorts but read back as UInt16, so values up to 65535 round-trip
        // unchanged.
        writer.Write((short)recordCount);
        writer.Write((short)reservedCount);
        writer.Write((short)recordSize);
        writer.Write(data);
    }

    internal GradientStopInfo[] ReadRangeRecords()
    {
        // An empty table gives null rather than an empty array, as in every reader except
        // ReadQuadRecords.
        if (recordCount == 0)
        {
            return null;
        }
        using global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream(data);
        global::System.IO.BinaryReader reader = new global::System.IO.BinaryReader(stream);
        GradientStopInfo[] result = new GradientStopInfo[recordCount];
        for (int i = 0; i < result.Length; i++)
        {
            GradientStopInfo stop = new GradientStopInfo();
            stop.Color = ColorPalette.UnpackColor(reader.ReadInt32());
            stop.Position = reader.ReadInt32();
            result[i] = stop;
        }
        return result;
    }

    internal DimensionSet[] ReadTripleRecords()
    {
        if (recordCount == 0)
        {
            return null;
        }
        using global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream(data);
        global::System.IO.BinaryReader reader = new global::System.IO.BinaryReader(stream);
        DimensionSet[] result = new DimensionSet[recordCount];
        for (int i = 0; i < result.Length; i++)
        {
            DimensionSet dimension = new DimensionSet();
            dimension.Width = reader.ReadInt32();
            dimension.Height = reader.ReadInt32();
            dimension.Depth = reader.ReadInt32();
            result[i] = dimension;
        }
        return result;
    }

    internal CoordinatePair[] ReadIndexPairs()
    {
        if (recordCount == 0)
        {
            return null;
        }
        using global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream(data);
        global::System.IO.BinaryReader reader = new global::System.IO.BinaryReader(stream);
        CoordinatePair[] result = new CoordinatePair[recordCount];
        // The record size chooses the layout: 4 means two unsigned 16-bit values per pair, 8 means
        // two packed offsets, and any other size throws InvalidOperationException.
        switch (recordSize)
        {
            case 4:
                {
                    for (int i = 0; i < result.Length; i++)
                    {
                        int first = reader.ReadUInt16();
                        int second = reader.ReadUInt16();
                        result[i] = new CoordinatePair(first, second);
                    }
                    break;
                }

            case 8:
                {
                    for (int i = 0; i < result.Length; i++)
                    {
                        int packedFirst = reader.ReadInt32();
                        int packedSecond = reader.ReadInt32();
                        result[i] = new CoordinatePair(UnpackOffset(packedFirst), UnpackOffset(packedSecond));
                    }
                    break;
                }

            default:
                throw new global::System.InvalidOperationException(StringTable2.Lookup(-2076329935));
        }
        return result;
    }

    internal StyleFlags[] ReadFlagRecords()
    {
        if (recordCount == 0)
        {
            return null;
        }
        using global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream(data);
        global::System.IO.BinaryReader reader = new global::System.IO.BinaryReader(stream);
        StyleFlags[] result = new StyleFlags[recordCount];
        for (int i = 0; i < result.Length; i++)
        {
            StyleFlags style = new StyleFlags();
            // Bits 0 to 5 and bit 13 are flags, and bits 7 to 12 mark the six borders. For
            // example, bits = 2080 (2048 + 32) sets IsHeaderRow and marks TopBorder.
            int bits = reader.ReadInt32();
            style.IsCompact = (bits & 8192) != 0;
            style.IsHeaderRow = (bits & 32) != 0;
            style.IsFirstColumn = (bits & 16) != 0;
            style.IsLastColumn = (bits & 8) != 0;
            style.IsLastRow = (bits & 4) != 0;
            style.IsBandedRows = (bits & 2) != 0;
            style.IsBandedColumns = (bits & 1) != 0;
            // The two offsets are always read as marked, whatever the bitmask holds.
            style.FirstOffset = new OffsetValue(ReadBorderLine(reader, true).GetValue());
            style.SecondOffset = new OffsetValue(ReadBorderLine(reader, true).GetValue());
            style.TopBorder = ReadBorderLine(reader, (bits & 2048) != 0);
            style.BottomBorder = ReadBorderLine(reader, (bits & 4096) != 0);
            style.LeftBorder = ReadBorderLine(reader, (bits & 128) != 0);
            style.RightBorder = ReadBorderLine(reader, (bits & 256) != 0);
            style.HorizontalBorder = ReadBorderLine(reader, (bits & 512) != 0);
            style.VerticalBorder = ReadBorderLine(reader, (bits & 1024) != 0);
            result[i] = style;
        }
        return result;
    }

    private static BorderLine2 ReadBorderLine(global::System.IO.BinaryReader reader, bool isMarked)
    {
        return new BorderLine2(reader.ReadInt32(), isMarked);
    }

    internal ProtectionKey[] ReadQuadRecords()
    {
        // Checks the record size rather than the count, and returns an empty array instead of
        // null.
        if (recordSize == 0)
        {
            return new ProtectionKey[0];
        }
        using global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream(data);
        ProtectionKey[] result = new ProtectionKey[recordCount];
        for (int i = 0; i < recordCount; i++)
        {
            // Each new reader shares the one stream, so reading continues where the previous
            // record ended.
            global::System.IO.BinaryReader reader = new global::System.IO.BinaryReader(stream);
            ProtectionKey key = new ProtectionKey();
            key.First = UnpackOffset(reader.ReadInt32());
            key.Second = UnpackOffset(reader.ReadInt32());
            key.Third = UnpackOffset(reader.ReadInt32());
            key.Fourth = UnpackOffset(reader.ReadInt32());
            result[i] = key;
        }
        return result;
    }

    internal static int PackOffset(BorderLine2 line)
    {
        int value = line.GetValue();
        // Only a marked value from 0 to 127 gets the sign bit. Marked 5 becomes int.MinValue | 5 =
        // -2147483643, while marked 200 or unmarked 5 are stored unchanged.
        if (line.IsMarked() && IsSmallValue(value))
        {
            value |= int.MinValue;
        }
        return value;
    }

    internal static BorderLine2 UnpackOffset(int packed)
    {
        // A value with the sign bit set whose low 31 bits are 0 to 127 comes back marked. Anything
        // else, such as -1, comes back unchanged and unmarked.
        if ((packed & int.MinValue) != 0)
        {
            int value = packed & int.MaxValue;
            if (IsSmallValue(value))
            {
                return new BorderLine2(value, true);
            }
        }
        return new BorderLine2(packed, false);
    }

    private static bool IsSmallValue(int value)
    {
        // True for 0 to 127 inclusive and false for any negative value.
        if (value >= 0)
        {
            return value <= 127;
        }
        return false;
    }

    internal FlagHolder[] ReadMetricRecords()
    {
        if (recordCount == 0)
        {
            return null;
        }
        using global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream(data);
        global::System.IO.BinaryReader reader = new global::System.IO.BinaryReader(stream);
        FlagHolder[] result = new FlagHolder[recordCount];
        for (int i = 0; i < result.Length; i++)
        {
            FlagHolder holder = new FlagHolder();
            // Reads the same 8-byte layout the FlagHolder constructor writes: two bytes, then
            // three signed 16-bit values.
            holder.Kind = (ChoiceSetNine)reader.ReadByte();
            holder.Flags = reader.ReadByte();
            holder.Position = reader.ReadInt16();
            holder.Limit = reader.ReadInt16();
            holder.Extent = reader.ReadInt16();
            result[i] = holder;
        }
        return result;
    }

    internal PathSegment3[] ReadShortIndices()
    {
        if (recordCount == 0)
        {
            return null;
        }
        using global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream(data);
        global::System.IO.BinaryReader reader = new global::System.IO.BinaryReader(stream);
        PathSegment3[] result = new PathSegment3[recordCount];
        for (int i = 0; i < result.Length; i++)
        {
            int index = reader.ReadUInt16();
            result[i] = ConnectorIndexer.GetSegment(index);
        }
        return result;
    }

    internal int[] ReadIntArray()
    {
        if (recordCount == 0)
        {
            return null;
        }
        using global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream(data);
        global::System.IO.BinaryReader reader = new global::System.IO.BinaryReader(stream);
        int[] result = new int[recordCount];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = reader.ReadInt32();
        }
        return result;
    }
}
