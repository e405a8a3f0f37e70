/// <summary>
/// Parses a fixed-layout big-endian record into typed fields and lets each field be changed in
/// place. The constructor reads the fields in byte order. It reads the later groups only when the
/// leading version allows, and it rejects input that has bytes left after the last field read. Each
/// setter first writes the new value into the stored bytes at that field's offset through the base
/// class, then updates the cached field. The offsets follow the read order: two bytes per 16-bit
/// field, four per 32-bit field and one per array byte.
/// </summary>
internal sealed class HeaderRecord10 : EntryWriter4
{
    private ushort version;

    private short revision;

    private ushort checksum;

    private ushort width;

    private ushort height;

    private short originX;

    private short originY;

    private short scaleX;

    private short scaleY;

    private short offsetX;

    private short offsetY;

    private short spacingX;

    private short spacingY;

    private short margin;

    private short padding;

    private short tail;

    private byte[] palette;

    private uint serial;

    private uint stamp;

    private uint marker;

    private uint token;

    private byte[] signature;

    private ushort flags;

    private ushort kind;

    private ushort group;

    private short index;

    private short slot;

    private short level;

    private ushort mode;

    private ushort rate;

    private uint duration;

    private uint span;

    private short bias;

    private short gain;

    private ushort limit;

    private ushort threshold;

    private ushort window;

    private ushort anchor;

    private ushort cursor;

    public HeaderRecord10(byte[] data)
           : base(FourCharCodes.KnownFourCc08, data)
    {
        // Fields are read strictly in this order, so moving or removing any read shifts every
        // later field and breaks the fixed offsets the setters use.
        BigEndianReader2 reader = new BigEndianReader2(data);
        this.version = reader.ReadUInt16();
        this.revision = reader.ReadInt16();
        this.checksum = reader.ReadUInt16();
        this.width = reader.ReadUInt16();
        this.height = reader.ReadUInt16();
        this.originX = reader.ReadInt16();
        this.originY = reader.ReadInt16();
        this.scaleX = reader.ReadInt16();
        this.scaleY = reader.ReadInt16();
        this.offsetX = reader.ReadInt16();
        this.offsetY = reader.ReadInt16();
        this.spacingX = reader.ReadInt16();
        this.spacingY = reader.ReadInt16();
        this.margin = reader.ReadInt16();
        this.padding = reader.ReadInt16();
        this.tail = reader.ReadInt16();
        // Ten raw bytes at offsets 32 to 41 go into a new array, so the palette does not share
        // storage with data.
        this.palette = new byte[10];
        for (int i = 0; i < this.palette.Length; i++)
        {
            this.palette[i] = reader.ReadByte();
        }

        this.serial = reader.ReadUInt32();
        this.stamp = reader.ReadUInt32();
        this.marker = reader.ReadUInt32();
        this.token = reader.ReadUInt32();
        // Four raw bytes at offsets 58 to 61 sit between token and flags.
        this.signature = new byte[4];
        for (int j = 0; j < this.signature.Length; j++)
        {
            this.signature[j] = reader.ReadByte();
        }

        this.flags = reader.ReadUInt16();
        this.kind = reader.ReadUInt16();
        this.group = reader.ReadUInt16();
        this.index = reader.ReadInt16();
        this.slot = reader.ReadInt16();
        this.level = reader.ReadInt16();
        this.mode = reader.ReadUInt16();
        this.rate = reader.ReadUInt16();
        // The version picks the expected length. Version 0 ends after rate at 78 bytes. Version 1
        // adds duration and span for 86 bytes. Versions 2 to 4 add five 16-bit fields for 96
        // bytes. Version 5 or above adds anchor and cursor for 100 bytes. Fields that are not read
        // keep their default of zero.
        if (this.GetVersion() > 0)
        {
            this.duration = reader.ReadUInt32();
            this.span = reader.ReadUInt32();
            if (this.GetVersion() > 1)
            {
                this.bias = reader.ReadInt16();
                this.gain = reader.ReadInt16();
                this.limit = reader.ReadUInt16();
                this.threshold = reader.ReadUInt16();
                this.window = reader.ReadUInt16();
                if (this.GetVersion() >= 5)
                {
                    this.anchor = reader.ReadUInt16();
                    this.cursor = reader.ReadUInt16();
                }
            }
        }

        // A record longer than the layout its version selects is rejected here. For example, 80
        // bytes with version 0 leaves the reader at 78, so this throws.
        if (reader.GetPosition() != data.Length)
        {
            throw new System.InvalidOperationException(ResourceStrings2.GetString(-923714328));
        }
    }

