/// <summary>
/// Converts 32-bit ARGB pixels of an image region into one byte per pixel and hands those bytes to
/// a segment encoder. The encoder's output lands in an internal data source built on the caller's
/// stream. Pixels arrive either as ARGB ints through WriteIndices or as already encoded bytes
/// through Encode. In both paths, remaining counts what is still expected, and completion is
/// triggered when it reaches zero. Buffering uses one region-sized array with a standard pool, or a
/// freshly fetched buffer per block with a chunked pool.
/// </summary>
internal sealed class PixelBufferWriter : DisposableBase, IProcessor2, IIndexWriter, IPageSource, IBlockWriter, IBufferEncoder {
    private readonly DataSource dataSource;
    private readonly ColorProfile2 colorProfile;
    private readonly PixelEncoder pixelEncoder;
    private readonly SegmentBase segment;
    private readonly BlockRegion region;
    private readonly RasterImageBase image;
    private readonly IItemSource<byte> bufferSource;
    private readonly ColorMap2 backgroundColor;
    private readonly bool blendWithBackground;
    private readonly IntBlockBuffer blockBuffer;
    /// <summary>
    /// Holds encoded index bytes not yet written to the segment; bufferOffset is how many of them
    /// are filled.
    /// </summary>
    private byte[] buffer;
    private int bufferOffset;
    /// <summary>
    /// Counts the units still expected for the region, starting at width times height; completion
    /// fires only when it reaches exactly zero.
    /// </summary>
    private int remaining;
    /// <summary>
    /// Initializes a new instance of the <see cref="PixelBufferWriter"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="source">The data source.</param>
    /// <param name="region">The region.</param>
    /// <param name="options">The frame options.</param>
    public PixelBufferWriter(RasterImageBase image, DataSource source, BlockRegion region, FrameOptions options) {
        this.image = image;
        BlockFactory factory;
        ColorProfile2 profile = options.BuildComponents();
        this.colorProfile = profile;
        this.backgroundColor = options.Tables;
        // A non-empty background table makes EncodePixels blend partly transparent pixels over
        // that colour; otherwise it only forces their alpha to opaque.
        this.blendWithBackground = !options.Tables.IsEmpty();
        dataSource = new DataSource(source.GetStream());
        dataSource.Reset();
        int bitsPerPixel = options.GetPrecisionBits();
        int transparentIndex;
        // With colour components, an indexed segment is used. It carries the transparency index
        // from the image when the image is a BlockFactory with transparency, and -1 otherwise.
        // Without components, a plain segment of the same bit depth is used.
        if (options.GetComponentCount() > 0) {
            transparentIndex = -1;
            factory = this.image as BlockFactory;
            if (factory != null && factory.GetTransparency() != null) {
                transparentIndex = factory.GetTransparency().GetIndex();
            }
            this.segment = new IndexedSegment(this, bitsPerPixel, options.GetComponentCount(), this.colorProfile, transparentIndex);
        } else {
            this.segment = new SegmentBase((IPageSource)this, bitsPerPixel);
        }
        // The segment is started here, before any block can be written to it.
        this.segment.Start();
        this.region = region;
        // Example: a 40 by 25 region expects 1000 pixels.
        this.remaining = region.GetWidth() * region.GetHeight();
        // A chunked pool gets a buffer per block later, in WriteChunk. Otherwise one array of
        // width times height bytes is allocated now and kept until Finish, and the pixel encoder
        // is created only on this path.
        if (this.image.GetBufferPool().IsChunked()) {
            this.bufferSource = BufferBase<byte>.Create(SizeMatch.ExactOrGreaterSize);
        } else {
            this.buffer = ComputeEngine.GetAllocator(AllocationMode.Standard).Allocate<byte>((long)(region.GetWidth() * region.GetHeight()));
            this.pixelEncoder = new PixelEncoder(profile);
        }
        // Built last, after the segment and buffers exist, and given this instance together with
        // the options.
        this.blockBuffer = new IntBlockBuffer(this.image, this.region, this, options, true, 0);
    }
    public void WriteIndices(BlockRegion region, int[] pixels, ColorBuffer start, ColorBuffer end) {
        // In chunked mode each block is encoded and written on its own.
        if (this.bufferSource != null) {
            this.WriteChunk(region, pixels);
            return;
        }
        // EncodePixels returns how many bytes are left in the buffer, and that becomes the
        // starting offset for the next block.
        this.bufferOffset = this.EncodePixels(this.buffer, this.bufferOffset, pixels, this.pixelEncoder);
        this.remaining -= pixels.Length;
        // For this to fire, the pixel counts of all blocks must add up exactly to the region area.
        if (this.remaining == 0) {
            this.Finish(false);
        }
    }
    public void Encode(BlockRegion region, byte[] data, ColorBuffer start, ColorBuffer end) {
        // Raw bytes skip palette mapping and go straight to the segment. Here remaining is reduced
        // by bytes, so each byte counts as one pixel.
        this.segment.Write(data, data.Length);
        this.remaining -= data.Length;
        if (this.remaining == 0) {
            this.segment.Complete(this.region.GetHeight());
        }
    }
    public void WriteBlock(byte[] data, int length) {
        // Appends the first length bytes of data to the internal data source.
        dataSource.Write(data, 0, length);
    }
    public void Initialize() {
    }
    public void Skip(int pass) {
    }
    public void Process(BlockRegion region) {
        // The image applies the region to the block buffer created in the constructor.
        this.image.Apply(region, this.blockBuffer);
    }
    /// <summary>
    /// Submits the imageData.
    /// </summary>
    public void Finish(bool onlyIfPending) {
        // Runs unless onlyIfPending is true and nothing remains. So Finish(true) does nothing once
        // remaining has reached zero, and the segment is not completed a second time after
        // WriteIndices already finished it.
        if (!onlyIfPending || onlyIfPending && this.remaining > 0) {
            // The block buffer is flushed before the leftover bufferOffset bytes are written and
            // the segment is completed with the region height.
            this.blockBuffer.Flush();
            this.segment.Write(this.buffer, this.bufferOffset);
            this.segment.Complete(this.region.GetHeight());
        }
    }
    /// <summary>
    /// Maps pixels into destination starting at offset. Each time destination fills, it is written
    /// to the segment and refilled from position zero, until every pixel is consumed; the new fill
    /// level is returned. Example: with a 100-byte destination, offset 90 and 25 pixels, 10 pixels
    /// fill it and it is written. The other 15 go to positions 0 to 14, and 15 is returned.
    /// </summary>
    private int EncodePixels(byte[] destination, int offset, int[] pixels, ColorProfile2 profile) {
        int index;
        int count = System.Math.Min(destination.Length - offset, pixels.Length);
        index = 0;
        int transparentIndex = -1;
        BlockFactory factory;
        InterruptMonitor monitor;
        int i, j, color;
        int transparentColor = 0;
        factory = this.image as BlockFactory;
        bool blend;
        int background;
        System.Nullable<int> knownIndex = null;
        // A palette index from a BlockFactory image is kept as is when its colour profile equals
        // profile; otherwise it becomes the nearest index to the image's default format colour.
        // Without one, a Compact() image uses index 0 to stand for its default format colour. With
        // neither, the loop without transparency checks is used.
        if (factory != null) {
            knownIndex = factory.GetTransparentIndex();
        }
        if (knownIndex.HasValue) {
            int paletteIndex = knownIndex.GetValueOrDefault();
            // transparentColor stays 0 here, and MakeOpaque and Blend return 0 only for fully
            // transparent pixels, so exactly those pixels receive the transparent index.
            transparentIndex = IndexSequences.AreEqual(factory.GetColorProfile(), profile) ? (byte)paletteIndex : (byte)profile.GetNearestIndex(((RasterImageBase)factory).GetDefaultFormat());
        } else if (this.image.Compact()) {
            transparentIndex = 0;
            transparentColor = this.image.GetDefaultFormat().ToArgb();
        }
        // The monitor is checked before every pixel, so a long conversion can be stopped by an
        // OperationInterruptedException.
        monitor = ImageMetadata.GetInterruptMonitor();
        do {
            blend = this.blendWithBackground;
            background = this.backgroundColor.ToArgb();
            if (transparentIndex == -1) {
                for (i = 0; i < count; i++) {
                    if (monitor != null && monitor.IsInterrupted()) {
                        throw new OperationInterruptedException(StringTable.Get(2013283155));
                    }
                    if (blend) {
                        color = PixelBufferWriter.Blend(pixels[index++], background);
                    } else {
                        color = PixelBufferWriter.MakeOpaque(pixels[index++]);
                    }
                    destination[offset++] = (byte)profile.GetNearestIndex(color);
                }
            } else {
                for (j = 0; j < count; j++) {
                    if (monitor != null && monitor.IsInterrupted()) {
                        throw new OperationInterruptedException(StringTable.Get(2013283155));
                    }
                    if (blend) {
                        color = PixelBufferWriter.Blend(pixels[index++], background);
                    } else {
                        color = PixelBufferWriter.MakeOpaque(pixels[index++]);
                    }
                    // Only an exact ARGB match with transparentColor gets the transparent index;
                    // every other colour goes to its nearest palette entry.
                    destination[offset++] = color == transparentColor ? (byte)transparentIndex : (byte)profile.GetNearestIndex(color);
                }
            }
            // A full destination is written out whole and refilled from the start; a partly filled
            // one is left for the caller to write.
            if (destination.Length - offset == 0) {
                this.segment.Write(destination, offset);
                offset = 0;
            }
            // The next batch is sized by the room left and the pixels not yet consumed; zero ends
            // the loop.
            count = System.Math.Min(destination.Length - offset, pixels.Length - index);
        } while (count > 0);
        return offset;
    }
    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    protected override void ReleaseResources() {
        // Disposes the block buffer before the data source, then lets the base class release its
        // own resources.
        this.blockBuffer.Dispose();
        dataSource.Dispose();
        base.ReleaseResources();
    }
    /// <summary>
    /// converts argb to rgb
    /// </summary>
    protected static int MakeOpaque(int argb) {
        // Zero or zero-alpha pixels become 0. Any other pixel keeps its RGB and gets alpha 255,
        // since -16777216 is 0xFF000000. Example: 0x80112233 becomes 0xFF112233.
        if (argb == 0 || argb >> 24 == 0) {
            return 0;
        }
        return -16777216 | argb;
    }
    /// <summary>
    /// converts argb to rgb
    /// </summary>
    protected static int Blend(int argb, int background) {
        // The shift of a negative int is arithmetic, so alpha is masked to 0..255. Fully
        // transparent pixels give 0, and fully opaque ones are returned unchanged.
        int alpha = argb >> 24 & 255;
        if (argb == 0 || alpha == 0) {
            return 0;
        }
        if (alpha == 255) {
            return argb;
        }
        int red = argb >> 16 & 255;
        int green = argb >> 8 & 255;
        int blue = argb & 255;
        // Each channel is weighted by alpha, and each background channel by 255 minus alpha,
        // through ColorMath.Multiply; the two are summed and the result is made opaque. Example:
        // alpha 0x80 weights the background by 0x7F.
        red = ColorMath.Multiply(red, alpha);
        green = ColorMath.Multiply(green, alpha);
        blue = ColorMath.Multiply(blue, alpha);
        int backRed = ColorMath.Multiply(background >> 16 & 255, 255 - alpha);
        int backGreen = ColorMath.Multiply(background >> 8 & 255, 255 - alpha);
        int backBlue = ColorMath.Multiply(background & 255, 255 - alpha);
        red += backRed;
        green += backGreen;
        blue += backBlue;
        return -16777216 | red << 16 | green << 8 | blue;
    }
    private void WriteChunk(BlockRegion region, int[] pixels) {
        // The fetched buffer may be larger than the block, but only bufferOffset bytes of it are
        // ever written.
        this.buffer = this.bufferSource.Fetch(region.GetWidth() * region.GetHeight());
        this.bufferOffset = 0;
        // Passes the colour profile directly, because no pixel encoder exists in chunked mode.
        this.bufferOffset = this.EncodePixels(this.buffer, this.bufferOffset, pixels, this.colorProfile);
        this.remaining -= pixels.Length;
        // The last block's bytes are written by Finish, which also flushes the block buffer; every
        // earlier block is written immediately below.
        if (this.remaining == 0) {
            this.Finish(false);
            return;
        }
        this.segment.Write(this.buffer, this.bufferOffset);
    }
}
/// <summary>
/// Holds a uint as a Copyable of kind 3, the same kind that CopyFrom's case 3 expects.
/// </summary>
internal sealed class UInt32Value : Copyable {
    private uint storedValue;
    /// <summary>
    /// Initializes a new instance of the <see cref="UInt32Value"/> class.
    /// </summary>
    public UInt32Value() : base(3) {
    }
    /// <summary>
    /// Gets the Value.
    /// </summary>
    /// <value>The Value.</value>
    public uint GetValue() {
        return storedValue;
    }
    /// <summary>
    /// Sets the Value.
    /// </summary>
    /// <param name="val">The val.</param>
    public void SetValue(uint val) {
        storedValue = val;
    }
    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    public override object BoxedValue {
        get {
            return this.GetValue();
        }
        set {
            // Recognised numeric types are cast directly. In an unchecked context, out-of-range
            // values wrap or truncate instead of throwing: int -1 becomes 4294967295 and double
            // 3.9 becomes 3. Any other type goes through Convert.ToUInt32, which checks the range
            // and throws OverflowException.
            if (value is short) {
                this.SetValue((uint)(short)value);
                return;
            }
            if (value is int) {
                this.SetValue((uint)(int)value);
                return;
            }
            if (value is long) {
                this.SetValue((uint)(long)value);
                return;
            }
            if (value is ulong) {
                this.SetValue((uint)(ulong)value);
                return;
            }
            if (value is float) {
                this.SetValue((uint)(float)value);
                return;
            }
            if (value is double) {
                this.SetValue((uint)(double)value);
                return;
            }
            this.SetValue(System.Convert.ToUInt32(value));
        }
    }
    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>The copy.</returns>
    public override Copyable Clone() {
        // The copy gets the same stored value and the same flags.
        UInt32Value copy = new UInt32Value();
        copy.SetValue(storedValue);
        copy.SetFlags(GetFlags());
        return copy;
    }
    /// <summary>
    /// Casts the value from the specified item.
    /// </summary>
    /// <param name="other">The item.</param>
    /// <returns>This instance.</returns>
    public override Copyable CopyFrom(Copyable other) {
        // Flags are taken from other before its kind is checked, so an unsupported kind throws
        // only after this instance's flags have already changed.
        this.SetFlags(other.GetFlags());
        switch (other.GetKind()) {
        case 15:
            // Passes through Convert.ToByte first, so a variant outside 0..255 throws rather than
            // filling the wider uint range.
            this.SetValue((uint)System.Convert.ToByte(((VariantValue)other).GetValue()));
            break;
        case 12:
            this.SetValue((uint)((IntegerValue)other).GetValue());
            break;
        case 26:
            this.SetValue((uint)((Int32Holder)other).GetValue());
            break;
        case 1:
            this.SetValue((uint)((NativeValueByte)other).GetValue());
            break;
        case 17:
            this.SetValue((uint)((Int16Holder)other).GetValue());
            break;
        case 16:
            this.SetValue((uint)((UInt16Holder)other).GetValue());
            break;
        case 3:
            this.SetValue(((UInt32Value)other).GetValue());
            break;
        case 13:
            this.SetValue((uint)((NativeValueShort)other).GetValue());
            break;
        case 14:
            this.SetValue((uint)((UInt64Holder)other).GetValue());
            break;
        case 19:
            this.SetValue(System.Convert.ToUInt32((object)((ConvertibleValue)other).GetValue()));
            break;
        case 7:
            this.SetValue(System.Convert.ToUInt32(((ArrayHolder)other).GetValue()));
            break;
        case 0:
            // The native value is narrowed to int first, and then reinterpreted as uint.
            this.SetValue((uint)(int)((NativeIntValue)other).GetValue());
            break;
        case 20:
            this.SetValue((uint)((NativeUIntValue)other).GetValue());
            break;
        case 22:
            this.SetValue((uint)((FloatItem)other).GetValue());
            break;
        case 8:
            this.SetValue((uint)((ByteHolder)other).GetValue());
            break;
        default:
            throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }
}
/// <summary>
/// Reads and writes rectangles of int pixels for the owning ContextHandle. It uses the handle's
/// buffer when there is one, and otherwise WriteRows, WriteRect, ReadRows or ReadRect.
/// </summary>
internal sealed class Int32Raster : Handler<int> {
    /// <summary>
    /// Initializes a new instance of the <see cref="Int32Raster"/> class.
    /// </summary>
    /// <param name="hasAlpha">if set to <c>true</c> [has alpha].</param>
    /// <param name="context">The context.</param>
    public Int32Raster(bool hasAlpha, ContextHandle context) : base(hasAlpha, context) {
    }
    private ContextHandle GetContext() {
        // An owner of any other type makes this cast throw InvalidCastException.
        return (ContextHandle)owner;
    }
    /// <summary>
    /// Sets the data.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="data">The data.</param>
    public override void WriteRegion(BlockRegion rectangle, int[] data) {
        if (data == null) {
            throw new System.ArgumentNullException(StringTable.Get(2013444119));
        }
        // The rectangle is adjusted against the owner's width and height by ComputeRect. data must
        // then hold at least width times height ints of the adjusted rectangle.
        rectangle = RasterImage2.ComputeRect(rectangle, owner.GetWidth(), owner.GetHeight());
        if (data.Length < rectangle.GetWidth() * rectangle.GetHeight()) {
            throw new InvalidGridException(string.Format(StringTable.Get(2013444122), rectangle.GetWidth() * rectangle.GetHeight(), data.Length));
        }
        int width, top, height;
        long count;
        int row;
        int left = rectangle.GetLeft();
        long position, offset;
        int right = rectangle.GetRight();
        top = rectangle.GetTop();
        width = rectangle.GetWidth();
        height = rectangle.GetHeight();
        // A rectangle spanning full rows is one contiguous run in a row-major buffer, so it is
        // copied in one go from top times width; here width equals the owner width. Example: width
        // 10, top 3, height 2 copies 20 ints starting at offset 30.
        if (left == 0 && right == owner.GetWidth()) {
            count = (long)width * (long)height;
            offset = (long)top * (long)width;
            if (this.GetContext().GetBuffer() != null) {
                if (this.GetContext().GetBuffer().GetArray() != null) {
                    System.Array.Copy(data, 0L, this.GetContext().GetBuffer().GetArray(), offset, count);
                    return;
                }
                IntArrayChunker.Copy<int>(data, 0L, this.GetContext().GetBuffer(), offset, count);
                return;
            }
            count = width * height;
            // Without a buffer, WriteRows receives its length in bytes, that is, ints times
            // elementSize.
            int length = (int)count * elementSize;
            this.WriteRows(data, length, top, width);
            return;
        }
        // Partial rows are copied one row at a time. The target position advances by the owner
        // width per row, while the source advances by width. Example: owner width 10, left 2, top
        // 3 and width 4 start at 32, then 42.
        if (this.GetContext().GetBuffer() != null) {
            position = (long)top * (long)owner.GetWidth() + left;
            for (row = 0; row < height; row++) {
                IntArrayChunker.Copy<int>(data, (long)row * (long)width, this.GetContext().GetBuffer(), position, width);
                position += owner.GetWidth();
            }
            return;
        }
        this.WriteRect(data, left, top, width, height);
    }
    /// <summary>
    /// Does the reverse of WriteRegion: fills data from the buffer or storage. If a read returns a
    /// pending result, that result is returned at once. Otherwise the pixels and the region's
    /// corners are forwarded to writer.
    /// </summary>
    protected override Handler<int>.PendingResult WriteBlocks(IIndexWriter writer, BlockRegion region, System.Collections.IEnumerable data) {
        int top, width, left, height, row;
        Handler<int>.PendingResult result = null;
        left = region.GetLeft();
        top = region.GetTop();
        height = region.GetHeight();
        width = region.GetWidth();
        long position;
        IRowWriter rowWriter;
        if (left == 0 && width == owner.GetWidth()) {
            if (this.GetContext().GetBuffer() != null) {
                long count = (long)width * (long)height;
                long offset = (long)top * (long)width;
                IntArrayChunker.Copy<int>(this.GetContext().GetBuffer(), offset, data as int[], 0L, count);
            } else {
                int length = width * height * elementSize;
                this.ReadRows(data as int[], length, top, width, ref result);
            }
        } else if (this.GetContext().GetBuffer() != null) {
            position = (long)top * (long)owner.GetWidth() + left;
            for (row = 0; row < height; row++) {
                IntArrayChunker.Copy<int>(this.GetContext().GetBuffer(), position, data as int[], (long)row * (long)width, width);
                position += owner.GetWidth();
            }
        } else {
            this.ReadRect(data as int[], left, top, width, height, ref result);
        }
        // A non-null result from ReadRows or ReadRect returns early, and writer is not called.
        if (result != null) {
            return result;
        }
        // IRowWriter targets get int data through an IndexRowAdapter and long data directly. Other
        // writers first have owner.Transform applied, then get long data through an adapter and
        // int data directly via WriteIndices.
        rowWriter = writer as IRowWriter;
        if (rowWriter != null) {
            if (data is int[]) {
                IndexRowAdapter indexAdapter = new IndexRowAdapter(writer);
                // Start is the top-left corner; end is left plus width and top plus height.
                indexAdapter.WriteIndices(region, (int[])data, new ColorBuffer(left, top), new ColorBuffer(left + width, top + height));
            } else {
                rowWriter.WriteRow(region, (long[])data, new ColorBuffer(left, top), new ColorBuffer(left + width, top + height));
            }
        } else {
            if (owner.Transform != null) {
                Handler<int>.ApplyTransform(data as int[], owner.Transform);
            }
            if (data is long[]) {
                IndexRowAdapter rowAdapter = new IndexRowAdapter(writer);
                rowAdapter.WriteRow(region, (long[])data, new ColorBuffer(left, top), new ColorBuffer(left + width, top + height));
            } else {
                writer.WriteIndices(region, (int[])data, new ColorBuffer(left, top), new ColorBuffer(left + width, top + height));
            }
        }
        return result;
    }
}
/// <summary>
/// Holds a char as a Copyable of kind 6, the same kind that CopyFrom's case 6 expects.
/// </summary>
internal sealed class CharValue : Copyable {
    private char storedChar;
    /// <summary>
    /// Initializes a new instance of the <see cref="CharValue"/> class.
    /// </summary>
    public CharValue() : base(6) {
    }
    /// <summary>
    /// Gets the Value.
    /// </summary>
    /// <value>The Value.</value>
    public char GetValue() {
        return storedChar;
    }
    /// <summary>
    /// Sets the Value.
    /// </summary>
    /// <param name="val">The val.</param>
    public void SetValue(char val) {
        storedChar = val;
    }
    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    public override object BoxedValue {
        get {
            return this.GetValue();
        }
        set {
            // Any boxed value goes through Convert.ToChar, which throws when the type or range
            // cannot yield a char.
            this.SetValue(System.Convert.ToChar(value));
        }
    }
    /// <summary>
    /// Casts the value from the specified item.
    /// </summary>
    /// <param name="other">The item.</param>
    /// <returns>This instance.</returns>
    public override Copyable CopyFrom(Copyable other) {
        // Flags are copied before the kind is checked. Numeric kinds are cast to char, which in an
        // unchecked context keeps only the low 16 bits, e.g. 65601 becomes 'A'. Kinds 15, 7 and 19
        // go through Convert.ToChar, which checks the range.
        this.SetFlags(other.GetFlags());
        switch (other.GetKind()) {
        case 15:
            this.SetValue(System.Convert.ToChar(((VariantValue)other).GetValue()));
            break;
        case 1:
            this.SetValue((char)((NativeValueByte)other).GetValue());
            break;
        case 13:
            this.SetValue((char)((NativeValueShort)other).GetValue());
            break;
        case 26:
            this.SetValue((char)((Int32Holder)other).GetValue());
            break;
        case 3:
            this.SetValue((char)((UInt32Value)other).GetValue());
            break;
        case 14:
            this.SetValue((char)((UInt64Holder)other).GetValue());
            break;
        case 16:
            this.SetValue((char)((UInt16Holder)other).GetValue());
            break;
        case 0:
            this.SetValue((char)(int)((NativeIntValue)other).GetValue());
            break;
        case 20:
            this.SetValue((char)(uint)((NativeUIntValue)other).GetValue());
            break;
        case 7:
            this.SetValue(System.Convert.ToChar(((ArrayHolder)other).GetValue()));
            break;
        case 17:
            this.SetValue((char)((Int16Holder)other).GetValue());
            break;
        case 12:
            this.SetValue((char)((IntegerValue)other).GetValue());
            break;
        case 6:
            this.SetValue(((CharValue)other).GetValue());
            break;
        case 19:
            this.SetValue(System.Convert.ToChar((object)((ConvertibleValue)other).GetValue()));
            break;
        default:
            throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }
    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>The copy.</returns>
    public override Copyable Clone() {
        CharValue copy = new CharValue();
        copy.SetValue(storedChar);
        copy.SetFlags(GetFlags());
        return copy;
    }
}
/// <summary>
/// Pairs an unsigned and a signed 16-bit value; the setters are private, so both values are fixed
/// by the constructor.
/// </summary>
internal sealed class UShortShortPair {
    private ushort first;
    private short second;
    public UShortShortPair(ushort first, short second) {
        this.SetFirst(first);
        this.SetSecond(second);
    }
    public ushort GetFirst() {
        return first;
    }
    private void SetFirst(ushort value) {
        first = value;
    }
    public short GetSecond() {
        return this.second;
    }
    private void SetSecond(short value) {
        this.second = value;
    }
}
/// <summary>
/// A helper class for the binary output
/// </summary>
internal sealed class ByteOrderWriter {
    /// <summary>
    /// Each multi-byte value goes through ByteSwapper.Swap before reaching BinaryWriter, which
    /// writes little-endian; single bytes and byte arrays pass through unchanged.
    /// </summary>
    private readonly System.IO.BinaryWriter writer;
    /// <summary>
    /// Initializes a new instance of the ByteOrderWriter class.
    /// </summary>
    /// <param name="stream">The base stream.</param>
    public ByteOrderWriter(System.IO.Stream stream) {
        writer = new System.IO.BinaryWriter(stream);
    }
    /// <summary>
    /// Gets the stream being written to.
    /// </summary>
    public System.IO.Stream GetStream() {
        return writer.BaseStream;
    }
    /// <summary>
    /// Writes a signed 32 bit integer.
    /// </summary>
    /// <param name="value">The value to write.</param>
    public void WriteInt32(int value) {
        writer.Write(ByteSwapper.Swap(value));
    }
    /// <summary>
    /// Writes an unsigned 32 bit integer.
    /// </summary>
    /// <param name="value">The value to write.</param>
    [System.CLSCompliantAttribute(false)]
    public void WriteUInt32(uint value) {
        // The swapped uint is cast to int so the int overload writes the same four bytes.
        writer.Write((int)ByteSwapper.Swap(value));
    }
    /// <summary>
    /// Writes an unsigned 16 bit integer.
    /// </summary>
    /// <param name="value">The value to write.</param>
    [System.CLSCompliantAttribute(false)]
    public void WriteUInt16(ushort value) {
        // The cast back to ushort keeps the two-byte overload of BinaryWriter.
        writer.Write((ushort)ByteSwapper.Swap(value));
    }
    /// <summary>
    /// Writes a signed 16 bit integer.
    /// </summary>
    /// <param name="value">The value to write.</param>
    public void WriteInt16(int value) {
        // value is narrowed to short before swapping, so only its low 16 bits are written; e.g.
        // 70000 is written as 4464.
        writer.Write(ByteSwapper.Swap((short)value));
    }
    /// <summary>
    /// Writes an unsigned 8 bit integer.
    /// </summary>
    /// <param name="value">The value to write.</param>
    public void WriteByte(byte value) {
        writer.Write(value);
    }
    /// <summary>
    /// Writes an array of 8 bit integers to the output stream.
    /// </summary>
    /// <param name="data">The data to write.</param>
    /// <param name="offset">The offset into the data where writing starts.</param>
    /// <param name="count">The length of the data to write.</param>
    public void WriteBytes(byte[] data, int offset, int count) {
        writer.Write(data, offset, count);
    }
    /// <summary>
    /// Flushes the buffer.
    /// </summary>
    public void Flush() {
        // Call this after the last write so that buffered bytes reach the stream before it is used
        // elsewhere.
        writer.Flush();
    }
}
