/*
 * Rebuilds font tables from a compressed container. CopyFields reads the fixed header, and ReadTag
 * reads each directory record with its varint lengths. ReadBlock then walks the data with one
 * shared position, copying plain tables and handing the element table to ReadSymbols. ReadSymbols
 * splits that table into back-to-back sub-streams through BitstreamReader, keeps one cursor per
 * stream in ReadCursors, and parses each row as a simple, composite or empty element. BuildOutputs
 * re-encodes the elements through WriteStreams and replaces the element table and offset table
 * entries. ElementTable carries state from ReadBlock and ReadSymbols to BuildOutputs, so
 * BuildOutputs must run after every field has gone through ReadBlock.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal abstract class BinaryDecoder
{
    /// <summary>
    /// String ids of the names for type codes 0 to 62. SetTagName indexes this array with the low
    /// six bits of the tag byte; code 63 reads the name from the stream instead.
    /// </summary>
    private static readonly int[] TagNameIds =
    {
        1523050791, 1523050792, 1523050781, 1523050758, 1523050763, 1523034400, 1523051004, 1523050977,
        1523050986, 1523050975, 1523050944, 1523050933, 1523050942, 1523050915, 1523050900, 1523050905,
        1523050882, 1523050554, 1523050543, 1523050512, 1523050501, 1523050510, 1523050739, 1523050724,
        1523050729, 1523050616, 1523050605, 1523050582, 1523050587, 1523050615, 1523050572, 1522892761,
        1522892738, 1522892727, 1522892728, 1522892717, 1522892694, 1522883547, 1522883425, 1522883423,
        1523051358, 1523051331, 1523050706, 1522883392, 1522883381, 1523050695, 1522883390, 1522883348,
        1522883353, 1522892699, 1522883330, 1523050696, 1522883542, 1523050685, 1523050662, 1523050667,
        1522883532, 1522883514, 1523051360, 1523050625, 1523050634, 1523050652, 1522892684
    };

    /// <summary>
    /// Shared parse state: ReadBlock and ReadSymbols fill it, and BuildOutputs checks and consumes
    /// it. Nothing here assigns it, so a subclass must set it before the first ReadBlock.
    /// </summary>
    protected ElementTable Table;

    protected BinaryDecoder()
    {
    }

    /// <summary>
    /// Reads the 44-byte fixed header: field sizes 4, 4, 2, 2, 4, 4, 2, 2, then five 4-byte fields.
    /// Each read advances the reader, so the calls must stay in this order.
    /// </summary>
    public static void CopyFields(BigEndianReader5 reader, ValueHolder output)
    {
        output.SetFlavor(reader.ReadUInt32());
        output.SetLength(reader.ReadUInt32());
        output.SetNumTables(reader.ReadUInt16());
        output.SetReserved(reader.ReadUInt16());
        output.SetTotalSfntSize(reader.ReadUInt32());
        output.SetValue(reader.ReadUInt32());
        output.SetMajorVersion(reader.ReadUInt16());
        output.SetMinorVersion(reader.ReadUInt16());
        output.SetMetaOffset(reader.ReadUInt32());
        output.SetMetaLength(reader.ReadUInt32());
        output.SetMetaOriginalLength(reader.ReadUInt32());
        output.SetPrivateOffset(reader.ReadUInt32());
        output.SetPrivateLength(reader.ReadUInt32());
    }

    /// <summary>
    /// Reads one directory record: a tag byte, an optional four-character name, a varint length
    /// and, when HasExtraSize holds, a second varint length. A malformed varint throws
    /// ParseException4 with the table name.
    /// </summary>
    protected FieldInfo2 ReadTag(BigEndianReader5 reader)
    {
        FieldInfo2 field = new FieldInfo2();
        field.SetTagType(reader.ReadByte());
        // Must run before HasExtraSize, which compares the name. For type code 63 it also consumes
        // four bytes, which is why the varints are read after it.
        SetTagName(reader, field);

        uint value;
        if (!ReadVarint(reader, out value))
        {
            throw new ParseException4(string.Format(StringTable.GetString(1522877172), field.GetName()));
        }
        field.SetSize(value);

        if (field.HasExtraSize())
        {
            if (!ReadVarint(reader, out value))
            {
                throw new ParseException4(string.Format(StringTable.GetString(1522877122), field.GetName()));
            }
            field.SetExtraSize(value);
        }

        return field;
    }

    /// <summary>
    /// Consumes one table's bytes at position and advances it, so callers must pass fields in
    /// directory order with the same position variable. Plain tables are copied out with their
    /// length and checksum. Tables with an extra size are skipped by that size after any special
    /// case is recorded in Table. index is the field's slot in the directory, kept for
    /// BuildOutputs.
    /// </summary>
    protected TrueTypeFontWriter.TableEntry ReadBlock(byte[] data, FieldInfo2 field, int index, ref int position)
    {
        TrueTypeFontWriter.TableEntry entry = new TrueTypeFontWriter.TableEntry();
        entry.Name = field.GetName();

        if (!field.HasExtraSize())
        {
            // With data.Length 1000 and position 900, only sizes up to 100 pass. The uint compare
            // keeps a huge size from turning negative when cast to int.
            if (position < 0 || position > data.Length || field.GetSize() > (uint)(data.Length - position))
            {
                throw new ParseException4(string.Format("Table {0} extends beyond the end of the font data.", field.GetName()));
            }

            entry.Data = new byte[(int)field.GetSize()];
            Array.Copy(data, position, entry.Data, 0, (int)field.GetSize());
            entry.Length = (uint)entry.Data.Length;
            entry.Checksum = DataBlock4.ComputeChecksum(entry.Data);
            position += (int)field.GetSize();
        }
        else
        {
            string name = field.GetName();
            // The element table is parsed at once. Its entry gets no Data here; BuildOutputs fills
            // it later.
            if (name == StringTable.GetString(1523050944))
            {
                Table.Elements = ReadSymbols(field, data, position, entry);
            }
            else if (name == StringTable.GetString(1523050933))
            {
                // The offset table must have an extra size of zero, because its content is rebuilt
                // from the elements.
                if (field.GetExtraSize() != 0u)
                {
                    throw new ParseException4(string.Format(StringTable.GetString(1522877083), field.GetExtraSize()));
                }
                Table.FieldIndex = index;
            }
            else if (name == StringTable.GetString(1523050758))
            {
                // Only recorded here; BuildOutputs throws for any input that reaches this branch.
                Table.AuxiliaryIndex = index;
                Table.DataOffset = position;
            }

            // Skips the stored bytes: an extra size of 5000 moves position from 200 to 5200.
            // ReadSymbols received its own copy of the position.
            position += (int)field.GetExtraSize();
        }

        return entry;
    }

    /// <summary>
    /// Sums each field's stored length (the extra size when present, else the size) and throws if
    /// the total differs from expectedSize. For example, sizes 12 and 40 plus an extra size of 300
    /// must total exactly 352.
    /// </summary>
    protected void CheckTotalSize(FieldInfo2[] fields, uint expectedSize)
    {
        uint total = 0u;
        foreach (FieldInfo2 field in fields)
        {
            total += !field.HasExtraSize() ? field.GetSize() : field.GetExtraSize();
        }

        if (total != expectedSize)
        {
            throw new ParseException4(string.Format(StringTable.GetString(1522892081), expectedSize, total));
        }
    }

    /// <summary>
    /// Parses the element table. The row count comes from its header, and each row's signed entry
    /// in the offset stream picks the element kind: positive counts are simple, negative ones
    /// composite, and zero is empty. An empty row must not have its bitmap bit set. The header's
    /// child count is saved as Table.Format for BuildOutputs.
    /// </summary>
    protected List<Element2> ReadSymbols(FieldInfo2 field, byte[] data, int position, TrueTypeFontWriter.TableEntry entry)
    {
        BitstreamReader reader = new BitstreamReader(data, position, (int)field.GetExtraSize());
        // One cursor set and one context serve all rows, so each element resumes where the
        // previous one stopped in every sub-stream.
        ReadCursors cursors = new ReadCursors();
        BitstreamReader.ReaderContext context = new BitstreamReader.ReaderContext(reader, cursors);
        List<Element2> elements = new List<Element2>();

        int rowCount = reader.GetRowCount();
        for (int index = 0; index < rowCount; index++)
        {
            short count = reader.ReadOffset(index);
            Element2 element;
            if (count > 0)
            {
                element = new SimpleElement(count);
                ReadSimpleElement(reader, cursors, context, index, element as SimpleElement);
            }
            else if (count < 0)
            {
                element = new CompositeElement(count);
                ReadCompositeElement(reader, cursors, context, index, element as CompositeElement);
            }
            else
            {
                if (reader.TestBit(index))
                {
                    throw new ParseException4(string.Format(StringTable.GetString(1522892252), index));
                }
                element = new SimpleElement(count);
            }

            elements.Add(element);
        }

        Table.Format = reader.GetChildCount();
        return elements;
    }

    /// <summary>
    /// Fills a simple element from several streams. Per-contour point counts come from the value
    /// stream, one flag byte per point from the flag stream, and coordinate bytes and the extra
    /// count from the symbol stream. Bounds come from the bounds stream, or from ComputeBounds when
    /// the bitmap bit is clear.
    /// </summary>
    protected void ReadSimpleElement(BitstreamReader reader, ReadCursors cursors, BitstreamReader.ReaderContext context, int index, SimpleElement element)
    {
        element.Offsets = new ushort[element.Count];
        int pointCount = 0;
        for (int contour = 0; contour < element.Count; contour++)
        {
            ushort contourPoints = ReadPackedCount(new ByteSource(context.ReadValueByte));
            pointCount += contourPoints;
            // Stores the index of each contour's last point: counts 4 and 3 give offsets 3 and 6
            // and a total of 7 points.
            element.Offsets[contour] = (ushort)(pointCount - 1);
        }

        element.Points = new Vertex[pointCount];
        for (int point = 0; point < pointCount; point++)
        {
            byte flag = reader.ReadByte(cursors);
            // The flag decides how many symbol bytes ReadVertex consumes, so flags and points must
            // be read in lockstep.
            ReadVertex(reader, cursors, element, point, flag);
        }

        // Read after the points, because the extra count shares the symbol stream and follows the
        // coordinate bytes.
        ReadElementData(element, context);

        if (reader.TestBit(index))
        {
            element.Bounds = reader.ReadBounds(cursors);
            return;
        }

        element.Bounds = ComputeBounds(element);
    }

    /// <summary>
    /// Reads component records from the extra stream until a flag word lacks bit 5. It then reads
    /// optional extra data and the bounds, which a composite must always have.
    /// </summary>
    protected void ReadCompositeElement(BitstreamReader reader, ReadCursors cursors, BitstreamReader.ReaderContext context, int index, CompositeElement element)
    {
        bool hasData = false;
        ushort flags;
        do
        {
            flags = reader.ReadWord(cursors);
            // Payload size excludes the flag word. It is 2 fixed bytes, plus 4 or 2 depending on
            // bit 0, plus 2, 4 or 8 for the first of bits 3, 6 and 7 that is set. Flags 0x0021
            // give 2 + 4 = 6 bytes and keep the loop going.
            int size = 2;
            if ((flags & 1) != 0)
            {
                size += 4;
            }
            else
            {
                size += 2;
            }

            if ((flags & 8) != 0)
            {
                size += 2;
            }
            else if ((flags & 64) != 0)
            {
                size += 4;
            }
            else if ((flags & 128) != 0)
            {
                size += 8;
            }

            ComponentRecord record = new ComponentRecord();
            record.Flags = flags;
            record.Payload = reader.ReadExtraBytes(cursors, size);
            element.Components.Add(record);

            // Any component with bit 8 set means the element carries extra data.
            if (!hasData && (flags & 256) != 0)
            {
                hasData = true;
            }
        }
        while ((flags & 32) != 0);

        if (hasData)
        {
            ReadElementData(element, context);
        }

        // Composite bounds are never computed, so a clear bitmap bit is an error here.
        if (!reader.TestBit(index))
        {
            throw new ParseException4(string.Format(StringTable.GetString(1522892252), index));
        }

        element.Bounds = reader.ReadBounds(cursors);
    }

    /// <summary>
    /// Decodes one point from its flag byte. A set top bit marks the point off-curve, and the low
    /// seven bits select a coding that takes 1 to 4 symbol bytes. A set sign bit in the code keeps
    /// the value positive; a clear one negates it.
    /// </summary>
    protected void ReadVertex(BitstreamReader reader, ReadCursors cursors, SimpleElement element, int index, byte flag)
    {
        bool isOn = (flag & 128) == 0;
        int code = flag & 127;
        int x = 0;
        int y = 0;

        if (code < 10)
        {
            // Codes 0-9 move only y: code 3 with byte 5 gives 1 * 256 + 5 = 261, positive because
            // bit 0 is set.
            y = ApplySign((code >> 1) * 256 + reader.ReadBytes(cursors, 1)[0], (code & 1) != 0);
        }
        else if (code < 20)
        {
            // Codes 10-19 move only x, with the same layout as codes 0-9.
            int local = code - 10;
            x = ApplySign((local >> 1) * 256 + reader.ReadBytes(cursors, 1)[0], (local & 1) != 0);
        }
        else if (code < 84)
        {
            int local = code - 20;
            byte packed = reader.ReadBytes(cursors, 1)[0];
            // Codes 20-83 pack both 4-bit deltas into one byte. Code 25 (local 5) with byte 0x37
            // gives x = 1 + 0 + 3 = 4 and y = -(1 + 16 + 7) = -24.
            x = ApplySign(1 + (local >> 4) * 16 + ((packed & 240) >> 4), (local & 1) != 0);
            y = ApplySign(1 + ((local >> 2) & 3) * 16 + (packed & 15), (local & 2) != 0);
        }
        else if (code < 120)
        {
            int local = code - 84;
            // Codes 84-119 take one byte per axis. Each has a base of 1 plus a multiple of 256,
            // chosen by local / 12 for x and (local >> 2) % 3 for y.
            x = ApplySign(1 + (local / 12) * 256 + reader.ReadBytes(cursors, 1)[0], (local & 1) != 0);
            y = ApplySign(1 + ((local >> 2) % 3) * 256 + reader.ReadBytes(cursors, 1)[0], (local & 2) != 0);
        }
        else if (code < 124)
        {
            int local = code - 120;
            byte[] bytes = reader.ReadBytes(cursors, 3);
            // Codes 120-123 split three bytes into two 12-bit values; codes 124-127 below use two
            // full 16-bit values.
            x = ApplySign(((bytes[0] << 8) | (bytes[1] & 240)) >> 4, (local & 1) != 0);
            y = ApplySign(((bytes[1] & 15) << 8) + bytes[2], (local & 2) != 0);
        }
        else
        {
            int local = code - 124;
            byte[] bytes = reader.ReadBytes(cursors, 4);
            x = ApplySign((bytes[0] << 8) | bytes[1], (local & 1) != 0);
            y = ApplySign((bytes[2] << 8) | bytes[3], (local & 2) != 0);
        }

        // ComputeBounds treats these values as deltas from the previous point and sums them.
        element.Points[index] = new Vertex((short)x, (short)y, isOn);
    }

    private static int ApplySign(int value, bool positive)
    {
        return positive ? value : -value;
    }

    /// <summary>
    /// Adds up the point deltas into positions and tracks their extremes. Points (1,2) and (3,-5)
    /// give positions (1,2) and (4,-3), and bounds xMin 1, yMin -3, xMax 4, yMax 2. With no points
    /// it returns the starting values 32767 and -32768.
    /// </summary>
    protected BoundingBox ComputeBounds(SimpleElement element)
    {
        short xMin = 32767;
        short yMin = 32767;
        short xMax = -32768;
        short yMax = -32768;
        short x = 0;
        short y = 0;

        foreach (Vertex vertex in element.Points)
        {
            x += vertex.X;
            if (x < xMin)
            {
                xMin = x;
            }
            if (x > xMax)
            {
                xMax = x;
            }

            y += vertex.Y;
            if (y < yMin)
            {
                yMin = y;
            }
            if (y > yMax)
            {
                yMax = y;
            }
        }

        return new BoundingBox(xMin, yMin, xMax, yMax);
    }

    /// <summary>
    /// Cross-checks the parsed tables, then replaces the element table and offset table entries
    /// with re-encoded data. Both names must appear together, Table.Format must be 0 or 1, and the
    /// offset table's recorded size must equal one offset per element plus one. For example, 100
    /// elements in format 0 need 202 bytes. Both names must already be keys in entries.
    /// </summary>
    protected void BuildOutputs(byte[] data, FieldInfo2[] fields, SortedDictionary<string, TrueTypeFontWriter.TableEntry> entries)
    {
        if (Table.Elements != null)
        {
            if (Table.FieldIndex == -1)
            {
                throw new ParseException4(string.Format(StringTable.GetString(1522892199), StringTable.GetString(1523050944), StringTable.GetString(1523050933)));
            }

            if (Table.Format != 0 && Table.Format != 1)
            {
                throw new ParseException4(string.Format(StringTable.GetString(1522891834), Table.Format));
            }

            int offsetSize = Table.Format == 0 ? 2 : 4;
            int expectedSize = (Table.Elements.Count + 1) * offsetSize;
            if (expectedSize != fields[Table.FieldIndex].GetSize())
            {
                throw new ParseException4(string.Format(StringTable.GetString(1522892014), expectedSize, fields[Table.FieldIndex].GetSize()));
            }

            using (MemoryStream symbolStream = new MemoryStream())
            {
                using (MemoryStream offsetStream = new MemoryStream())
                {
                    // The streams are closed before ToArray, which still returns the contents of a
                    // closed MemoryStream.
                    WriteStreams(symbolStream, offsetStream, Table, Table.Elements.Count);
                    offsetStream.Close();
                    symbolStream.Close();

                    TrueTypeFontWriter.TableEntry offsetEntry = entries[StringTable.GetString(1523050933)];
                    TrueTypeFontWriter.TableEntry symbolEntry = entries[StringTable.GetString(1523050944)];

                    offsetEntry.Data = offsetStream.ToArray();
                    offsetEntry.Length = (uint)offsetEntry.Data.Length;
                    // Checksums are recomputed because the data was just rebuilt.
                    offsetEntry.Checksum = DataBlock4.ComputeChecksum(offsetEntry.Data);

                    symbolEntry.Data = symbolStream.ToArray();
                    symbolEntry.Length = (uint)symbolEntry.Data.Length;
                    symbolEntry.Checksum = DataBlock4.ComputeChecksum(symbolEntry.Data);
                }
            }
        }
        else if (Table.FieldIndex != -1)
        {
            throw new ParseException4(string.Format(StringTable.GetString(1522892199), StringTable.GetString(1523050933), StringTable.GetString(1523050944)));
        }

        // Any field with the third special name stops the conversion, since ReadBlock only records
        // where it lies.
        if (Table.AuxiliaryIndex != -1)
        {
            throw new ParseException4(StringTable.GetString(1522891911));
        }
    }

    /// <summary>
    /// Reads the extra count from the symbol stream, then that many bytes from the data stream,
    /// advancing DataCursor. A nonzero count with an empty data stream throws.
    /// </summary>
    protected void ReadElementData(Element2 element, BitstreamReader.ReaderContext context)
    {
        ushort count = ReadPackedCount(new ByteSource(context.ReadSymbolByte));
        element.ExtraCount = count;
        if (count != 0)
        {
            if (context.GetReader().IsEmpty())
            {
                throw new ParseException4(StringTable.GetString(1522892573));
            }

            element.ExtraData = context.GetReader().ReadData(context.GetCursor(), count);
        }
    }

    /// <summary>
    /// Names a field from its type code: codes 0-62 come from TagNameIds, and 63 reads four ASCII
    /// bytes. The code is masked to six bits, so every tag takes one of these paths.
    /// </summary>
    protected void SetTagName(BigEndianReader5 reader, FieldInfo2 field)
    {
        uint typeCode = field.GetTypeCode();
        if (typeCode < TagNameIds.Length)
        {
            field.SetName(StringTable.GetString(TagNameIds[typeCode]));
        }
        else if (typeCode == 63)
        {
            field.SetName(reader.ReadAsciiString(4));
        }
    }

    /// <summary>
    /// Writes each element through the Measure methods and, for each, the offset where it starts,
    /// then a closing offset. Offsets are running sums of earlier lengths: lengths 10, 0 and 14
    /// give offsets 0, 10, 10 and 24.
    /// </summary>
    protected void WriteStreams(Stream symbolStream, Stream offsetStream, ElementTable table, int count)
    {
        int position = 0;
        int length = 0;

        using (ByteSink symbolSink = new ByteSink(symbolStream, false))
        {
            using (ByteSink offsetSink = new ByteSink(offsetStream, false))
            {
                for (int i = 0; i < count; i++)
                {
                    Element2 element = table.Elements[i];
                    // The previous element's length is added before this one is measured, so the
                    // written offset marks where this element begins.
                    position += length;

                    if (element is SimpleElement)
                    {
                        // An empty simple element writes nothing, so it shares the next element's
                        // offset.
                        if (element.Count == 0)
                        {
                            length = 0;
                        }
                        else
                        {
                            length = MeasureSimpleElement(symbolSink, element as SimpleElement);
                        }
                    }
                    else
                    {
                        length = MeasureCompositeElement(symbolSink, element as CompositeElement);
                    }

                    WriteOffset(offsetSink, table.Format, (uint)position);
                }

                // The closing offset marks the end of the last element, giving count + 1 offsets,
                // the number BuildOutputs checked.
                WriteOffset(offsetSink, table.Format, (uint)(position + length));
            }
        }
    }

    /// <summary>
    /// Writes a simple element and returns its byte count. The order is header, contour end
    /// indices, extra count and bytes, one flag byte per point, then every x and every y as 16-bit
    /// values, padded to an even length.
    /// </summary>
    protected int MeasureSimpleElement(ByteSink sink, SimpleElement element)
    {
        int written = MeasureHeader(sink, element);

        int count = element.Count;
        for (int i = 0; i < count; i++)
        {
            written += sink.WriteUInt16(element.Offsets[i]);
        }

        count = element.ExtraCount;
        written += sink.WriteUInt16((ushort)count);
        for (int i = 0; i < count; i++)
        {
            sink.WriteUInt8(element.ExtraData[i]);
            written++;
        }

        foreach (Vertex vertex in element.Points)
        {
            sink.WriteUInt8(EncodeFlag(vertex));
            written++;
        }

        foreach (Vertex vertex in element.Points)
        {
            written += sink.WriteInt16(vertex.X);
        }

        foreach (Vertex vertex in element.Points)
        {
            written += sink.WriteInt16(vertex.Y);
        }

        // Even lengths keep every offset divisible by 2, which format 0 needs because WriteOffset
        // halves it.
        if (written % 2 != 0)
        {
            sink.WriteUInt8(0);
            written++;
        }

        return written;
    }

    /// <summary>
    /// Writes a composite element and returns its byte count. The order is header, then each
    /// component's flag word and payload, then the extra count and bytes when there are any or when
    /// bit 8 requires them, padded to an even length.
    /// </summary>
    protected int MeasureCompositeElement(ByteSink sink, CompositeElement element)
    {
        int written = MeasureHeader(sink, element);

        foreach (ComponentRecord record in element.Components)
        {
            written += sink.WriteUInt16(record.Flags);
            sink.WriteBytes(record.Payload);
            written += record.Payload.Length;
        }

        if (element.ExtraCount != 0 || element.Components.Exists(c => (c.Flags & 256) != 0))
        {
            written += sink.WriteUInt16(element.ExtraCount);
            foreach (byte value in element.ExtraData ?? new byte[0])
            {
                sink.WriteUInt8(value);
                written++;
            }
        }

        if (written % 2 != 0)
        {
            sink.WriteUInt8(0);
            written++;
        }

        return written;
    }

    /// <summary>
    /// Writes the signed count, then the bounds in the order xMin, yMin, xMax, yMax, summing the
    /// sink's returned sizes.
    /// </summary>
    protected int MeasureHeader(ByteSink sink, Element2 element)
    {
        int written = sink.WriteInt16(element.Count);
        written += sink.WriteInt16(element.Bounds.GetXMin());
        written += sink.WriteInt16(element.Bounds.GetYMin());
        written += sink.WriteInt16(element.Bounds.GetXMax());
        written += sink.WriteInt16(element.Bounds.GetYMax());
        return written;
    }

    /// <summary>
    /// Only the on-curve state survives, as bit 0; the flag's coding bits are not kept.
    /// </summary>
    protected byte EncodeFlag(Vertex vertex)
    {
        return (byte)(vertex.IsOn ? 1 : 0);
    }

    /// <summary>
    /// Format 0 stores offset / 2 in 16 bits, so offset 24 becomes 12. Other formats pass the full
    /// value to the sink.
    /// </summary>
    protected void WriteOffset(ByteSink sink, ushort format, uint offset)
    {
        if (format == 0)
        {
            sink.WriteUInt16((ushort)(offset / 2u));
            return;
        }

        sink.WriteOffset(offset);
    }

    protected long GetRemaining(BigEndianReader5 reader)
    {
        return reader.GetLength() - reader.GetPosition();
    }

    /// <summary>
    /// Reads a variable-length count. A first byte of 253 prefixes a 16-bit big-endian value; 255
    /// and 254 add the next byte to 253 and 506; 0-252 stand for themselves. So bytes 255 10 give
    /// 263, 254 10 give 516, and 253 1 2 give 258.
    /// </summary>
    protected ushort ReadPackedCount(BigEndianReader5 reader)
    {
        byte code = reader.ReadByteChecked();
        ushort value;
        if (code == 253)
        {
            value = reader.ReadByteChecked();
            value <<= 8;
            value &= 65280;
            ushort low = reader.ReadByteChecked();
            value |= (ushort)(low & 255);
        }
        else if (code == 255)
        {
            value = reader.ReadByteChecked();
            value += 253;
        }
        else if (code == 254)
        {
            value = reader.ReadByteChecked();
            value += 506;
        }
        else
        {
            value = code;
        }

        return value;
    }

    /// <summary>
    /// Reads a big-endian base-128 number of at most 5 bytes: 7 bits per byte, with the top bit
    /// meaning more bytes follow. It returns false for a leading 0x80 byte, for a value whose next
    /// shift would lose bits, and for 5 bytes that all continue. Bytes 0x81 0x00 give 128.
    /// </summary>
    protected bool ReadVarint(BigEndianReader5 reader, out uint value)
    {
        uint accumulator = 0u;
        value = 0u;
        for (int i = 0; i < 5; i++)
        {
            byte data = reader.ReadByteChecked();
            if (i == 0 && data == 128)
            {
                return false;
            }

            // The mask tests the top 7 bits; if any is set, shifting by 7 would overflow 32 bits.
            if ((accumulator & 4261412864u) != 0u)
            {
                return false;
            }

            accumulator = (accumulator << 7) | (data & 127u);
            if ((data & 128) == 0)
            {
                value = accumulator;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same coding as the reader overload, but fed by a delegate, so a context can draw the bytes
    /// from a chosen sub-stream.
    /// </summary>
    protected ushort ReadPackedCount(ByteSource source)
    {
        byte code = source();
        ushort value;
        if (code == 253)
        {
            value = source();
            value <<= 8;
            value &= 65280;
            ushort low = source();
            value |= (ushort)(low & 255);
        }
        else if (code == 255)
        {
            value = source();
            value += 253;
        }
        else if (code == 254)
        {
            value = source();
            value += 506;
        }
        else
        {
            value = code;
        }

        return value;
    }

    /// <summary>
    /// Same rules as the reader overload, drawing bytes from a delegate.
    /// </summary>
    protected bool ReadVarint(ByteSource source, out uint value)
    {
        uint accumulator = 0u;
        value = 0u;
        for (int i = 0; i < 5; i++)
        {
            byte data = source();
            if (i == 0 && data == 128)
            {
                return false;
            }

            if ((accumulator & 4261412864u) != 0u)
            {
                return false;
            }

            accumulator = (accumulator << 7) | (data & 127u);
            if ((data & 128) == 0)
            {
                value = accumulator;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Element with a negative count; its content is kept as raw component records.
    /// </summary>
    protected sealed class CompositeElement : Element2
    {
        public List<ComponentRecord> Components = new List<ComponentRecord>();

        public CompositeElement(short count) : base(count)
        {
        }
    }

    /// <summary>
    /// One point's x and y delta and its on-curve state.
    /// </summary>
    protected sealed class Vertex
    {
        public short X;

        public short Y;

        public bool IsOn;

        public Vertex(short x, short y, bool isOn)
        {
            X = x;
            Y = y;
            IsOn = isOn;
        }
    }

    /// <summary>
    /// Offsets holds each contour's last point index; Points holds every point in order.
    /// </summary>
    protected sealed class SimpleElement : Element2
    {
        public ushort[] Offsets;

        public Vertex[] Points;

        public SimpleElement(short count) : base(count)
        {
        }
    }

    /// <summary>
    /// Flags is the component's flag word; Payload holds the bytes after it, sized by
    /// ReadCompositeElement.
    /// </summary>
    protected sealed class ComponentRecord
    {
        public ushort Flags;

        public byte[] Payload;

        public ComponentRecord()
        {
        }
    }

    /// <summary>
    /// Reads the element table's header and gives indexed or cursor-based access to its
    /// sub-streams. After a 36-byte header, these lie back to back: offset, value, flag, symbol and
    /// extra streams, then the bitmap, the bounds and the data. Every read seeks first, so reads
    /// from different streams can interleave.
    /// </summary>
    protected sealed class BitstreamReader : IDisposable
    {
        private byte[] _data;

        private int _offset;

        private int _length;

        private bool _disposed;

        private BigEndianReader5 _reader;

        private StreamSource2 _source;

        private float _version;

        private ushort _rowCount;

        private ushort _childCount;

        private uint _offsetStreamSize;

        private uint _valueStreamSize;

        private uint _flagStreamSize;

        private uint _symbolStreamSize;

        private uint _extraStreamSize;

        private uint _boundsStreamSize;

        private uint _dataStreamSize;

        private uint _bitmapSize;

        private int _offsetStreamStart;

        private int _valueStreamStart;

        private int _flagStreamStart;

        private int _symbolStreamStart;

        private int _extraStreamStart;

        private int _bitmapStart;

        private int _boundsStart;

        private int _dataStart;

        public BitstreamReader(byte[] data, int offset, int length)
        {
            _data = data;
            _offset = offset;
            _length = length;
            _source = new ByteArrayStreamSource(data);
            _reader = new BigEndianReader5(_source);
            _reader.Seek(_offset);
            _version = _reader.ReadFixed32();
            _rowCount = _reader.ReadUInt16();
            _childCount = _reader.ReadUInt16();
            _offsetStreamSize = _reader.ReadUInt32();
            _valueStreamSize = _reader.ReadUInt32();
            _flagStreamSize = _reader.ReadUInt32();
            _symbolStreamSize = _reader.ReadUInt32();
            _extraStreamSize = _reader.ReadUInt32();
            _boundsStreamSize = _reader.ReadUInt32();
            _dataStreamSize = _reader.ReadUInt32();
            // Start positions are relative to _offset; the 36-byte header puts the first stream at
            // 36.
            _offsetStreamStart = (int)_reader.GetPosition() - _offset;
            _valueStreamStart = _offsetStreamStart + (int)_offsetStreamSize;
            _flagStreamStart = _valueStreamStart + (int)_valueStreamSize;
            _symbolStreamStart = _flagStreamStart + (int)_flagStreamSize;
            _extraStreamStart = _symbolStreamStart + (int)_symbolStreamSize;
            _bitmapStart = _extraStreamStart + (int)_extraStreamSize;
            // One bit per row, rounded up to whole 32-bit words: 33 rows need 8 bytes, and 32 rows
            // need 4.
            _bitmapSize = (uint)(4d * Math.Floor((_rowCount + 31) / 32d));
            _boundsStart = _bitmapStart + (int)_bitmapSize;
            // The bounds size includes the bitmap, so the bitmap is subtracted to find where the
            // data stream starts.
            _dataStart = _boundsStart + (int)(_boundsStreamSize - _bitmapSize);
        }

        public ushort GetRowCount()
        {
            return _rowCount;
        }

        public ushort GetChildCount()
        {
            return _childCount;
        }

        /// <summary>
        /// Tests only the data stream's declared size.
        /// </summary>
        public bool IsEmpty()
        {
            return _dataStreamSize == 0u;
        }

        public short ReadOffset(int index)
        {
            // Each row has a 2-byte signed entry, read by index rather than by cursor.
            _reader.Seek(_offset + _offsetStreamStart + 2 * index);
            return _reader.ReadInt16();
        }

        /// <summary>
        /// Reads from the value stream at BitCursor and advances it by one.
        /// </summary>
        public byte ReadByteAtCursor(ReadCursors cursors)
        {
            _reader.Seek(_offset + _valueStreamStart + cursors.BitCursor);
            byte value = _reader.ReadByteChecked();
            cursors.BitCursor++;
            return value;
        }

        public byte ReadByte(int index)
        {
            _reader.Seek(_offset + _flagStreamStart + index);
            return _reader.ReadByteChecked();
        }

        public byte ReadByte(ReadCursors cursors)
        {
            byte value = ReadByte(cursors.ByteCursor);
            cursors.ByteCursor++;
            return value;
        }

        /// <summary>
        /// Bits are taken most significant first within each byte: index 10 reads byte 1 and passes
        /// bit position 5.
        /// </summary>
        public bool TestBit(int index)
        {
            int byteIndex = (int)Math.Floor(index / 8d);
            int position = _offset + _bitmapStart + byteIndex;
            _reader.Seek(position);
            byte value = _reader.ReadByteChecked();
            int bit = 7 - index % 8;
            return MathHelpers.TestBit(value, bit);
        }

        /// <summary>
        /// Reads four 16-bit values from the bounds stream and advances BoundsCursor by 8.
        /// </summary>
        public BoundingBox ReadBounds(ReadCursors cursors)
        {
            _reader.Seek(_offset + _boundsStart + cursors.BoundsCursor);
            short xMin = _reader.ReadInt16();
            short yMin = _reader.ReadInt16();
            short xMax = _reader.ReadInt16();
            short yMax = _reader.ReadInt16();
            cursors.BoundsCursor += 8;
            return new BoundingBox(xMin, yMin, xMax, yMax);
        }

        public byte ReadData(int index)
        {
            _reader.Seek(_offset + _dataStart + index);
            return _reader.ReadByteChecked();
        }

        public byte ReadData(ReadCursors cursors)
        {
            _reader.Seek(_offset + _dataStart + cursors.DataCursor);
            byte value = _reader.ReadByteChecked();
            cursors.DataCursor++;
            return value;
        }

        public byte[] ReadData(ReadCursors cursors, int count)
        {
            _reader.Seek(_offset + _dataStart + cursors.DataCursor);
            byte[] bytes = _reader.ReadBytes(count);
            cursors.DataCursor += bytes.Length;
            return bytes;
        }

        public byte[] ReadBytes(ReadCursors cursors, int count)
        {
            _reader.Seek(_offset + _symbolStreamStart + cursors.SymbolCursor);
            byte[] bytes = _reader.ReadBytes(count);
            cursors.SymbolCursor += bytes.Length;
            return bytes;
        }

        /// <summary>
        /// ReadExtraBytes and ReadWord share OffsetCursor in the extra stream, so a component's
        /// flag word and payload are read back to back.
        /// </summary>
        public byte[] ReadExtraBytes(ReadCursors cursors, int count)
        {
            _reader.Seek(_offset + _extraStreamStart + cursors.OffsetCursor);
            byte[] bytes = _reader.ReadBytes(count);
            cursors.OffsetCursor += bytes.Length;
            return bytes;
        }

        public ushort ReadWord(ReadCursors cursors)
        {
            _reader.Seek(_offset + _extraStreamStart + cursors.OffsetCursor);
            ushort value = _reader.ReadUInt16();
            cursors.OffsetCursor += 2;
            return value;
        }

        /// <summary>
        /// Drops the reader, and disposes the stream only when the source owns it; later calls do
        /// nothing.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (!_disposed)
            {
                _reader = null;
                if (_source.OwnsStream())
                {
                    Stream stream = _source.OpenStream();
                    stream.Dispose();
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// Binds a reader to one cursor set, so its byte methods can serve as ByteSource delegates
        /// for ReadPackedCount.
        /// </summary>
        public sealed class ReaderContext
        {
            private BitstreamReader _reader;

            private ReadCursors _cursors;

            public ReaderContext(BitstreamReader reader, ReadCursors cursors)
            {
                _reader = reader;
                _cursors = cursors;
            }

            public BitstreamReader GetReader()
            {
                return _reader;
            }

            public ReadCursors GetCursor()
            {
                return _cursors;
            }

            /// <summary>
            /// Symbol stream byte at SymbolCursor.
            /// </summary>
            public byte ReadSymbolByte()
            {
                return _reader.ReadBytes(_cursors, 1)[0];
            }

            /// <summary>
            /// Value stream byte at BitCursor.
            /// </summary>
            public byte ReadValueByte()
            {
                return _reader.ReadByteAtCursor(_cursors);
            }
        }
    }

    /// <summary>
    /// Fields shared by both element kinds. Count is the signed row entry; ExtraCount and ExtraData
    /// hold what ReadElementData read.
    /// </summary>
    protected class Element2
    {
        public short Count;

        public BoundingBox Bounds;

        public ushort ExtraCount;

        public byte[] ExtraData;

        public Element2(short count)
        {
            Count = count;
        }
    }

    /// <summary>
    /// Parse state for one decode. The index fields and DataOffset stay -1 until ReadBlock sees the
    /// matching name.
    /// </summary>
    protected sealed class ElementTable
    {
        public List<Element2> Elements;

        public ushort Format;

        public int AuxiliaryIndex = -1;

        public int DataOffset = -1;

        public int FieldIndex = -1;

        public ElementTable()
        {
        }
    }

    /// <summary>
    /// One read position per sub-stream, each relative to that stream's start.
    /// </summary>
    protected sealed class ReadCursors
    {
        public int BitCursor;

        public int ByteCursor;

        public int SymbolCursor;

        public int OffsetCursor;

        public int BoundsCursor;

        public int DataCursor;

        public ReadCursors()
        {
        }
    }

    /// <summary>
    /// Big-endian reads at a given offset of a byte array.
    /// </summary>
    private static class ByteOrder
    {
        public static ushort ReadUInt16BE(byte[] data, int offset)
        {
            return (ushort)((data[offset] << 8) + data[offset + 1]);
        }

        public static uint ReadUInt32BE(byte[] data, int offset)
        {
            return ((uint)data[offset] << 24) + ((uint)data[offset + 1] << 16) + ((uint)data[offset + 2] << 8) + data[offset + 3];
        }

        public static ulong ReadUInt64BE(byte[] data, int offset)
        {
            return ((ulong)data[offset] << 56) + ((ulong)data[offset + 1] << 48) + ((ulong)data[offset + 2] << 40) + ((ulong)data[offset + 3] << 32)
                + ((ulong)data[offset + 4] << 24) + ((ulong)data[offset + 5] << 16) + ((ulong)data[offset + 6] << 8) + data[offset + 7];
        }

        public static int ReadInt32BE(byte[] data, int offset)
        {
            return (int)ReadUInt32BE(data, offset);
        }

        public static short ReadInt16BE(byte[] data, int offset)
        {
            return (short)ReadUInt16BE(data, offset);
        }

        public static long ReadInt64BE(byte[] data, int offset)
        {
            return ((long)data[offset] << 56) + ((long)data[offset + 1] << 48) + ((long)data[offset + 2] << 40) + ((long)data[offset + 3] << 32)
                + ((long)data[offset + 4] << 24) + ((long)data[offset + 5] << 16) + ((long)data[offset + 6] << 8) + data[offset + 7];
        }

        /// <summary>
        /// 16.16 fixed point: bytes 00 01 80 00 give 1 + 0.5 = 1.5.
        /// </summary>
        public static float ReadFixed(byte[] data, int offset)
        {
            float value = ReadInt16BE(data, offset);
            value += ReadUInt16BE(data, offset + 2) / 65536f;
            return value;
        }

        public static byte ReadByteAt(byte[] data, int offset)
        {
            return data[offset];
        }
    }

    /// <summary>
    /// The constructor takes xMin, yMin, xMax, yMax in that order, which differs from the field
    /// order.
    /// </summary>
    protected sealed class BoundingBox
    {
        private short _xMin;

        private short _xMax;

        private short _yMin;

        private short _yMax;

        public BoundingBox(short xMin, short yMin, short xMax, short yMax)
        {
            _xMin = xMin;
            _xMax = xMax;
            _yMin = yMin;
            _yMax = yMax;
        }

        public short GetXMin()
        {
            return _xMin;
        }

        public short GetYMin()
        {
            return _yMin;
        }

        public short GetXMax()
        {
            return _xMax;
        }

        public short GetYMax()
        {
            return _yMax;
        }
    }

    /// <summary>
    /// Reads the same 36-byte header layout as BitstreamReader, directly from the array without a
    /// stream reader.
    /// </summary>
    protected sealed class HeaderParser
    {
        private byte[] _data;

        private int _offset;

        private int _length;

        private float _version;

        private ushort _rowCount;

        private ushort _childCount;

        private uint _offsetStreamSize;

        private uint _valueStreamSize;

        private uint _flagStreamSize;

        private uint _symbolStreamSize;

        private uint _extraStreamSize;

        private uint _boundsStreamSize;

        private uint _dataStreamSize;

        private uint _bitmapSize;

        private int _offsetStreamStart;

        private int _valueStreamStart;

        private int _flagStreamStart;

        private int _symbolStreamStart;

        private int _extraStreamStart;

        private int _bitmapStart;

        private int _boundsStart;

        private int _dataStart;

        public HeaderParser(byte[] data, int offset, int length)
        {
            _data = data;
            _offset = offset;
            _length = length;
            _version = ByteOrder.ReadFixed(data, offset);
            _rowCount = ByteOrder.ReadUInt16BE(data, offset + 4);
            _childCount = ByteOrder.ReadUInt16BE(data, offset + 6);
            _offsetStreamSize = ByteOrder.ReadUInt32BE(data, offset + 8);
            _valueStreamSize = ByteOrder.ReadUInt32BE(data, offset + 12);
            _flagStreamSize = ByteOrder.ReadUInt32BE(data, offset + 16);
            _symbolStreamSize = ByteOrder.ReadUInt32BE(data, offset + 20);
            _extraStreamSize = ByteOrder.ReadUInt32BE(data, offset + 24);
            _boundsStreamSize = ByteOrder.ReadUInt32BE(data, offset + 28);
            _dataStreamSize = ByteOrder.ReadUInt32BE(data, offset + 32);
            _offsetStreamStart = 36;
            _valueStreamStart = _offsetStreamStart + (int)_offsetStreamSize;
            _flagStreamStart = _valueStreamStart + (int)_valueStreamSize;
            _symbolStreamStart = _flagStreamStart + (int)_flagStreamSize;
            _extraStreamStart = _symbolStreamStart + (int)_symbolStreamSize;
            _bitmapStart = _extraStreamStart + (int)_extraStreamSize;
            _bitmapSize = (uint)(4d * Math.Floor((_rowCount + 31) / 32d));
            _boundsStart = _bitmapStart + (int)_bitmapSize;
            // Removes the bitmap from the bounds size, so _dataStart lands after the bounds
            // values.
            _boundsStreamSize -= _bitmapSize;
            _dataStart = _boundsStart + (int)_boundsStreamSize;
        }

        /// <summary>
        /// Returns the signed row entry at index from the offset stream.
        /// </summary>
        public short ReadSymbol(int index)
        {
            return ByteOrder.ReadInt16BE(_data, _offset + _offsetStreamStart + 2 * index);
        }
    }

    /// <summary>
    /// One directory record: the tag byte, the resolved name, the stored size and, for tables that
    /// have one, the extra size.
    /// </summary>
    protected sealed class FieldInfo2
    {
        private byte _tagType;

        private string _name;

        private uint _size;

        private uint _extraSize;

        public FieldInfo2()
        {
        }

        public string GetName()
        {
            return _name;
        }

        public void SetName(string name)
        {
            _name = name;
        }

        public byte GetTagType()
        {
            return _tagType;
        }

        public void SetTagType(byte tagType)
        {
            _tagType = tagType;
        }

        public uint GetSize()
        {
            return _size;
        }

        public void SetSize(uint size)
        {
            _size = size;
        }

        public uint GetExtraSize()
        {
            return _extraSize;
        }

        public void SetExtraSize(uint extraSize)
        {
            _extraSize = extraSize;
        }

        /// <summary>
        /// The low six bits choose the name; the top two bits are the flags read by HasExtraSize.
        /// </summary>
        public uint GetTypeCode()
        {
            return _tagType & 63u;
        }

        public uint GetTypeFlags()
        {
            return _tagType & 192u;
        }

        /// <summary>
        /// For the element table and the offset table, a flag value of 192 means no extra size, and
        /// any other value, 0 included, means one. Every other table has an extra size only when
        /// its flags are nonzero. The name must be set first.
        /// </summary>
        public bool HasExtraSize()
        {
            uint flags = GetTypeFlags();
            if (!_name.Equals(StringTable.GetString(1523050944)) && !_name.Equals(StringTable.GetString(1523050933)))
            {
                return flags != 0u;
            }

            return flags != 192u;
        }
    }

    /// <summary>
    /// Supplies one byte per call from whichever stream it is bound to.
    /// </summary>
    protected delegate byte ByteSource();
}