    public ushort GetVersion()
    {
        return this.version;
    }

    public void SetVersion(ushort value)
    {
        // Each setter writes the bytes before it assigns the field, so if the write throws, the
        // cached value is unchanged. Changing the version only rewrites the two bytes at offset 0;
        // it does not add or remove the optional fields.
        this.WriteWideRange(0, value);
        this.version = value;
    }

    public short GetRevision()
    {
        return this.revision;
    }

    public void SetRevision(short value)
    {
        this.WriteRange(2, value);
        this.revision = value;
    }

    public ushort GetChecksum()
    {
        return this.checksum;
    }

    public void SetChecksum(ushort value)
    {
        this.WriteWideRange(4, value);
        this.checksum = value;
    }

    public ushort GetWidth()
    {
        return this.width;
    }

    public void SetWidth(ushort value)
    {
        this.WriteWideRange(6, value);
        this.width = value;
    }

    public ushort GetHeight()
    {
        return this.height;
    }

    public void SetHeight(ushort value)
    {
        this.WriteWideRange(8, value);
        this.height = value;
    }

    public short GetOriginX()
    {
        return this.originX;
    }

    public void SetOriginX(short value)
    {
        this.WriteRange(10, value);
        this.originX = value;
    }

    public short GetOriginY()
    {
        return this.originY;
    }

    public void SetOriginY(short value)
    {
        this.WriteRange(12, value);
        this.originY = value;
    }

    public short GetScaleX()
    {
        return this.scaleX;
    }

    public void SetScaleX(short value)
    {
        this.WriteRange(14, value);
        this.scaleX = value;
    }

    public short GetScaleY()
    {
        return this.scaleY;
    }

    public void SetScaleY(short value)
    {
        this.WriteRange(16, value);
        this.scaleY = value;
    }

    public short GetOffsetX()
    {
        return this.offsetX;
    }

    public void SetOffsetX(short value)
    {
        this.WriteRange(18, value);
        this.offsetX = value;
    }

    public short GetOffsetY()
    {
        return this.offsetY;
    }

    public void SetOffsetY(short value)
    {
        this.WriteRange(20, value);
        this.offsetY = value;
    }

    public short GetSpacingX()
    {
        return this.spacingX;
    }

    public void SetSpacingX(short value)
    {
        this.WriteRange(22, value);
        this.spacingX = value;
    }

    public short GetSpacingY()
    {
        return this.spacingY;
    }

    public void SetSpacingY(short value)
    {
        this.WriteRange(24, value);
        this.spacingY = value;
    }

    public short GetMargin()
    {
        return this.margin;
    }

    public void SetMargin(short value)
    {
        this.WriteRange(26, value);
        this.margin = value;
    }

    public short GetPadding()
    {
        return this.padding;
    }

    public void SetPadding(short value)
    {
        this.WriteRange(28, value);
        this.padding = value;
    }

    public short GetTail()
    {
        return this.tail;
    }

    public void SetTail(short value)
    {
        this.WriteRange(30, value);
        this.tail = value;
    }

    /// <summary>
    /// Returns the cached array itself, so editing it changes what later getters see but does not
    /// rewrite the stored bytes.
    /// </summary>
    public byte[] GetPalette()
    {
        return this.palette;
    }

