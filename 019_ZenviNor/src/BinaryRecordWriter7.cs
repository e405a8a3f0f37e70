/*
 * Serializes a document into a little-endian binary stream of length-prefixed records. StartHeader
 * writes the header, remembers it and resets the longest-record tracker. Each element then goes
 * through WriteRecord, which backpatches its own size in 16-bit words. PatchHeaderCounts then
 * seeks back into the header to fill in the total size, a level count and the longest record.
 * WriteDocument chooses between an in-memory element list and a streamed source; the streamed
 * source may be followed by generated overlay records.
 */
using System.Collections.Generic;
using System.Text;
using ZenviNor;

internal sealed class BinaryRecordWriter7
{
    /// <summary>
    /// Set by StartHeader; PatchHeaderCounts reads it to locate the size field, so StartHeader must
    /// run first.
    /// </summary>
    private BitmapHeader6 header;

    /// <summary>
    /// Longest record written since StartHeader, in 16-bit words; PatchHeaderCounts writes it last.
    /// </summary>
    private long maxRecordLength;

    private readonly StreamContainer stream;

    internal BinaryRecordWriter7(StreamContainer a)
    {
        stream = a;
    }

    public StreamContainer GetStream()
    {
        return stream;
    }

    /// <summary>
    /// Low byte first: 0x1234 is written as 34 12.
    /// </summary>
    internal void WriteInt16(short a)
    {
        byte[] buffer = new byte[2]
        {
            (byte)a,
            (byte)(a >> 8)
        };
        stream.Write(buffer, 0, 2);
    }

    /// <summary>
    /// Same two-byte little-endian layout as WriteInt16 but taking an int; bits above 15 are
    /// dropped.
    /// </summary>
    internal void WriteWord(int a)
    {
        byte[] buffer = new byte[2]
        {
            (byte)a,
            (byte)(a >> 8)
        };
        stream.Write(buffer, 0, 2);
    }

    /// <summary>
    /// Little-endian: 0x11223344 is written as 44 33 22 11.
    /// </summary>
    internal void WriteInt32(int a)
    {
        byte[] buffer = new byte[4]
        {
            (byte)a,
            (byte)(a >> 8),
            (byte)(a >> 16),
            (byte)(a >> 24)
        };
        stream.Write(buffer, 0, 4);
    }

    internal void WriteInt32Array(int[] a)
    {
        foreach (int value in a)
        {
            WriteInt32(value);
        }
    }

    /// <summary>
    /// Packs every value into one buffer so the stream gets a single write; each value goes low
    /// byte first.
    /// </summary>
    internal void WriteInt16Array(short[] a)
    {
        byte[] array = new byte[a.Length * 2];
        int num = 0;
        for (int index = 0; index < a.Length; index++)
        {
            array[num++] = (byte)a[index];
            array[num++] = (byte)(a[index] >> 8);
        }
        stream.Write(array, 0, array.Length);
    }

    /// <summary>
    /// Writes left, top, right, bottom as 16-bit values; coordinates outside the short range wrap
    /// when cast.
    /// </summary>
    internal void WriteRectangle(Rectangle a)
    {
        short[] values = new short[4]
        {
            (short)a.X,
            (short)a.Y,
            (short)a.Right,
            (short)a.Bottom
        };
        WriteInt16Array(values);
    }

    /// <summary>
    /// Takes a long so values up to 0xFFFFFFFF fit; only the low four bytes are written,
    /// little-endian.
    /// </summary>
    internal void WriteUInt32(long a)
    {
        byte[] buffer = new byte[4]
        {
            (byte)a,
            (byte)(a >> 8),
            (byte)(a >> 16),
            (byte)(a >> 24)
        };
        stream.Write(buffer, 0, 4);
    }

    internal void WriteByte(byte a)
    {
        byte[] buffer = new byte[1] { a };
        stream.Write(buffer, 0, 1);
    }

    internal void WriteBytes(byte[] a)
    {
        stream.Write(a, 0, a.Length);
    }

    internal void WritePointYX(Point a)
    {
        WriteInt16((short)a.Y);
        WriteInt16((short)a.X);
    }

    internal void WritePoint(Point a)
    {
        WriteInt16((short)a.X);
        WriteInt16((short)a.Y);
    }

    internal void WritePoints(Point[] a)
    {
        short[] array = new short[a.Length * 2];
        int num = 0;
        for (int index = 0; index < a.Length; index++)
        {
            array[num++] = (short)a[index].X;
            array[num++] = (short)a[index].Y;
        }
        WriteInt16Array(array);
    }

