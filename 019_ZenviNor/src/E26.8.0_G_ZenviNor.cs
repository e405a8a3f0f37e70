/// <summary>
/// Wraps another partial ARGB32 loader. Blocks given in source coordinates are shifted into target
/// coordinates, and when the rectangles differ and padding is requested, each block is widened to
/// the full target width, with any skipped rows sent as zero-filled blocks. processedRows is the
/// counter shared by the gap filling, the block forwarding and FlushPendingRows, so blocks must
/// arrive top to bottom with one constant width, and FlushPendingRows must follow the last block to
/// emit any rows still missing at the bottom. The other classes in this file supply fixed codes, a
/// PSD-style header probe with an entry reader, and a short that packs two flag bytes.
/// </summary>
internal sealed class RegionClipLoader : ZenviNor.IPartialArgb32PixelLoader {
    private readonly ZenviNor.Rectangle bounds;
    private readonly ZenviNor.Point offset;
    private readonly ZenviNor.IPartialArgb32PixelLoader innerLoader;
    private readonly bool needsPadding;
    private int processedRows;
    /// <summary>
    /// A value of −1 means no block has been seen yet. The first block's width becomes the width
    /// that every later block must match.
    /// </summary>
    private int expectedWidth = -1;
    public RegionClipLoader(ZenviNor.Rectangle sourceBounds, ZenviNor.Rectangle targetBounds, ZenviNor.IPartialArgb32PixelLoader loader, bool padRows) {
        int offsetX = sourceBounds.X - targetBounds.X;
        int offsetY = sourceBounds.Y - targetBounds.Y;
        offset = new ZenviNor.Point(offsetX, offsetY);
        bounds = targetBounds;
        innerLoader = loader;
        // Padding is turned off when both rectangles are equal, so blocks then pass straight
        // through after the offset shift.
        needsPadding = sourceBounds.Equals((object)targetBounds) ? false : padRows;
    }
    public void Process(ZenviNor.Rectangle pixelsRectangle, int[] pixels, ZenviNor.Point start, ZenviNor.Point end) {
        pixelsRectangle.X = pixelsRectangle.X + offset.X;
        pixelsRectangle.Y = pixelsRectangle.Y + offset.Y;
        if (!needsPadding) {
            innerLoader.Process(pixelsRectangle, pixels, start, end);
            return;
        }
        PadMissingRows(pixelsRectangle);
        ProcessPaddedRows(pixelsRectangle, pixels, start, end);
    }
    public void FlushPendingRows() {
        // Example: with a target height of 100 and 70 rows already processed, this sends one
        // zero-filled, full-width block of 30 rows starting at row 70.
        if (needsPadding && processedRows < bounds.Height) {
            ZenviNor.Rectangle rest = new ZenviNor.Rectangle(0, processedRows, bounds.Width, bounds.Height - processedRows);
            ProcessEmptyRows(rest);
        }
    }
    private void PadMissingRows(ZenviNor.Rectangle pixelsRectangle) {
        if (expectedWidth < 0) {
            expectedWidth = pixelsRectangle.Width;
        } else if (expectedWidth != pixelsRectangle.Width) {
            throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923417383));
        }
        // The gap runs from the last processed row to the top of the block. For example,
        // processedRows 10 and a block at Y 25 produce a zero-filled block of 15 rows.
        if (processedRows < pixelsRectangle.Y) {
            ZenviNor.Rectangle gap = new ZenviNor.Rectangle(0, processedRows, bounds.Width, pixelsRectangle.Y - processedRows);
            ProcessEmptyRows(gap);
        }
    }
    private void ProcessPaddedRows(ZenviNor.Rectangle pixelsRectangle, int[] pixels, ZenviNor.Point start, ZenviNor.Point end) {
        // After gap filling, the counter equals Y unless the block starts above rows already sent.
        // An overlapping or out-of-order block therefore throws here.
        if (processedRows != pixelsRectangle.Y) {
            throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923417457));
        }
        // A block at least as wide as the target is forwarded without being copied.
        if (pixelsRectangle.Width >= bounds.Width) {
            innerLoader.Process(pixelsRectangle, pixels, start, end);
        } else {
            ZenviNor.Rectangle target = new ZenviNor.Rectangle(0, processedRows, bounds.Width, pixelsRectangle.Height);
            int[] padded = new int[target.Width * target.Height];
            int left = pixelsRectangle.X;
            int width = pixelsRectangle.Width;
            // Right margin = target width minus the block's right edge in target coordinates. For
            // example, with bounds 0..100 and a block covering 10..60 after an offset of 0, the
            // margin is 40.
            int rightPadding = bounds.Width - (left + width);
            int destinationIndex = 0;
            int sourceIndex = 0;
            // Per row, the left offset, the copied width and the right margin add up to
            // bounds.Width, so destinationIndex lands on the start of the next row. For example,
            // with bounds width 100, a block at left 10 and width 50 fills columns 10–59, and the
            // next row starts at index 100.
            for (int row = 0; row < pixelsRectangle.Height; row++) {
                destinationIndex += left;
                System.Array.Copy((System.Array)pixels, sourceIndex, (System.Array)padded, destinationIndex, width);
                destinationIndex += width + rightPadding;
                sourceIndex += width;
            }
            // The start and end points sent on span the whole padded rectangle; the caller's start
            // and end are not used.
            innerLoader.Process(target, padded, target.Location, new ZenviNor.Point(target.Right, target.Bottom));
        }
        // The counter advances by the block height in both branches, so the next block must begin
        // at this row.
        processedRows += pixelsRectangle.Height;
    }
    private void ProcessEmptyRows(ZenviNor.Rectangle rectangle) {
        int[] pixels = new int[rectangle.Width * rectangle.Height];
        innerLoader.Process(rectangle, pixels, rectangle.Location, new ZenviNor.Point(rectangle.Right, rectangle.Bottom));
        processedRows += rectangle.Height;
    }
}
internal sealed class PltNullPlotItemParser : KindBase {
    internal override OperationCode GetKind() {
        // ParseObject always yields null, so this kind produces no plot object.
        return OperationCode.Sv;
    }
    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject) {
        plotObject = null;
    }
}
internal sealed class RoundingSettings : ItemResolverBase {
    internal override double GetWeight() {
        return 4d;
    }
    internal override LineJoinStyle GetTypeTag() {
        return LineJoinStyle.Round;
    }
}
internal sealed class PlotObjectKindConverter : FilterKind2 {
    internal override int GetCode() {
        return 1;
    }
    internal override Brush3 CreateShape(ArgbColor3 color, PenSettings pen, ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject) {
        return new SolidFill(color);
    }
    /// <summary>
    /// Both overloads build a new instance only on a match, one by runtime type and the other by
    /// code 1. Otherwise they leave result null and return false.
    /// </summary>
    protected override bool TryCreate(FilterKind2 source, out FilterKind2 result) {
        result = null;
        if (!(source is PlotObjectKindConverter)) {
            return false;
        }
        result = new PlotObjectKindConverter();
        return true;
    }
    protected override bool TryCreate(int code, double[] parameters, out FilterKind2 result) {
        result = null;
        if (code != GetCode()) {
            return false;
        }
        result = new PlotObjectKindConverter();
        return true;
    }
}
[StringValue]
internal sealed class PsdImageReader : IStreamProbe {
    public bool Probe(ZenviNor.StreamContainer stream, int options) {
        bool result = false;
        byte[] header = new byte[8];
        if (stream.Read(header) == 8) {
            // Both header values are big-endian, and the probe succeeds only when both equal the
            // fixed constants.
            int signature = BigEndianConverter.ReadInt32BigEndian(header, 0);
            int kind = BigEndianConverter.ReadInt32BigEndian(header, 4);
            result = signature == 943868237 && kind == 1651275624;
        }
        return result;
    }
    public ChunkDescriptor Open(ZenviNor.StreamContainer stream, int options) {
        stream.Seek(8L, ZenviNor.SeekOrigin.Begin);
        int length = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0);
        long dataStart = stream.Position;
        // A negative length, or one larger than the bytes remaining, throws before the buffer is
        // read.
        if (length < 0 || length > stream.Length - dataStart) {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923786018));
        }
        byte[] data = PsdStreamHelper.ReadExactBytes(stream, length);
        // Offset 12 is dataStart, so the data block is read again from its start, and its first
        // big-endian Int32 must be 16.
        stream.Seek(12L, ZenviNor.SeekOrigin.Begin);
        if (BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0) != 16) {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923786018));
        }
        ColorSettings settings = new ColorSettings();
        string name;
        CadName cadName;
        // The name and the CadName are read only to move past them; only the settings are
        // returned.
        ReadEntries(stream, out name, out cadName, settings);
        // Seeking to the end of the data block leaves the stream just past it, however many bytes
        // the entries consumed.
        stream.Seek(dataStart + data.Length, ZenviNor.SeekOrigin.Begin);
        return settings;
    }
    private static void ReadEntries(ZenviNor.StreamContainer stream, out string name, out CadName cadName, ColorSettings settings) {
        name = PsdStreamHelper.ReadSwappedUnicodeStream(stream);
        cadName = new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(stream));
        int count = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0);
        // A count that is negative or larger than the number of remaining bytes is rejected.
        if (count < 0 || count > stream.Length - stream.Position) {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923786018));
        }
        int index = 0;
        while (index < count) {
            // Entries are loaded from the underlying stream and registered in the order they are
            // read.
            ContainerSegment segment = ImageHandlerRegistry4.LoadImage(stream.Stream);
            settings.RegisterEntry(segment);
            index++;
        }
    }
}
internal partial class CadEntityFlags : ShallowCopyable, ICountable {
    private CadLayerInfo layerInfo;
    private short flags;
    private int count;
    private int secondValue;
    public CadEntityFlags(CadEntityFlags other) : this() {
        SetLayerInfo(other.GetLayerInfo());
        // The copy goes through the virtual getters, so overrides in a subclass decide which
        // values are copied.
        flags = other.GetFlags();
        count = other.GetCount();
        secondValue = other.GetSecondValue();
    }
    public CadLayerInfo GetLayerInfo() {
        return layerInfo;
    }
    internal void SetLayerInfo(CadLayerInfo value) {
        layerInfo = value;
    }
    public virtual short GetFlags() {
        return flags;
    }
    public virtual void SetFlags(short value) {
        flags = value;
    }
    public virtual int GetCount() {
        return count;
    }
    public virtual void SetCount(int value) {
        count = value;
    }
    public virtual int GetSecondValue() {
        return secondValue;
    }
    public virtual void SetSecondValue(int value) {
        secondValue = value;
    }
    internal byte GetLowFlagByte() {
        return (byte)flags;
    }
    internal void SetLowFlagByte(byte value) {
        // The mask −256 keeps the high byte and clears the low one. For example, flags 0x1234 with
        // value 0x56 gives 0x1256.
        flags &= -256;
        flags |= value;
    }
    internal byte GetHighFlagByte() {
        // The mask is applied before the shift, so the short's sign extension does not leak in.
        // For flags −32768 (0x8000) the result is 0x80.
        return (byte)((flags & 65280) >> 8);
    }
    internal void SetHighFlagByte(byte value) {
        // This keeps the low byte and replaces the high one. A value of 0x80 or more sets bit 15,
        // which makes the short negative.
        flags &= 255;
        flags |= (short)(value << 8);
    }
    internal bool HasFlag(int bit) {
        bool result = false;
        int mask = 1 << bit;
        if ((flags & mask) == mask) {
            result = true;
        }
        return result;
    }
    internal byte GetFlagByte() {
        return (byte)flags;
    }
    internal void SetFlag(int bit, bool value) {
        int mask = 1 << bit;
        // The flags are read through the virtual GetFlags but written straight to the field,
        // truncated to a short.
        int current = GetFlags();
        if (value) {
            current |= mask;
        } else {
            current &= ~mask;
        }
        flags = (short)current;
    }
    internal void SetFlagByte(byte value) {
        flags &= -256;
        flags |= value;
    }
}