    public void SetPalette(byte[] value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923714351));
        }

        if (value.Length != 10)
        {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923714394));
        }

        // Each byte is written at offset 32 plus its index. The caller's array is then kept as is,
        // not copied, so later edits to it bypass the stored bytes.
        for (int i = 0; i < 10; i++)
        {
            this.WriteRange(32 + i, value[i]);
        }

        this.palette = value;
    }

    public uint GetSerial()
    {
        return this.serial;
    }

    public void SetSerial(uint value)
    {
        // Each 32-bit field takes four bytes, so serial, stamp, marker and token sit at 42, 46, 50
        // and 54.
        this.WriteRange(42, value);
        this.serial = value;
    }

    public uint GetStamp()
    {
        return this.stamp;
    }

    public void SetStamp(uint value)
    {
        this.WriteRange(46, value);
        this.stamp = value;
    }

    public uint GetMarker()
    {
        return this.marker;
    }

    public void SetMarker(uint value)
    {
        this.WriteRange(50, value);
        this.marker = value;
    }

    public uint GetToken()
    {
        return this.token;
    }

    public void SetToken(uint value)
    {
        this.WriteRange(54, value);
        this.token = value;
    }

    public byte[] GetSignature()
    {
        return this.signature;
    }

    public void SetSignature(byte[] value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923714370));
        }

        if (value.Length != 4)
        {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923714429));
        }

        // As with the palette, bytes go to offsets 58 to 61 first, then the caller's array is kept
        // uncopied.
        for (int i = 0; i < 4; i++)
        {
            this.WriteRange(58 + i, value[i]);
        }

        this.signature = value;
    }

    public ushort GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(ushort value)
    {
        this.WriteWideRange(62, value);
        this.flags = value;
    }

    public ushort GetKind()
    {
        return this.kind;
    }

    public void SetKind(ushort value)
    {
        this.WriteWideRange(64, value);
        this.kind = value;
    }

    public ushort GetGroup()
    {
        return this.group;
    }

    public void SetGroup(ushort value)
    {
        this.WriteWideRange(66, value);
        this.group = value;
    }

    public short GetIndex()
    {
        return this.index;
    }

    public void SetIndex(short value)
    {
        this.WriteRange(68, value);
        this.index = value;
    }

    public short GetSlot()
    {
        return this.slot;
    }

    public void SetSlot(short value)
    {
        this.WriteRange(70, value);
        this.slot = value;
    }

    public short GetLevel()
    {
        return this.level;
    }

    public void SetLevel(short value)
    {
        this.WriteRange(72, value);
        this.level = value;
    }

    public ushort GetMode()
    {
        return this.mode;
    }

    public void SetMode(ushort value)
    {
        this.WriteWideRange(74, value);
        this.mode = value;
    }

    public ushort GetRate()
    {
        return this.rate;
    }

    public void SetRate(ushort value)
    {
        this.WriteWideRange(76, value);
        this.rate = value;
    }

    public uint GetDuration()
    {
        return this.duration;
    }

    public void SetDuration(uint value)
    {
        // The constructor reads duration only from version 1 on, but this setter writes at 78
        // whatever the version.
        this.WriteRange(78, value);
        this.duration = value;
    }

    public uint GetSpan()
    {
        return this.span;
    }

    public void SetSpan(uint value)
    {
        this.WriteRange(82, value);
        this.span = value;
    }

    public short GetBias()
    {
        return this.bias;
    }

    public void SetBias(short value)
    {
        this.WriteRange(86, value);
        this.bias = value;
    }

    public short GetGain()
    {
        return this.gain;
    }

    public void SetGain(short value)
    {
        this.WriteRange(88, value);
        this.gain = value;
    }

    public ushort GetLimit()
    {
        return this.limit;
    }

    public void SetLimit(ushort value)
    {
        this.WriteWideRange(90, value);
        this.limit = value;
    }

    public ushort GetThreshold()
    {
        return this.threshold;
    }

    public void SetThreshold(ushort value)
    {
        this.WriteWideRange(92, value);
        this.threshold = value;
    }

    public ushort GetWindow()
    {
        return this.window;
    }

    public void SetWindow(ushort value)
    {
        this.WriteWideRange(94, value);
        this.window = value;
    }

    public ushort GetAnchor()
    {
        return this.anchor;
    }

    public void SetAnchor(ushort value)
    {
        // Anchor and cursor are parsed only for version 5 or above. Their offsets, 96 and 98, are
        // the last four bytes of that layout.
        this.WriteWideRange(96, value);
        this.anchor = value;
    }

    public ushort GetCursor()
    {
        return this.cursor;
    }

    public void SetCursor(ushort value)
    {
        this.WriteWideRange(98, value);
        this.cursor = value;
    }

    public bool IsCompressed()
    {
        // Tests bit 7 (value 128) of the cached flags. For example, flags 0x0081 gives true and
        // 0x0001 gives false.
        return (this.flags & 128) != 0;
    }
}

