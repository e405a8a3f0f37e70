/*
 * Parses a binary record stream into workbook objects: image entries, drawing layout tables, shape
 * anchors and properties, chart format changes, conditional-style differences and range formats.
 * Every reader works on the shared Data buffer, which holds the current record up to RecordLength.
 * A logical record may run past one physical record, so the split-header branches and ReadBytes
 * call TryReadRecord to pull the next one and carry on from offset start. The flags in alzd decide
 * what gets loaded; when a part is switched off, its record is handed to ambq. ValidateCount sets
 * amax, and a set amax makes ReadTable hand its record to ambq.
 */
using System;
using System.Drawing;
using System.Text;

internal partial class BiffRecordReader : RecordReaderBase2
{
    /// <summary>
    /// Walks a container of child records, each with an 8-byte header: a 16-bit word holding a
    /// 4-bit version and a 12-bit instance, a 16-bit type and a 32-bit length. Children of type
    /// 61441 hold image entries, type 61446 fills the layout table and any other type is kept whole
    /// as a raw chunk. Any call to TryReadRecord that returns true ends the walk at once, whatever
    /// was left to read.
    /// </summary>
    [ToggleAttribute(true)]
    private void ReadRecords(EofTrackingReader reader, DocumentState state)
    {
        int pos, offset;
        byte[] buffer;
        int length = 0;
        drb blip;
        byte[] header;
        BinaryImage image;
        int start;
        short instance;
        ushort recordId;
        int remaining;
        bool isExtended;
        GridPosition position;
        bool hasUid, loadImages;
        int extra;
        bool isMetafile;
        int total = 0;
        recordId = 0;
        header = null;
        amaz(reader, 0);
        start = 0;
        // In the BiffX context the payload starts at byte 14 of Data instead of 0. ReadBytes later
        // works the flag out again as start != 0, so the two must stay tied together.
        isExtended = state.GetContext() == ContextKind2.BiffX;
        if (isExtended)
        {
            start = 14;
        }
        pos = start;
        // The outer header's length field becomes the byte budget. Each child subtracts its own
        // 8-byte header plus its body, and the loop ends when nothing is left.
        total = BitConverter.ToInt32(Data, pos + 4);
        pos += 8;
        instance = 0;
        int split;
        XrefTable table;
        int tableSplit, headerSplit, i;
        byte version = 0;
        // Either flag is enough to load images. With both clear, image entries are still walked so
        // that the position stays right, but nothing is stored.
        loadImages = (alzd & (RecordFlags.Shapes | RecordFlags.Pictures)) != 0;
        while (total > 0)
        {
            // The 8-byte header straddles the end of the current record. For example, with
            // RecordLength 100 and pos 97, split is 3: three bytes come from this record, the next
            // record is loaded, five more come from its start, and pos ends at start + 5.
            if (pos < RecordLength && pos + 8 > RecordLength)
            {
                header = new byte[8];
                split = RecordLength - pos;
                Array.Copy(Data, pos, header, 0, split);
                if (TryReadRecord(reader, isExtended, false))
                {
                    return;
                }
                Array.Copy(Data, start, header, split, 8 - split);
                // The low 4 bits of the first word are the version and the upper 12 bits are the
                // instance. For example, the word 0x0032 gives instance 3 and version 2.
                instance = (short)(BitConverter.ToUInt16(header, 0) >> 4);
                version = (byte)(header[0] & 15);
                recordId = BitConverter.ToUInt16(header, 2);
                length = BitConverter.ToInt32(header, 4);
                pos = start + 8 - split;
            }
            else
            {
                // A header that starts exactly at the end of the record is read wholly from the
                // next record.
                if (pos == RecordLength)
                {
                    if (TryReadRecord(reader, isExtended, false))
                    {
                        return;
                    }
                    pos = start;
                }
                instance = (short)(BitConverter.ToUInt16(Data, pos) >> 4);
                version = (byte)(Data[pos] & 15);
                recordId = BitConverter.ToUInt16(Data, pos + 2);
                length = BitConverter.ToInt32(Data, pos + 4);
                pos += 8;
            }
            // Consumed before the body is handled, so the subtraction is the same whichever branch
            // below runs.
            total -= length + 8;
            int k, pending;
            bool readHeader;
            int copied;
            ImageFormatCode format;
            double size;
            bool emptyUid;
            byte nameLength;
            ushort nextId;
            ScaledRectangle bounds;
            int[] imageSize;
            double rounding;

            // Inside this container, remaining tracks its own byte length. The header's instance
            // is taken as the number of image entries (type 61447) still expected.
            if (recordId == 61441)
            {
                remaining = length;
                pending = instance;
                readHeader = true;
                while (remaining != 0)
                {
                    // When readHeader is false, instance, recordId and length already hold a
                    // header that was read ahead further down, so no new header is read from the
                    // stream.
                    if (readHeader)
                    {
                        if (pos < RecordLength && pos + 8 > RecordLength)
                        {
                            header = new byte[8];
                            headerSplit = RecordLength - pos;
                            Array.Copy(Data, pos, header, 0, headerSplit);
                            if (TryReadRecord(reader, isExtended, false))
                            {
                                return;
                            }
                            pos = start;
                            Array.Copy(Data, pos, header, headerSplit, 8 - headerSplit);
                            instance = (short)(BitConverter.ToUInt16(header, 0) >> 4);
                            recordId = BitConverter.ToUInt16(header, 2);
                            length = BitConverter.ToInt32(header, 4);
                            pos += 8 - headerSplit;
                        }
                        else
                        {
                            if (pos == RecordLength)
                            {
                                if (TryReadRecord(reader, isExtended, false))
                                {
                                    return;
                                }
                                pos = start;
                            }
                            instance = (short)(BitConverter.ToUInt16(Data, pos) >> 4);
                            recordId = BitConverter.ToUInt16(Data, pos + 2);
                            length = BitConverter.ToInt32(Data, pos + 4);
                            pos += 8;
                        }
                    }
                    // While image entries are still expected, any other child is reported as
                    // invalid data and the whole read stops. Once none are pending, other children
                    // are skipped.
                    if (recordId != 61447)
                    {
                        if (pending > 0)
                        {
                            ErrorRecord error = new ErrorRecord(ErrorKind2.InvalidData, StringPool.Lookup(-187957571));
                            Context.Settings.bspu().xfy(error);
                            return;
                        }
                        remaining -= 8 + length;
                        if (length != 0)
                        {
                            // In skip mode ReadBytes never touches its target, so null is allowed
                            // here.
                            pos = ReadBytes(reader, start, pos, null, 0, length, true);
                            if (pos == -1)
                            {
                                return;
                            }
                        }
                    }
                    else
                    {
                        pending--;
                        image = null;
                        offset = 0;
                        // Bodies shorter than the 36-byte fixed part are read as 36 bytes anyway,
                        // and the budget is charged for those 36.
                        if (length < 36)
                        {
                            length = 36;
                        }
                        remaining -= length + 8;
                        if (loadImages)
                        {
                            image = new BinaryImage();
                            state.GetAttributes().bqtn(image);

                            // The entry's instance is narrowed to a byte and kept on the image;
                            // later steps test it as bhpo (3 and 64).
                            image.bhpo = (byte)instance;
                        }
                        buffer = new byte[length];
                        pos = ReadBytes(reader, start, pos, buffer, 0, length, false);
                        if (pos == -1)
                        {
                            return;
                        }
                        emptyUid = true;
                        // Fixed-part layout used below: bytes 0 and 1, a 16-byte id at bytes 2 to
                        // 17, an Int16 at 18, a UInt32 count at 20, an Int32 at 24, and single
                        // bytes at 32 to 35, where byte 33 is the name length.
                        uint refCount = BitConverter.ToUInt32(buffer, offset + 20);
                        nameLength = buffer[offset + 33];
                        // The id counts as empty only when all 16 bytes are zero. An empty id,
                        // like a count of 8 or less, means there is no image data to follow.
                        for (i = 0; i < 16; i++)
                        {
                            if (buffer[offset + 2 + i] != 0)
                            {
                                emptyUid = false;
                                break;
                            }
                        }
                        if (loadImages)
                        {
                            LevelSettings settings = image.bhpv();
                            settings.Width = buffer[offset];
                            settings.Height = buffer[offset + 1];
                            settings.Threshold = BitConverter.ToInt16(buffer, offset + 18);
                            settings.Step = BitConverter.ToInt32(buffer, offset + 24);
                            settings.blro = buffer[offset + 32];
                            settings.Phase = buffer[offset + 34];
                            settings.Flags = buffer[offset + 35];
                        }
                        // Skips the fixed part and any name, so offset points at embedded data if
                        // the body carries any.
                        offset += 36;
                        if (nameLength != 0)
                        {
                            offset += nameLength;
                        }
                        // A body of 38 bytes or fewer has no room for an embedded 8-byte header
                        // after the fixed part. Any data then comes as the next record in the
                        // stream.
                        if (length <= 38)
                        {
                            // Images with no data get a 16-byte zero buffer in place of data.
                            if (emptyUid || refCount <= 8u)
                            {
                                if (loadImages)
                                {
                                    image.bhpv().Buffer = new byte[16];
                                }
                                continue;
                            }
                            // Reads the next 8 bytes as a header, either a further image entry or
                            // the data record that belongs to this entry.
                            buffer = new byte[8];
                            pos = ReadBytes(reader, start, pos, buffer, 0, 8, false);
                            if (pos == -1)
                            {
                                return;
                            }
                            nextId = BitConverter.ToUInt16(buffer, 2);
                            // Another entry means this one had no data. Its header is kept as a
                            // read-ahead, so the next pass skips reading a header.
                            if (nextId == 61447)
                            {
                                instance = (short)(BitConverter.ToUInt16(buffer, 0) >> 4);
                                recordId = nextId;
                                length = BitConverter.ToInt32(buffer, 4);
                                readHeader = false;
                                if (loadImages)
                                {
                                    image.bhpv().Buffer = new byte[16];
                                }
                                continue;
                            }
                            // The 8 bytes are the data record's header. Resetting offset lets the
                            // shared code below parse them from buffer[0], and their length is
                            // charged to remaining.
                            offset = 0;
                            length = BitConverter.ToInt32(buffer, offset + 4);
                            remaining -= length + 8;
                        }
                        readHeader = true;
                        blip = null;
                        if (loadImages)
                        {
                            blip = image.bhpu();
                            // Stores the embedded header's instance and its type on the blip.
                            blip.apge((short)(BitConverter.ToUInt16(buffer, offset) >> 4));
                            blip.apge(BitConverter.ToUInt16(buffer, offset + 2));
                        }
                        length = BitConverter.ToInt32(buffer, offset + 4);
                        offset += 8;
                        // An 8-byte buffer only comes from the read-ahead path above, so the body
                        // still has to be read in full.
                        if (buffer.Length == 8)
                        {
                            buffer = new byte[length];
                            pos = ReadBytes(reader, start, pos, buffer, 0, length, false);
                            if (pos == -1)
                            {
                                return;
                            }
                            offset = 0;
                        }
                        // Counts the data bytes still in the stream. For example, with a 100-byte
                        // entry body, offset 44 and an embedded length of 500, the buffer holds 56
                        // bytes and extra is 444. Those bytes lie outside the entry's stated
                        // length, so they are charged to remaining as well.
                        extra = length - (buffer.Length - offset);
                        remaining -= extra;
                        if (!loadImages)
                        {
                            if (extra != 0)
                            {
                                pos = ReadBytes(reader, start, pos, null, 0, extra, true);
                                if (pos == -1)
                                {
                                    return;
                                }
                            }
                            continue;
                        }
                        hasUid = false;
                        isMetafile = false;
                        // Picks the layout from the entry's instance. The test x ^ c == 1 holds
                        // only when x equals c with its low bit flipped (1131 for 1130). Instances
                        // outside 2 to 7 take the non-metafile path and have no second id.
                        switch (instance)
                        {
                            case 5:
                                hasUid = (blip.apgh() ^ 1130) == 1 || (blip.apgh() ^ 1762) == 1;
                                break;

                            case 6:
                                hasUid = (blip.apgh() ^ 1760) == 1;
                                break;

                            case 7:
                                hasUid = (blip.apgh() ^ 1960) == 1;
                                break;

                            case 4:
                                hasUid = (blip.apgh() ^ 1346) == 1;
                                isMetafile = true;
                                break;

                            case 2:
                                hasUid = (blip.apgh() ^ 980) == 1;
                                isMetafile = true;
                                break;

                            case 3:
                                hasUid = (blip.apgh() ^ 534) == 1;
                                isMetafile = true;
                                break;
                        }
                        // The metafile layout holds a 16-byte id, an optional second id, an Int32,
                        // four Int32s whose third minus first gives span, two Int32 sizes, 4
                        // skipped bytes and then two single bytes.
                        if (isMetafile)
                        {
                            offset += 16;
                            if (hasUid)
                            {
                                blip.apge(new byte[16]);
                                Array.Copy(buffer, offset, blip.apge(), 0, 16);
                                offset += 16;
                            }
                            blip.apfx = BitConverter.ToInt32(buffer, offset);
                            offset += 4;
                            int span = BitConverter.ToInt32(buffer, offset + 8) - BitConverter.ToInt32(buffer, offset);
                            offset += 16;
                            // Each size is scaled by msv()/914400 and rounded half up. For
                            // example, 914400 with msv() at 96 gives 96.5, which truncates to 96.
                            image.Offset = (int)(BitConverter.ToInt32(buffer, offset) * UnitConverter3.msv() / 914400 + 0.5);
                            image.Length = (int)(BitConverter.ToInt32(buffer, offset + 4) * UnitConverter3.msv() / 914400 + 0.5);
                            // Guarded against division by zero. For example, span 1000 with Offset
                            // 48 gives 2000 after integer division.
                            if (image.bhpo == 3 && image.Offset != 0)
                            {
                                image.Capacity = span * 96 / image.Offset;
                            }
                            offset += 8;
                            offset += 4;
                            blip.apfy = buffer[offset];
                            blip.apfz = buffer[offset + 1];
                            offset += 2;
                        }
                        else
                        {
                            // Here the optional id is copied first, and the 16 bytes after it are
                            // passed over to reach the single byte stored in apgd.
                            if (hasUid)
                            {
                                blip.apge(new byte[16]);
                                Array.Copy(buffer, offset, blip.apge(), 0, 16);
                                offset += 16;
                            }
                            blip.apgd = buffer[offset + 16];
                            offset += 17;
                        }
                        // The blip's data array is sized for the bytes already in the buffer plus
                        // those still in the stream, and the tail is read straight into it at
                        // index copied.
                        copied = buffer.Length - offset;
                        blip.apgi(new byte[copied + extra]);
                        Array.Copy(buffer, offset, blip.apgi(), 0, copied);
                        if (extra != 0)
                        {
                            pos = ReadBytes(reader, start, pos, blip.apgi(), copied, extra, false);
                            if (pos == -1)
                            {
                                return;
                            }
                        }
                        // The image buffer takes the transformed bytes, while the size reads below
                        // use the raw array.
                        byte[] transformed = ByteTransform.Transform(blip.apgi());
                        image.bhpv().Buffer = transformed;
                        if (isMetafile)
                        {
                            continue;
                        }
                        // For instance 7 the size comes from the Int32s at bytes 4 and 8 of the
                        // raw data.
                        if (instance == 7)
                        {
                            image.Offset = BitConverter.ToInt32(blip.apgi(), 4);
                            image.Length = BitConverter.ToInt32(blip.apgi(), 8);
                            continue;
                        }
                        // Any failure while detecting the format or reading the bounds is
                        // swallowed, and the image keeps whatever Offset and Length it already
                        // had.
                        try
                        {
                            format = BiffStreamReader.adlt(blip.apgi());
                            bounds = BiffStreamReader.adlq(blip.apgi(), format);
                            if (format == ImageFormatCode.None)
                            {
                                // When no format is detected, ImageTextHelper measures the bytes
                                // itself, and the instance-64 test is passed along with them.
                                imageSize = ImageTextHelper.GetImageSize(image.bhpo == 64, blip.apgi(), UnitConverter3.msv());
                                image.Offset = imageSize[0];
                                image.Length = imageSize[1];
                                continue;
                            }
                            // Native-format heights round up more readily. For example, a height
                            // of 10.1 at msv() 96 is 13.47, which becomes 14 with 0.9 but 13 with
                            // 0.5.
                            rounding = 0.5;
                            if (format == ImageFormatCode.Native)
                            {
                                rounding = 0.9;
                            }
                            size = Math.Abs(bounds.GetScaledWidth());
                            image.Offset = (int)(size * UnitConverter3.msv() / 72d + 0.5);
                            size = Math.Abs(bounds.GetScaledHeight());
                            image.Length = (int)(size * UnitConverter3.msv() / 72d + rounding);
                        }
                        catch
                        {
                        }
                        continue;
                    }
                }
            }
            else
            {
                // The layout table has four Int32 fields, and its second field minus one gives the
                // number of 8-byte row and column pairs that follow.
                if (recordId == 61446)
                {
                    table = state.GetLayout();
                    IDocumentOwner trailer = table.GetTrailer();
                    trailer.bvsw = BitConverter.ToInt32(Data, pos);
                    int count = BitConverter.ToInt32(Data, pos + 4) - 1;
                    trailer.bvsx = BitConverter.ToInt32(Data, pos + 8);
                    trailer.bvsy = BitConverter.ToInt32(Data, pos + 12);
                    pos += 16;
                    for (k = 0; k < count; k++)
                    {
                        position = new GridPosition();
                        table.GetEntries().Add(position);
                        // Each pair may straddle a record boundary, so it is split across records
                        // the same way as the headers above.
                        if (pos < RecordLength && pos + 8 > RecordLength)
                        {
                            header = new byte[8];
                            tableSplit = RecordLength - pos;
                            Array.Copy(Data, pos, header, 0, tableSplit);
                            if (TryReadRecord(reader, isExtended, false))
                            {
                                return;
                            }
                            pos = start;
                            Array.Copy(Data, pos, header, tableSplit, 8 - tableSplit);
                            position.row = BitConverter.ToInt32(header, 0);
                            position.column = BitConverter.ToInt32(header, 4);
                            pos += 8 - tableSplit;
                        }
                        else
                        {
                            if (pos == RecordLength)
                            {
                                if (TryReadRecord(reader, isExtended, false))
                                {
                                    return;
                                }
                                pos = start;
                            }
                            position.row = BitConverter.ToInt32(Data, pos);
                            position.column = BitConverter.ToInt32(Data, pos + 4);
                            pos += 8;
                        }
                        // NextId keeps the largest row seen. The cast keeps only the low 16 bits
                        // of the row.
                        if (position.row > table.GetNextId())
                        {
                            table.SetNextId((ushort)position.row);
                        }
                    }
                }
                else
                {
                    // A negative length is reported, and no body is read for that child.
                    if (length < 0)
                    {
                        ErrorRecord error = new ErrorRecord(ErrorKind2.InvalidData, StringPool.Lookup(-187957571));
                        Context.Settings.bspu().xfy(error);
                    }
                    else
                    {
                        // The header is rebuilt from its parsed parts, with instance << 4 |
                        // version in the first word, so the chunk stores header and body together.
                        // For example, instance 3 and version 15 give 63.
                        header = new byte[8 + length];
                        Array.Copy(BitConverter.GetBytes((short)(instance << 4 | version)), 0, header, 0, 2);
                        Array.Copy(BitConverter.GetBytes(recordId), 0, header, 2, 2);
                        Array.Copy(BitConverter.GetBytes(length), 0, header, 4, 4);
                        pos = ReadBytes(reader, start, pos, header, 8, length, false);
                        if (pos == -1)
                        {
                            return;
                        }
                        state.GetChunks().Add(header);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads shape records from a single Data buffer whose payload starts at byte 14, without
    /// following continuation records. When the Shapes flag is clear, the record goes to ambq
    /// instead.
    /// </summary>
    internal void ReadObjects(EofTrackingReader reader, PageSetup setup)
    {
        if ((alzd & RecordFlags.Shapes) == 0)
        {
            ambq(reader);
            return;
        }
        amaz(reader, 14);
        int pos = 14;
        AnnotationField field;
        ShapeCollection2 shapes = null;
        ushort recordId;
        int value, dataPos;
        ushort propertyId;
        int i;
        ushort order;
        int count;
        byte[] data;
        // Bytes 2 and 240 form the type 61442 in little-endian order. Only then is a new
        // collection built, with its size taken from the instance of the next header.
        if (Data[pos + 2] == 2)
        {
            if (Data[pos + 3] == 240)
            {
                int shapeCount = BitConverter.ToInt16(Data, pos + 8) >> 4;
                shapes = new ShapeCollection2(Workbook, CurrentCell, Workbook.bcxw(), setup, shapeCount);
                setup.bmnq(shapes);
                // Skips both headers, stores the two Int32s that follow, and then skips one more
                // record using the length found at pos + 4.
                pos += 16;
                shapes.GetStore().aiut().bcrq(BitConverter.ToInt32(Data, pos));
                shapes.GetStore().aiut().bcrr(BitConverter.ToInt32(Data, pos + 4));
                pos += 16;
                int skip = BitConverter.ToInt32(Data, pos + 4);
                pos += 8 + skip;
            }
        }
        // Without a leading container, shapes are added to the collection setup already has.
        if (shapes == null)
        {
            shapes = setup.bmqa();
        }
        field = null;
        recordId = 0;
        order = 1;
        while (pos < RecordLength)
        {
            recordId = BitConverter.ToUInt16(Data, pos + 2);
            switch (recordId)
            {
                case 61444:
                    // Only the header is consumed, so the records nested in this one are read by
                    // the loop as the next entries. Each new field takes the next order number,
                    // starting at 1.
                    field = new AnnotationField(shapes);
                    field.SetAttributes((RecordBlock)null);
                    field.SetCachedOrder(order++);
                    shapes.Register(field);

                    pos += 8;
                    break;

                case 61450:
                    // The record cases below write to field, so they rely on an earlier 61444
                    // record having set it.
                    field.GetDrawingContext().agak().bajx((int)(short)(BitConverter.ToUInt16(Data, pos) >> 4));
                    pos += 8;
                    field.GetDrawingContext().agak().bajz(BitConverter.ToInt32(Data, pos));
                    field.GetDrawingContext().agak().baka(BitConverter.ToInt32(Data, pos + 4));
                    pos += 8;
                    break;

                case 61456:
                    pos += 8;
                    field.SetRawGeometry(Anchor.None, false, 0d, 0d, BitConverter.ToInt32(Data, pos), BitConverter.ToInt32(Data, pos + 4));
                    pos += 8;
                    break;

                case 61451:
                    field.GetDrawingContext().agae().bokd();
                    // The header's instance gives the property count. Each property takes 6 bytes
                    // (a UInt16 id and an Int32 value), so the variable-length data starts after
                    // count * 6 bytes. For example, 3 properties put it 18 bytes in.
                    count = BitConverter.ToInt16(Data, pos) >> 4;
                    pos += 8;
                    dataPos = pos + count * 6;
                    propertyId = 0;
                    value = 0;
                    for (i = 0; i < count; i++)
                    {
                        propertyId = BitConverter.ToUInt16(Data, pos);
                        value = BitConverter.ToInt32(Data, pos + 2);
                        // With bit 32768 set, the value is a byte length into the data area, and
                        // the data is consumed there in property order. A length of 0 stores
                        // nothing.
                        if ((propertyId & 32768) != 0)
                        {
                            if (value != 0)
                            {
                                data = new byte[value];
                                Array.Copy(Data, dataPos, data, 0, value);
                                field.GetDrawingContext().agae().bokd(propertyId, AccessMode.Binary, data);
                                dataPos += value;
                            }
                        }
                        else
                        {
                            field.GetDrawingContext().agae().bokd(propertyId, AccessMode.None, value);
                        }
                        pos += 6;
                    }
                    // Moves past both the fixed table and all the variable-length data it used.
                    pos = dataPos;
                    break;

                default:
                    // Unknown records are skipped by header plus length.
                    pos = pos + 8 + BitConverter.ToInt32(Data, pos + 4);
                    break;
            }
        }
    }

    /// <summary>
    /// Copies count bytes from Data at pos into target at targetOffset, or just steps over them
    /// when skip is true, pulling in continuation records whenever the current one runs out. It
    /// returns the new position, or -1 when TryReadRecord signals a stop. For example, with
    /// RecordLength 100, pos 90, count 25 and start 0, it takes 10 bytes, loads the next record,
    /// takes 15 more and returns 15.
    /// </summary>
    private int ReadBytes(EofTrackingReader reader, int start, int pos, byte[] target, int targetOffset, int count, bool skip)
    {
        if (pos + count <= RecordLength)
        {
            if (!skip)
            {
                Array.Copy(Data, pos, target, targetOffset, count);
            }
            pos += count;
            return pos;
        }
        else
        {
            int chunk = 0;
            // end stays fixed, so end - targetOffset is always the number of bytes still owed.
            int end = count + targetOffset;
            while (true)
            {
                if (end - targetOffset <= RecordLength - pos)
                {
                    chunk = end - targetOffset;
                    if (!skip)
                    {
                        Array.Copy(Data, pos, target, targetOffset, chunk);
                    }
                    pos += chunk;
                    return pos;
                }
                chunk = RecordLength - pos;
                if (!skip)
                {
                    Array.Copy(Data, pos, target, targetOffset, chunk);
                }
                targetOffset += chunk;
                if (TryReadRecord(reader, start != 0, skip))
                {
                    return -1;
                }
                pos = start;
            }
        }
    }

    /// <summary>
    /// Decodes an 8-byte color. Byte 0 is the kind, the Int16 at 2 is a tint divided by 32767 (so
    /// 32767 gives 1.0), and bytes 4 on hold an index, RGB bytes or an Int32 ARGB value. Unknown
    /// kinds set only the tint.
    /// </summary>
    private CellColor ReadNumber(byte[] data, int offset)
    {
        CellColor color = new CellColor(false);
        double tint = BitConverter.ToInt16(data, offset + 2) / 32767d;
        color.anii(tint);
        byte kind = data[offset];
        switch (kind)
        {
            default:
                break;

            case 0:
                color.anij(true);
                break;

            case 1:
                int index = BitConverter.ToInt32(data, offset + 4);
                // Indexes of 64 or more are taken as theme colors, and lower ones as palette
                // indexes.
                if (index >= 64)
                {
                    color.anii(ColorModel.Theme, index);
                }
                else
                {
                    color.anii(ColorModel.Indexed, index);
                }
                break;

            case 2:
                // For example, the bytes 0x12, 0x34 and 0x56 give 0x123456.
                int rgb = (data[offset + 4] << 16) + (data[offset + 5] << 8) + data[offset + 6];
                color.anii(ColorModel.Rgb, rgb);
                break;

            case 3:
                color.anii(ColorModel.Argb, BitConverter.ToInt32(data, offset + 4));
                break;
        }
        return color;
    }

    /// <summary>
    /// Compares the count at byte 14 with the size of amac. A missing amac or any mismatch sets
    /// amax, and this method never clears it.
    /// </summary>
    private void ValidateCount(EofTrackingReader reader)
    {
        amaz(reader, 20);
        int count = BitConverter.ToInt16(Data, 14);
        int size = BitConverter.ToInt32(Data, 16);
        if (amac == null)
        {
            amax = true;
            return;
        }
        if (amac.Count != count)
        {
            amax = true;
        }
    }

    /// <summary>
    /// Reads one list of format changes and stores it under the id at byte 14, so a later list with
    /// the same id replaces it. A nonzero word at byte 12 ends the method without reading anything.
    /// </summary>
    private void ReadTable(EofTrackingReader reader)
    {
        if (amax || (alzd & RecordFlags.ChartFormats) == 0)
        {
            ambq(reader);
            return;
        }
        amaz(reader, 20);
        if (BitConverter.ToUInt16(Data, 12) != 0)
        {
            return;
        }
        int id = BitConverter.ToUInt16(Data, 14);
        int count = BitConverter.ToUInt16(Data, 18);
        int pos = 20;
        FormatChangeList changes = new FormatChangeList();
        pos = ReadFormatEntries(changes, Data, pos, count);
        amaw[id] = changes;
    }

    /// <summary>
    /// Each entry has a kind byte, a UInt16 size at +2 that covers the whole entry, and a payload
    /// at +4. Entries of unknown kind are stepped over without being added. A size of 0 or one that
    /// runs past the data returns RecordLength, and the entries already added stay in the list.
    /// </summary>
    internal int ReadFormatEntries(FormatChangeList changes, byte[] data, int pos, int count)
    {
        {
            ScopedValue value;
            int size;
            int i;
            for (i = 0; i < count && pos < data.Length; ++i)
            {
                gtj kind = (gtj)data[pos];
                value = new ScopedValue();
                value.Source = kind;
                size = BitConverter.ToUInt16(data, pos + 2);
                if (size == 0 || pos + size > data.Length)
                {
                    return RecordLength;
                }
                switch (kind)
                {
                    case gtj.Frame:
                    case gtj.LinearGradient:
                    case gtj.PatternFilling:
                    case gtj.RadialGradient:
                    case gtj.RectangularGradient:
                    case gtj.ShadedGradient:
                    case gtj.Font:
                    case gtj.TextOption:
                        {
                            value.Value = ReadNumber(data, pos + 4);
                            break;
                        }

                    case gtj.SolidFilling:
                    case gtj.TextFilling:
                        {
                            // The three bytes are read as red, green and blue with no alpha
                            // argument.
                            value.Value = Color.FromArgb((int)data[pos + 4], (int)data[pos + 5], (int)data[pos + 6]);
                            break;
                        }

                    case gtj.LineStyle:
                        {
                            value.Value = (int)data[pos + 4];
                            break;
                        }

                    case gtj.PathFilling:
                        {
                            int cursor = pos + 4;
                            GradientEditor shape = new GradientEditor(null, null);
                            value.Value = shape;
                            // With a leading zero byte, the fill gets a Version2 whose number is a
                            // double times 6000 (45.0 gives 270000) and four doubles times 100000
                            // (0.5 gives 50000). Any other value gives a centered GradientRect,
                            // whose four doubles begin 12 bytes in.
                            if (data[cursor] == 0)
                            {
                                shape.aezj = new Version2();
                                cursor += 4;
                                shape.aezv().Number = (int)(BitConverter.ToDouble(data, cursor) * 6000d);
                                cursor += 8;
                                shape.aezx().biek = (int)(BitConverter.ToDouble(data, cursor) * 100000d);
                                shape.aezx().bien = (int)(BitConverter.ToDouble(data, cursor + 8) * 100000d);
                                shape.aezx().biel = (int)(BitConverter.ToDouble(data, cursor + 16) * 100000d);
                                shape.aezx().biem = (int)(BitConverter.ToDouble(data, cursor + 24) * 100000d);
                                cursor += 32;
                            }
                            else
                            {
                                cursor += 4;
                                shape.aezj = new GradientRect();
                                shape.aezw().biej = RectangleAlignment.Center;
                                cursor += 8;
                                shape.aezw().biek = (int)(BitConverter.ToDouble(data, cursor) * 100000d);
                                shape.aezw().bien = (int)(BitConverter.ToDouble(data, cursor + 8) * 100000d);
                                shape.aezw().biel = (int)(BitConverter.ToDouble(data, cursor + 16) * 100000d);
                                shape.aezw().biem = (int)(BitConverter.ToDouble(data, cursor + 24) * 100000d);
                                cursor += 32;
                            }
                            // Each stop takes 22 bytes: a type byte, a color at +2, a position
                            // double times 100 and a tint double. Types 0, 4 and any unknown type
                            // leave the color unset.
                            int stopCount = BitConverter.ToInt32(data, cursor);
                            cursor += 4;
                            for (int loop = 0; loop < stopCount; ++loop)
                            {
                                GradientStop2 stop = new GradientStop2(shape.aezt());
                                stop.bsus.anil(false);
                                shape.aezt().srv(stop);
                                byte type = data[cursor];
                                switch (type)
                                {
                                    case 1:
                                        stop.bsus.anii(ColorModel.Indexed, BitConverter.ToInt32(data, cursor + 2));
                                        break;

                                    case 2:
                                        int rgb = (data[cursor + 2] << 16) + (data[cursor + 3] << 8) + data[cursor + 4];
                                        stop.bsus.anii(ColorModel.Rgb, rgb);
                                        break;

                                    case 3:
                                        stop.bsus.anii(ColorModel.Argb, BitConverter.ToInt32(data, cursor + 2));
                                        break;

                                    case 0:
                                        break;

                                    case 4:
                                        break;
                                }
                                cursor += 6;
                                stop.bsut(BitConverter.ToDouble(data, cursor) * 100);
                                cursor += 8;
                                stop.bsus.anii(BitConverter.ToDouble(data, cursor));
                                cursor += 8;
                            }
                            break;
                        }

                    case gtj.LineWidth:
                        {
                            value.Value = BitConverter.ToInt16(data, pos + 4);
                            break;
                        }

                    default:
                        {
                            pos += size;
                            continue;
                        }
                }
                // Advancing by size instead of by cursor keeps the step right even when the
                // payload parses fewer bytes than the entry declares.
                pos += size;
                changes.Add(value);
            }
        }
        return pos;
    }

    /// <summary>
    /// Reads an 8-byte color followed by a style byte. The style byte is always read from Data;
    /// every caller shown passes Data anyway. The auto flag is discarded.
    /// </summary>
    internal void ReadCellValue(BorderLine line, byte[] data, int offset)
    {
        bool isAuto = false;
        line.uvt = ReadCompactNumber(data, offset, out isAuto);
        offset += 8;
        line.uvw(BitCodec.camp(Data[offset]));
    }

    /// <summary>
    /// Decodes a compact color. Bits 1 to 7 of byte 0 give the kind, so 0x05 gives kind 2 and the
    /// low bit is ignored. Palette and ARGB values come from byte 1, with 64 or more falling back
    /// to anij(true). RGB comes from bytes 4 to 6. Kind 4 sets only isAuto, and kind 0 or any
    /// unknown kind calls anij(true).
    /// </summary>
    internal CellColor ReadCompactNumber(byte[] data, int offset, out bool isAuto)
    {
        isAuto = false;
        CellColor color = new CellColor(false);
        color.anii(BitConverter.ToInt16(data, offset + 2) / 32767d);
        switch ((data[offset] & 254) >> 1)
        {
            default:
                color.anij(true);
                break;

            case 0:
                color.anij(true);
                break;

            case 1:
                if (data[offset + 1] >= 64)
                {
                    color.anij(true);
                    break;
                }
                color.anii(ColorModel.Indexed, (int)data[offset + 1]);
                break;

            case 2:
                offset += 4;
                color.anii(ColorModel.Rgb, (data[offset] << 16) + (data[offset + 1] << 8) + data[offset + 2]);
                break;

            case 3:
                if (data[offset + 1] >= 64)
                {
                    color.anij(true);
                    break;
                }
                color.anii(ColorModel.Argb, (int)data[offset + 1]);
                break;

            case 4:
                isAuto = true;
                break;
        }
        return color;
    }

    /// <summary>
    /// Builds one style-difference provider from typed entries and registers it with qeu, even when
    /// the record is too short to hold entries. It runs only if the conditional-format, table-style
    /// or auto-filter flag is set.
    /// </summary>
    private void ReadCellFormat(EofTrackingReader reader)
    {
        if ((alzd & RecordFlags.ConditionalFormats) == 0 && (alzd & RecordFlags.TableStyles) == 0 && (alzd & RecordFlags.AutoFilter) == 0)
        {
            ambq(reader);
            return;
        }
        amaz(reader, 0);
        int pos;
        PlotState plot = new PlotState(Workbook);
        if (RecordLength <= 18)
        {
            Workbook.bcxd().qeu(plot.provider);
            return;
        }
        int i;
        bool diagonalUp = false;
        bool diagonalDown = false;
        // Bit 1 of byte 12 marks the provider as having pending data and sets biij on its border
        // collection.
        plot.hasPending = (Data[12] & 2) != 0;
        if (plot.hasPending)
        {
            plot.provider.bmju().biij = true;
        }
        pos = 16;
        BorderLine line;
        int count = BitConverter.ToInt16(Data, pos);
        pos += 2;
        line = null;
        int type, size, valuePos;
        bool isAuto = false;
        int diagonalPos = -1;
        // Entries start at byte 18, with a type and a size that covers the whole entry, because
        // the loop adds the size to pos directly. Unknown types are stepped over.
        for (i = 0; i < count; pos += size, ++i)
        {
            type = BitConverter.ToInt16(Data, pos);
            size = BitConverter.ToInt16(Data, pos + 2);
            switch (type)
            {
                case 0:
                    plot.provider.bmjm(BitCodec.camq(Data[pos + 4]));
                    break;

                case 1:
                    plot.provider.bmip = ReadCompactNumber(Data, pos + 4, out isAuto);
                    plot.provider.bmjl(BorderFlags3.HasInterior);
                    break;

                case 2:
                    plot.provider.bmio = ReadCompactNumber(Data, pos + 4, out isAuto);
                    plot.provider.bmjl(BorderFlags3.HasBorders);
                    break;

                case 5:
                    plot.GetSnapshot().tij(ReadCompactNumber(Data, pos + 4, out isAuto));
                    plot.provider.bmjl(BorderFlags3.HasFont);
                    break;

                case 6:
                    ReadCellValue(plot.provider.bmju()[BorderSide.TopBorder], Data, pos + 4);
                    break;

                case 7:
                    ReadCellValue(plot.provider.bmju()[BorderSide.BottomBorder], Data, pos + 4);
                    break;

                case 8:
                    ReadCellValue(plot.provider.bmju()[BorderSide.LeftBorder], Data, pos + 4);
                    break;

                case 9:
                    ReadCellValue(plot.provider.bmju()[BorderSide.RightBorder], Data, pos + 4);
                    break;

                case 10:
                    // Only the position is kept here, because the diagonal flags (types 13 and 14)
                    // may come later in the same record.
                    diagonalPos = pos;
                    break;

                case 11:
                    ReadCellValue(plot.provider.bmju()[BorderSide.Vertical], Data, pos + 4);
                    break;

                case 12:
                    ReadCellValue(plot.provider.bmju()[BorderSide.Horizontal], Data, pos + 4);
                    break;

                case 13:
                    diagonalUp = (Data[pos + 4] == 1);
                    break;

                case 14:
                    diagonalDown = (Data[pos + 4] == 1);
                    break;

                case 15:
                    plot.provider.bmjm(BitCodec.camm(Data[pos + 4]));
                    break;

                case 16:
                    plot.provider.bmjl(BitCodec.caml((int)Data[pos + 4]));
                    break;

                case 17:
                    plot.provider.bmjz((int)Data[pos + 4]);
                    break;

                case 18:
                    plot.provider.bmjo((int)BitConverter.ToInt16(Data, pos + 4));
                    break;

                case 19:
                    switch (Data[pos + 4])
                    {
                        case 1:
                            plot.provider.bmjm(TextDirection2.LeftToRight);
                            break;

                        case 2:
                            plot.provider.bmjm(TextDirection2.RightToLeft);
                            break;

                        default:
                            plot.provider.bmjm(TextDirection2.Context);
                            break;
                    }
                    break;

                case 20:
                    plot.provider.bmkn(Data[pos + 4] != 0);
                    break;

                case 22:
                    plot.provider.bmkw(Data[pos + 4] != 0);
                    break;

                case 24:
                    plot.GetSnapshot().tij(BinaryCodec.ReadShortString(Data, pos + 4), true, LinkTarget.None);
                    break;

                case 25:
                    plot.GetSnapshot().tih((int)BitConverter.ToInt16(Data, pos + 4));
                    break;

                case 26:
                    plot.GetSnapshot().tig(BitCodec.camk((int)BitConverter.ToInt16(Data, pos + 4)));
                    break;

                case 27:
                    switch (Data[pos + 4])
                    {
                        case 1:
                            plot.GetSnapshot().tix(true);
                            break;

                        case 2:
                            plot.GetSnapshot().tiz(true);
                            break;
                    }
                    break;

                case 28:
                    plot.GetSnapshot().tig(Data[pos + 4] != 0);
                    break;

                case 29:
                    plot.GetSnapshot().tit(Data[pos + 4] != 0);
                    break;

                case 34:
                    plot.GetSnapshot().tig((int)Data[pos + 4]);
                    break;

                case 35:
                    plot.GetSnapshot().tig(Data[pos + 4]);
                    break;

                case 36:
                    plot.GetSnapshot().tix((int)BitConverter.ToInt16(Data, pos + 4));
                    break;

                case 37:
                    plot.GetSnapshot().tig(BitCodec.camk(Data[pos + 4]));
                    break;

                case 38:
                    valuePos = pos + 4;
                    plot.provider.bmjn(BinaryCodec.ReadShortString(Data, valuePos));
                    break;

                case 41:
                    plot.provider.bmkm((int)BitConverter.ToInt16(Data, pos + 4));
                    break;

                case 43:
                    plot.provider.bmkv(Data[pos + 4] != 0);
                    break;

                case 44:
                    plot.provider.bmkq(Data[pos + 4] != 0);
                    break;
            }
        }
        // Both diagonals are filled from the one entry of type 10, and each only when its flag was
        // set.
        if (diagonalPos != -1)
        {
            if (diagonalUp && diagonalPos + 4 < Data.Length)
            {
                line = plot.provider.bmju()[BorderSide.DiagonalUp];
                ReadCellValue(line, Data, diagonalPos + 4);
            }
            if (diagonalDown && diagonalPos + 4 < Data.Length)
            {
                ReadCellValue(plot.provider.bmju()[BorderSide.DiagonalDown], Data, diagonalPos + 4);
            }
        }
        Workbook.bcxd().qeu(plot.provider);
    }

    /// <summary>
    /// Reads the range header from the current Data, then up to the number of sub-records given at
    /// byte 30. Each sub-record must have type 2175; any other type is pushed back onto the reader
    /// for the caller. Each item is repeated once for every index from first to last, inclusive.
    /// </summary>
    private void ReadRanges(SheetRangeFormatter formatter, EofTrackingReader reader)
    {
        // Bits 0, 1 and 2 of byte 12 hold the vertical, skip-blanks and default-view flags.
        formatter.SetVertical((Data[12] & 1) != 0);
        formatter.SetSkipBlanks((Data[12] & 2) != 0);
        if ((Data[12] & 4) != 0)
        {
            formatter.awms = ViewState3.Default;
        }
        CellFormat9 item;
        int first, remaining, index1, index2;
        string text;
        int length;
        CellFormat9 copy;
        ushort flags;
        int last, kind;
        CellRange6 range = new CellRange6();
        range.bhlw = BitConverter.ToInt32(Data, 14);
        range.bhlx = BitConverter.ToUInt16(Data, 18);
        range.bhly = BitConverter.ToUInt16(Data, 22);
        range.bhlz = BitConverter.ToUInt16(Data, 26);
        formatter.SetRange(range);
        remaining = BitConverter.ToInt32(Data, 30);
        while (remaining > 0)
        {
            --remaining;
            RecordType = reader.ReadUInt16(ReadBuffer);
            if (RecordType != 2175)
            {
                reader.SeekRelative(-2);
                return;
            }
            amaz(reader, 0);
            flags = BitConverter.ToUInt16(Data, 12);
            item = new CellFormat9(formatter);
            // Bits 1 to 4 of the sub-record's flags pick the item kind. Kinds above 3 are dropped,
            // but they still count against remaining.
            kind = (flags >> 1) & 15;
            switch (kind)
            {
                case 0:
                    text = null;
                    length = BitConverter.ToInt32(Data, 38);
                    if (length > 0)
                    {
                        // The byte at 42 selects ASCII, with one byte per character, or UTF-16,
                        // with two bytes per character, for text starting at 43.
                        if (Data[42] == 0)
                        {
                            text = Encoding.ASCII.GetString(Data, 43, length);
                        }
                        else
                        {
                            text = Encoding.Unicode.GetString(Data, 43, length * 2);
                        }
                    }
                    item.nameList = text;
                    break;

                case 1:
                    index1 = BitConverter.ToInt32(Data, 30);
                    item.SetPaletteIndex(index1);
                    break;

                case 2:
                    index2 = BitConverter.ToInt32(Data, 30);
                    item.SetPaletteIndex(index2);
                    break;

                case 3:
                    item.SetReference(ColorConverter.sxf(BitConverter.ToInt32(Data, 30)), BitConverter.ToInt32(Data, 34));
                    break;

                default:
                    continue;
            }
            if ((flags & 1) != 0)
            {
                item.palette = AlignmentKind2.Split;
            }
            formatter.AddItem(item);
            // The span comes from bytes 14 and 18 when vertical and from bytes 22 and 26
            // otherwise. For example, first 3 and last 5 give items 3, 4 and 5, and first greater
            // than last gives only the one item.
            if (formatter.IsVertical())
            {
                first = BitConverter.ToInt32(Data, 14);
                last = BitConverter.ToInt32(Data, 18);
            }
            else
            {
                first = BitConverter.ToInt32(Data, 22);
                last = BitConverter.ToInt32(Data, 26);
            }
            item.themeIndex = first;
            while (first < last)
            {
                ++first;
                copy = new CellFormat9(formatter);
                copy.CopyFrom(item, null);
                copy.themeIndex = first;
                formatter.AddItem(copy);
            }
        }
    }

    /// <summary>
    /// Returns the buffer itself rather than a copy, so writes by the caller change what this
    /// reader parses.
    /// </summary>
    internal byte[] GetData()
    {
        return Data;
    }

    internal ushort GetDataEnd()
    {
        return RecordLength;
    }

    internal void SetDataEnd(ushort length)
    {
        RecordLength = length;
    }

    private sealed class TextCarrier : StatusReaderBase
    {
        private string text;
    }
}