    /// <summary>
    /// Order is bottom, right, top, left, the reverse of WriteRectangle.
    /// </summary>
    internal void WriteRectangleReversed(Rectangle a)
    {
        short[] values = new short[4]
        {
            (short)a.Bottom,
            (short)a.Right,
            (short)a.Y,
            (short)a.X
        };
        WriteInt16Array(values);
    }

    /// <summary>
    /// Writes the bits 16-23, 8-15 and 0-7 of the int in that order, then a zero byte: 0x112233
    /// becomes 11 22 33 00, and any bits above 23 are ignored.
    /// </summary>
    internal void WriteColor(int a)
    {
        byte[] bytes = new byte[4]
        {
            (byte)(a >> 16),
            (byte)(a >> 8),
            (byte)a,
            0
        };
        WriteBytes(bytes);
    }

    /// <summary>
    /// Same byte order as WriteColor, with b in place of the trailing zero.
    /// </summary>
    internal void WriteColorWithAlpha(int a, byte b)
    {
        byte[] bytes = new byte[4]
        {
            (byte)(a >> 16),
            (byte)(a >> 8),
            (byte)a,
            b
        };
        WriteBytes(bytes);
    }

    /// <summary>
    /// Pads odd-length UTF-8 output with b so the next write starts on a 16-bit boundary: three
    /// bytes get one pad byte, four get none. No length or terminator is written.
    /// </summary>
    internal void WriteUtf8StringPadded(string a, byte b)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(a);
        stream.Write(bytes, 0, bytes.Length);
        if (bytes.Length % 2 != 0)
        {
            stream.WriteByte(b);
        }
    }

    /// <summary>
    /// Same even-length padding as WriteUtf8StringPadded, but using code page 1250 and always a
    /// zero pad byte.
    /// </summary>
    internal void WriteCp1250StringPadded(string a)
    {
        byte[] bytes = EncodingHelper2.GetEncoding(1250).GetBytes(a);
        stream.Write(bytes, 0, bytes.Length);
        if (bytes.Length % 2 != 0)
        {
            stream.WriteByte(0);
        }
    }

    /// <summary>
    /// Unlike the padded writers, always appends exactly one zero byte and does not align to an
    /// even length.
    /// </summary>
    internal void WriteNullTerminatedString(string a)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(a);
        stream.Write(bytes, 0, bytes.Length);
        stream.WriteByte(0);
    }

    /// <summary>
    /// With metadata, a 22-byte prefix (uint32, word, rectangle, word, int, word) comes before the
    /// 18-byte core. This puts the data-size field at byte 28 instead of 6. PatchHeaderCounts later
    /// overwrites that field, the compression word after it and the following 32-bit offset field.
    /// </summary>
    internal void WriteHeader(BitmapHeader6 a)
    {
        if (a.GetHasMetadata())
        {
            a.GetViewport().cnsc((int)a.GetViewport().cnsr());
            WriteUInt32(2596720087L);
            WriteWord(a.GetViewport().cnsd());
            WriteRectangle(a.GetViewport().cnsj());
            WriteWord(a.GetViewport().cnsf());
            WriteInt32(a.GetViewport().cnsh());
            WriteWord(a.GetViewport().cnsb());
        }
        WriteInt16(a.GetFlags());
        WriteInt16(a.GetDepth());
        WriteInt16(a.GetResolution());
        WriteUInt32(a.GetDataSize());
        WriteWord(a.GetCompression());
        WriteUInt32(a.GetOffset());
        WriteInt16(a.GetReserved());
    }

    /// <summary>
    /// Must come before every WriteRecord of a document, because it resets maxRecordLength and
    /// stores the header that PatchHeaderCounts reads.
    /// </summary>
    internal void StartHeader(BitmapHeader6 a)
    {
        header = a;
        WriteHeader(a);
        maxRecordLength = 0L;
    }

    /// <summary>
    /// Record layout is a 4-byte length placeholder, a 2-byte type code, then the body that the
    /// serializer writes through this writer.
    /// </summary>
    internal void WriteRecord(ChunkWriterBase a, Element5 b)
    {
        long position = stream.Position;
        WriteUInt32(0L);
        WriteInt16((short)TypeRegistry.GetCode(b));
        a.WriteHeader(b, this);
        // The length covers the whole record, including the 6-byte prefix. An odd total gets one
        // zero pad byte and is then halved to words: 6 + 5 body bytes = 11, padded to 12, stored
        // as 6.
        long num = stream.Position - position;
        if (num % 2 == 1)
        {
            stream.WriteByte(0);
            num++;
        }
        num /= 2;
        maxRecordLength = ((num > maxRecordLength) ? num : maxRecordLength);
        // Backpatches the placeholder, then moves back to the end so the next record is appended
        // after this one.
        stream.Position = position;
        WriteUInt32(num);
        stream.Position = stream.Length;
    }

    /// <summary>
    /// Seeks to the size field (byte 28 with metadata, 6 without) and writes the stream length in
    /// words, less 11 words for the 22-byte metadata prefix: 1000 bytes with metadata gives 489.
    /// The next word receives the level count a, and the next 32 bits receive the longest record
    /// length.
    /// </summary>
    internal void PatchHeaderCounts(int a)
    {
        long length = stream.Length;
        stream.Position = (header.GetHasMetadata() ? 28 : 6);
        WriteUInt32(length / 2 - (header.GetHasMetadata() ? 11 : 0));
        // When this branch is taken, the two bytes are skipped and the value already in the header
        // stays.
        if (a == 0 && a > header.GetCompression())
        {
            stream.Seek(2L, SeekOrigin.Current);
        }
        else
        {
            WriteWord(a);
        }
        WriteUInt32(maxRecordLength);
    }

    /// <summary>
    /// Cached images serialize their in-memory list. Otherwise the backing stream is read while
    /// holding its SyncRoot lock, so other lockers of that container wait until writing finishes.
    /// </summary>
    internal void WriteDocument(CachedRasterImage a)
    {
        if (a.IsCached)
        {
            WriteCachedDocument(a);
            return;
        }
        lock (a.DataStreamContainer.SyncRoot)
        {
            WriteStreamedDocument(a);
        }
    }

    /// <summary>
    /// Appends an EndMarker to the image's own list when the last item is not one, so the list is
    /// changed and a later call won't add a second.
    /// </summary>
    internal void WriteCachedDocument(CachedRasterImage a)
    {
        if (a.GetSettings().Count == 0 || !(a.GetSettings()[a.GetSettings().Count - 1] is EndMarker))
        {
            a.AddItem(new EndMarker());
        }
        StartHeader(a.GetInnerImage());
        int num;
        for (num = 0; num < a.GetSettings().Count; num++)
        {
            Element5 element = (Element5)a.GetSettings()[num];
            ChunkWriterBase writer = SerializerMap.CreateSerializer(element);
            WriteRecord(writer, element);
        }
        // The level count is taken from SlotAllocator over the full list after all records are
        // written, then patched into the header.
        num = SlotAllocator.CountLevels(a.GetSettings());
        PatchHeaderCounts(num);
    }

    internal void WriteStreamedDocument(CachedRasterImage a)
    {
        StartHeader(a.GetInnerImage());
        CadBlockStreamReader reader = new CadBlockStreamReader(a.DataStreamContainer.Stream);
        reader.Initialize();
        int count;
        Element5[] overlay = CreateOverlayRecords(a);
        // Without an overlay, every non-null element is copied, EndMarker included. The count is
        // one more than the largest dput among CountSource elements, and stays 1 when there are
        // none.
        if (overlay == null)
        {
            int maxIndex = 0;
            while (!reader.GetEndReached())
            {
                Element5 element = reader.ReadNextObject();
                if (element != null)
                {
                    ChunkWriterBase writer = SerializerMap.CreateSerializer(element);
                    WriteRecord(writer, element);
                    CountSource counter = element as CountSource;
                    if (counter != null && counter.dput() > maxIndex)
                    {
                        maxIndex = counter.dput();
                    }
                }
            }
            count = maxIndex + 1;
        }
        else
        {
            // One IdState is shared by the stream pass and the overlay pass, so both pass through
            // the same allocator state.
            SlotAllocator.IdState state = new SlotAllocator.IdState();
            while (!reader.GetEndReached())
            {
                Element5 element2 = reader.ReadNextObject();
                // The stream's EndMarker is dropped because the overlay list ends with its own.
                if (element2 != null && !(element2 is EndMarker))
                {
                    SlotAllocator.Assign(element2, state);
                    ChunkWriterBase writer2 = SerializerMap.CreateSerializer(element2);
                    WriteRecord(writer2, element2);
                }
            }
            // Each ItemCountProxy takes the dput of the nearest preceding CountSource in the
            // overlay, or -1 if none has appeared yet.
            int lastIndex = -1;
            foreach (Element5 element3 in overlay)
            {
                SlotAllocator.Assign(element3, state);
                if (element3 is CountSource)
                {
                    lastIndex = (element3 as CountSource).dput();
                }
                else if (element3 is ItemCountProxy)
                {
                    (element3 as ItemCountProxy).SetIndex(lastIndex);
                }
                ChunkWriterBase writer3 = SerializerMap.CreateSerializer(element3);
                WriteRecord(writer3, element3);
            }
            // In this branch the level count covers only the overlay records.
            count = SlotAllocator.CountLevels(overlay);
        }
        // Puts the reader's stream position back after the last read, before the header is
        // patched.
        reader.RestorePosition();
        PatchHeaderCounts(count);
    }

    /// <summary>
    /// Returns null when ShapeCodecBase.TryRead fails, and the caller then copies the stream
    /// unchanged. Otherwise it builds a fixed run of setting records, then one ElementProperties
    /// per text line, then an EndMarker.
    /// </summary>
    private static Element5[] CreateOverlayRecords(CachedRasterImage a)
    {
        FloatPoint dpi = new FloatPoint((float)a.GetDpiX(), (float)a.GetDpiY());
        Color background = a.GetBackgroundColor();
        if (!ShapeCodecBase.TryRead(dpi, a, new ArgbColor3(background.ToArgb()), out var lines, out var width, out var height, out var font, out var origin, out var offsets, out var foreground, out var fill))
        {
            return null;
        }
        List<Element5> list = new List<Element5>();
        TargetHolder targetHolder = new TargetHolder();
        targetHolder.SetTarget((nna)8);
        list.Add(targetHolder);
        list.Add(new SettingValue());
        tdt locationHolder = new tdt();
        locationHolder.SetLocation(new Point(a.GetInnerImage().GetWidth(), a.GetInnerImage().GetHeight()));
        list.Add(locationHolder);
        IntValueHolder3 valueHolder = new IntValueHolder3();
        valueHolder.SetValue(fill.ToArgb());
        list.Add(valueHolder);
        IndexedTarget indexedTarget = new IndexedTarget();
        indexedTarget.Target((vao)2);
        list.Add(indexedTarget);
        SettingsHolder3 settingsHolder = new SettingsHolder3();
        settingsHolder.dpuu(0);
        PointMarker marker = new PointMarker();
        marker.__n9cd164cfa747cb7cd7dfec4c(foreground.ToArgb());
        marker.SetIndex((ElementNode2)0);
        marker.SetLocation(new Point(0, 0));
        settingsHolder.SetSettings(marker);
        list.Add(settingsHolder);
        ItemCountProxy proxy0 = new ItemCountProxy();
        proxy0.SetIndex(0);
        list.Add(proxy0);
        ZbdHolder payloadHolder = new ZbdHolder();
        payloadHolder.dpuu(1);
        RenderContext3 renderContext = new RenderContext3();
        renderContext.SetDepth(fill.ToArgb());
        renderContext.SetState((ColorValue3)0);
        payloadHolder.Payload(renderContext);
        list.Add(payloadHolder);
        ItemCountProxy proxy1 = new ItemCountProxy();
        proxy1.SetIndex(1);
        list.Add(proxy1);
        ScriptState scriptState = new ScriptState();
        scriptState.dpuu(2);
        ImageDescriptor descriptor = new ImageDescriptor();
        descriptor.SetSignature(font.GetFontName());
        descriptor.SetResolution((int)origin.GetY());
        scriptState.SetContext(descriptor);
        list.Add(scriptState);
        ItemCountProxy proxy2 = new ItemCountProxy();
        proxy2.SetIndex(2);
        list.Add(proxy2);
        RectangleHolder rectangleHolder = new RectangleHolder();
        // Each side is width or height plus the font descent, rounded by adding 0.5 and
        // truncating: 100.2 + 2.4 = 102.6 gives 103.
        rectangleHolder.SetArea(new Rectangle(0, 0, (int)(width + font.GetDescent() + 0.5f), (int)(height + font.GetDescent() + 0.5f)));
        list.Add(rectangleHolder);
        LinkedItemHolder linkedItemHolder = new LinkedItemHolder();
        linkedItemHolder.SetLinkedItem((LinkedItem)24);
        list.Add(linkedItemHolder);
        ClassRecordFlags flags = new ClassRecordFlags();
        flags.SetCount(foreground.ToArgb());
        list.Add(flags);
        // offsets is indexed in step with lines, so it must have at least as many entries.
        for (int i = 0; i < lines.Length; i++)
        {
            ElementProperties properties = new ElementProperties();
            properties.SetLabel(lines[i]);
            properties.SetLocation(new Point((int)offsets[i].GetX(), (int)offsets[i].GetY()));
            list.Add(properties);
        }
        list.Add(new EndMarker());
        return list.ToArray();
    }

}