/// <summary>
/// Maps the export's color type to a raster header. Only the three listed types are accepted; any
/// other throws NotSupportedException with the type formatted into the message.
/// </summary>
internal static class DicomCodecFactory
{
    public static RasterHeaderInfo CreateCodec(DicomExport export)
    {
        if (export == null)
        {
            // A null export is rejected before its color type is read.
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923664224));
        }

        switch (export.GetColorType())
        {
        case ZenviNor.FileFormats.Dicom.ColorType.Grayscale8Bit:
            return CreateGrayscale8Header();
        case ZenviNor.FileFormats.Dicom.ColorType.Grayscale16Bit:
            return CreateGrayscale16Header();
        case ZenviNor.FileFormats.Dicom.ColorType.Rgb24Bit:
            return CreateRgb24Header(export);
        default:
            throw new System.NotSupportedException(string.Format(ResourceStrings2.GetString(-923661343), export.GetColorType()));
        }
    }

    private static RasterHeaderInfo CreateGrayscale8Header()
    {
        // Both grayscale headers use Monochrome2 with one component. They differ only in the
        // trailing numbers, 8, 8, 7 against 16, 16, 15, where the last is one below the other two.
        return new RasterHeaderInfo(PhotometricInterpretation3.Monochrome2, (DimensionInfo)0, (ColorSpace2)0, 1, 8, 8, 7);
    }

    private static RasterHeaderInfo CreateGrayscale16Header()
    {
        return new RasterHeaderInfo(PhotometricInterpretation3.Monochrome2, (DimensionInfo)0, (ColorSpace2)0, 1, 16, 16, 15);
    }

    private static RasterHeaderInfo CreateRgb24Header(DicomExport export)
    {
        // RLE compression switches both values: photometric becomes 2 and planar becomes 1, while
        // any other compression keeps 1 and 0. These integers are cast straight to the enums, so
        // their meaning rests on those enums' numbering.
        int photometric = export.GetCompression().Type == ZenviNor.FileFormats.Dicom.CompressionType.Rle ? 2 : 1;
        int planar = export.GetCompression().Type == ZenviNor.FileFormats.Dicom.CompressionType.Rle ? 1 : 0;
        return new RasterHeaderInfo((PhotometricInterpretation3)photometric, (DimensionInfo)planar, (ColorSpace2)0, 3, 8, 8, 7);
    }
}

/// <summary>
/// Pops the top operand and re-reads its text through the reader's own tokenizer. It then pushes
/// whether that left the reader closed.
/// </summary>
internal sealed class ScriptBlockHandler : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        // A null reader or an empty stack returns with nothing popped or pushed.
        if (reader == null)
        {
            return;
        }

        if (reader.GetItemCount() < 1)
        {
            return;
        }

        TypedValue item = reader.PopItem();
        item.SetTypeInfo((BlockFlags)1);
        // The item is formatted into a new in-memory stream, with a second resource string
        // appended after it.
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        System.IO.StreamWriter writer = new System.IO.StreamWriter(stream);
        writer.Write(ResourceStrings2.GetString(-923309554), item);
        writer.Write(ResourceStrings2.GetString(-923334665));
        // Flush must come before the seek, or the writer's buffered text would not yet be in the
        // stream. Rewinding to 0 lets LoadStream read from the start.
        writer.Flush();
        stream.Seek(0L, System.IO.SeekOrigin.Begin);
        reader.LoadStream(stream);
        reader.AttachSource(new FormulaTokenizer(reader, -1));
        // Tokens are read until the tokenizer reports spacing or no bytes remain. Position <=
        // Length - 1 holds while at least one byte is left.
        while (!reader.GetSource().IsSpacing() && stream.Position <= stream.Length - 1L)
        {
            reader.GetSource().ReadToken();
        }

        // The closed state produced by the tokens is pushed as a boolean and then cleared, so the
        // reader is not left closed afterwards.
        reader.PushItem(new BooleanValue(reader.IsClosed()));
        reader.SetClosed(false);
    }
}

/// <summary>
/// Copies the operand found a given depth below the count onto the top of the stack and leaves the
/// others in place.
/// </summary>
internal sealed class StackReorderHandler : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }

        // Fewer than two items cannot hold both a count and a target, so nothing is popped.
        if (reader.GetItemCount() < 2)
        {
            return;
        }

        TypedValue top = reader.PopItem();
        // A non-numeric count throws after it has already been popped.
        if (!(top is NumericValue2))
        {
            throw new System.Exception(ResourceStrings2.GetString(-923438604));
        }

        // A negative count, or one with no item that far below it, returns early, and the count
        // item stays popped.
        int count = ((NumericValue2)top).GetValue();
        if (count < 0 || count >= reader.GetItemCount())
        {
            return;
        }

        // Example with bottom-to-top a b c 2. Count 2 is below the 3 items left, so c and then b
        // move to the side stack. Then a is popped and pushed onto it too. Unwinding pushes a, b
        // and c back in order, and the copy of a goes last, giving a b c a. A count of 0
        // duplicates the top item.
        System.Collections.Generic.Stack<TypedValue> items = new System.Collections.Generic.Stack<TypedValue>();
        while (count > 0)
        {
            count--;
            items.Push(reader.PopItem());
        }

        TypedValue target = reader.PopItem();
        items.Push(target);
        // The original object returns to its own slot, and the value from Copy is what goes on
        // top.
        target = target.Copy();
        while (items.Count > 0)
        {
            reader.PushItem(items.Pop());
        }

        reader.PushItem(target);
    }
}

internal sealed class CadTableGeometryFactory : IBaseObjectProvider
{
    /// <summary>
    /// Returns a new table geometry object on each call.
    /// </summary>
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.CadTableGeometry();
    }
}

internal sealed class CadRevolvedSurfaceFactory : ICadEntityProvider
{
    /// <summary>
    /// Returns a new revolved surface entity on each call.
    /// </summary>
    public ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase GetCadEntity()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.CadRevolvedSurface();
    }
}

/// <summary>
/// Emits dimension-style fields through overrides whose names say read but which write. Each
/// override sends its fields in a fixed order.
/// </summary>
internal class DimensionStyleTableWriter : DimStyleReader
{
    public DimensionStyleTableWriter(BitWriter5 writer, ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable table, DimensionData data)
           : base(writer, table, data)
    {
        // The base-class hasFlag field is set true for every instance built through this
        // constructor.
        this.hasFlag = true;
    }

    protected override void ReadTables()
    {
        // The stream order is two doubles, then a small integer, then a color. Reordering these
        // lines changes the output layout.
        this.WriteDouble(this.DimStyleTable().Dimfxl);
        this.WriteDouble(this.DimStyleTable().Dimjogang);
        this.WriteSmallInt(this.DimStyleTable().Dimtfill);
        this.WriteColor(this.DimStyleTable().Dimtfillclr);
    }

    protected override void ReadXdata()
    {
        // Dimarcsym is cast to short before it is written as a small integer.
        this.WriteSmallInt((short)this.DimStyleTable().Dimarcsym);
    }

    protected override void ReadBody()
    {
        this.WriteFlag(this.DimStyleTable().Dimfxlon);
    }
}

/// <summary>
/// Adds steps before and after the base close and initialize, and routes strings to a field writer.
/// </summary>
internal sealed class DocumentPartWriter : SeqendObject
{
    public override void Close()
    {
        // The data list is initialized before the base close runs, and the context state is synced
        // only after that close completes.
        this.InitializeDataList();
        base.Close();
        this.SyncContextState();
    }

    public override void WriteString(string value)
    {
        // Strings go to WriteStringField instead of the base WriteString.
        this.WriteStringField(value);
    }

    protected override void OnInitialize()
    {
        // OnUpdate runs before the base initialization.
        this.OnUpdate();
        base.OnInitialize();
    }
}

internal sealed class EmptyStreamWriter3 : ValueSerializer3
{
    /// <summary>
    /// Writes nothing to the stream, whatever the header.
    /// </summary>
    internal override void Write2(PacketHeader3 header, System.IO.Stream stream)
    {
    }
}

internal sealed class EntryStreamLoader : RecordReader11
{
    /// <summary>
    /// Wraps the incoming record and reads one little-endian 32-bit integer as its entry kind. It
    /// then replaces the caller's record through the ref parameter and always reports success.
    /// </summary>
    protected override bool ReadBody(ref RecordBase3 record, System.IO.BinaryReader reader)
    {
        PayloadHolder3 holder = new PayloadHolder3(record);
        // The value returned by GetFlags5 is discarded.
        holder.GetFlags5();
        holder.SetPayload((EntryKind3)reader.ReadInt32());
        record = holder;
        return true;
    }
}

internal sealed class HeaderStreamReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey frame, System.IO.Stream stream)
    {
        // The block's recorded start is 8 bytes before the position at which this method begins
        // reading.
        long start = stream.Position - 8L;
        CacheKey key = new CacheKey(frame);
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        // Six little-endian 32-bit values follow in this order: id, palette usage, offset, length,
        // stride and checksum.
        key.SetId(reader.ReadUInt32());
        key.SetPalette((DibColorUsage)reader.ReadUInt32());
        key.SetOffset(reader.ReadUInt32());
        key.SetLength(reader.ReadUInt32());
        key.SetStride(reader.ReadUInt32());
        key.SetChecksum(reader.ReadUInt32());
        // The palette value is narrowed through uint to ushort, keeping only its low 16 bits. For
        // example, 0x00010002 becomes 2.
        DibImageBlock block = new DibImageBlock(start, key.GetRevision(), key.GetOffset(), key.GetLength(), key.GetStride(), key.GetChecksum(), (ParameterMode)(ushort)(uint)key.GetPalette());
        // The payload is read from the same reader, right after the six values, and stored on the
        // key. The key then replaces the caller's frame, and true is always returned.
        key.SetProfile(block.ReadPayload(reader));
        frame = key;
        return true;
    }
}

internal sealed class ObjectReaderWrapper : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, System.IO.Stream stream)
    {
        FillEllipseRecord record = new FillEllipseRecord(header);
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        // The 32-bit key is read before the branch. IsEllipseFilled then chooses between the
        // short-rectangle reader and the vector reader for the brush payload.
        record.SetKey(reader.ReadInt32());
        if (record.IsEllipseFilled())
        {
            // Each payload is cast through object to the brush type of its branch.
            record.SetBrush((ShortVector4)(object)new ShortRectangleReader().ReadPayload(reader));
        }
        else
        {
            record.SetBrush((FloatRect3)(object)new Vector3Reader().ReadPayload(reader));
        }

        // The new record replaces the caller's header, and the method always reports success.
        header = record;
        return true;
    }
}
