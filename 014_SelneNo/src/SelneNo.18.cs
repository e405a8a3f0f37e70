/// <summary>
/// Collects several independent helpers used by imaging and document code. DeviceMetrics reads
/// display capabilities through the Win32 GDI GetDeviceCaps call on a default graphics context,
/// falls back to caller-supplied values off Windows or when the query gives nothing positive, and
/// derives DPI-based unit conversions from the vertical DPI. ChunkedMemoryStream keeps its bytes in
/// a growing list of fixed-size arrays, and reads, writes, truncation and copies walk that list one
/// chunk segment at a time. The remaining classes compute raster frame bounds and buffer sizes,
/// drive a block decoder with interrupt checks, walk OpenDocument object trees in node, children,
/// after-visit order, build PSD layer effects from keyed blocks, normalize segment bounds and turn
/// floating-point TIFF samples into opaque gray pixels.
/// </summary>
internal static class DeviceMetrics
{
    /// <summary>
    /// Each value is a GDI GetDeviceCaps index constant and is passed straight to the native call
    /// as an int.
    /// </summary>
    private enum DeviceCapability
    {
        HorizontalResolution = 8,
        VerticalResolution = 10,
        LogicalPixelsY = 90,
        DesktopVerticalResolution = 117
    }

    [global::System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
    private static extern int GetDeviceCaps(nint hdc, int index);

    /// <summary>
    /// Divides the desktop vertical resolution by the reported vertical resolution, each with
    /// fallback 1; for example 1440 / 1080 gives about 1.333, and off Windows both queries fall
    /// back, so the result is 1.
    /// </summary>
    public static float ScaleFactor()
    {
        float num = 1f;
        float num2 = GetDeviceCapability(DeviceCapability.VerticalResolution, num);
        return GetDeviceCapability(DeviceCapability.DesktopVerticalResolution, num) / num2;
    }

    /// <summary>
    /// Horizontal resolution in pixels from GDI, or SvgElement3's canvas width truncated to an int
    /// when the query yields no positive value.
    /// </summary>
    public static float PixelWidth()
    {
        int fallbackWidth = (int)SvgElement3.GetCanvasWidth();
        return GetDeviceCapability(DeviceCapability.HorizontalResolution, fallbackWidth);
    }

    /// <summary>
    /// Vertical resolution in pixels from GDI, or SvgElement3's canvas height truncated to an int
    /// when the query yields no positive value.
    /// </summary>
    public static float PixelHeight()
    {
        int fallbackHeight = (int)SvgElement3.GetCanvasHeight();
        return GetDeviceCapability(DeviceCapability.VerticalResolution, fallbackHeight);
    }

    /// <summary>
    /// Logical pixels per inch in Y divided by 96; the fallback of 96 makes the result 1, and 120
    /// gives 1.25.
    /// </summary>
    public static float DpiScaleY()
    {
        return GetDeviceCapability(DeviceCapability.LogicalPixelsY, 96f) / 96f;
    }

    /// <summary>
    /// Creates and disposes a default graphics context on every call, so each unit helper below
    /// pays for one context per call.
    /// </summary>
    public static float DotsPerInch()
    {
        float result;
        using (GraphicsContext graphics = GraphicsContext.CreateDefault())
        {
            result = graphics.GetVerticalDpi();
        }
        return result;
    }

    public static float DotsPerCentimeter()
    {
        // 2.54 centimetres per inch; at 96 DPI this gives about 37.8.
        return DotsPerInch() / 2.54f;
    }

    public static float DotsPerMillimeter()
    {
        // Ten millimetres per centimetre; at 96 DPI this gives about 3.78.
        return DotsPerCentimeter() / 10f;
    }

    public static float DotsPerPica()
    {
        // Six picas per inch; at 96 DPI this gives 16.
        return DotsPerInch() / 6f;
    }

    public static float DotsPerPoint()
    {
        // 72 points per inch; at 96 DPI this gives about 1.333.
        return DotsPerInch() / 72f;
    }

    /// <summary>
    /// Off Windows num stays 0 and the final check returns the fallback without touching GDI.
    /// </summary>
    private static float GetDeviceCapability(DeviceCapability capability, float fallback)
    {
        float num = 0f;
        if (!RuntimePlatform.IsNotWindows())
        {
            try
            {
                using (GraphicsContext graphics = GraphicsContext.CreateDefault())
                {
                    nint hdc = graphics.AcquireHdc();
                    // ReleaseHdc sits in finally so the device context is handed back even if
                    // GetDeviceCaps throws, before the graphics object is disposed.
                    try
                    {
                        num = GetDeviceCaps(hdc, (int)capability);
                    }
                    finally
                    {
                        graphics.ReleaseHdc(hdc);
                    }
                }
            }
            catch (global::System.DllNotFoundException)
            {
                // When gdi32 cannot be loaded, the fallback is returned only if
                // RuntimePlatform.IsNeverEnabled() holds; otherwise the original exception is
                // rethrown with its stack intact.
                if (RuntimePlatform.IsNeverEnabled())
                {
                    return fallback;
                }
                throw;
            }
        }
        // Zero or negative results, including the 0 left when the query was skipped, map to the
        // fallback.
        if (!(num > 0f))
        {
            return fallback;
        }
        return num;
    }
}
/// <summary>
/// Stream whose logical bytes live in a list of chunkSize arrays; chunks are allocated on demand,
/// kept until disposal, and the position may sit beyond the length.
/// </summary>
internal sealed class ChunkedMemoryStream : global::System.IO.Stream
{
    /// <summary>
    /// Fixed chunk size; Locate divides positions by it to find a chunk and an offset.
    /// </summary>
    private readonly int chunkSize;

    private readonly global::System.Collections.Generic.List<byte[]> chunks = new global::System.Collections.Generic.List<byte[]>();

    /// <summary>
    /// One-byte scratch reused by ReadByte so single-byte reads go through Read.
    /// </summary>
    private readonly byte[] singleByteBuffer = new byte[1];

    /// <summary>
    /// Logical end of the data; after SetLength shrinks it, the chunk list can hold more capacity
    /// than this.
    /// </summary>
    private long length;

    /// <summary>
    /// May exceed length after Seek; reads there return 0 and writes extend the stream.
    /// </summary>
    private long position;

    private bool disposed;

    /// <summary>
    /// Rejects a null buffer and an offset or count that runs past the buffer; for a 10-byte
    /// buffer, offset 8 with count 3 throws for the count.
    /// </summary>
    private static void ValidateBufferArguments(byte[] buffer, int offset, int count)
    {
        if (buffer == null)
        {
            throw new global::System.ArgumentNullException(StringDecoder.DecodeString(312927234));
        }
        if (offset > buffer.Length)
        {
            throw new global::System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312927257));
        }
        if (count > buffer.Length - offset)
        {
            throw new global::System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312927276));
        }
    }

    /// <summary>
    /// Appends zeroed chunks until their count covers requiredLength and never removes any; 40000
    /// bytes with 32768-byte chunks needs ceiling(1.22) = 2 chunks.
    /// </summary>
    private void EnsureCapacity(long requiredLength)
    {
        int num = chunkSize;
        int num2 = (int)global::System.Math.Ceiling((double)requiredLength / (double)num);
        while (chunks.Count < num2)
        {
            chunks.Add(new byte[num]);
        }
    }

    /// <summary>
    /// Splits an absolute position into chunk index and offset; with 32768-byte chunks, 40000 maps
    /// to chunk 1, offset 7232. The chunk must already exist or the list indexer throws.
    /// </summary>
    private void Locate(long streamPosition, out byte[] chunk, out int chunkOffset)
    {
        int index = (int)(streamPosition / (long)chunkSize);
        chunk = chunks[index];
        chunkOffset = (int)(streamPosition % (long)chunkSize);
    }

    private void ThrowIfDisposed()
    {
        if (disposed)
        {
            throw new global::System.ObjectDisposedException(StringDecoder.DecodeString(312927267));
        }
    }

    /// <summary>
    /// Defaults to 32768-byte chunks; zero or negative sizes are rejected because Locate divides by
    /// this value.
    /// </summary>
    public ChunkedMemoryStream(int chunkSize = 32768)
    {
        if (chunkSize <= 0)
        {
            throw new global::System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312927394));
        }
        this.chunkSize = chunkSize;
        chunks = new global::System.Collections.Generic.List<byte[]>();
    }

    /// <summary>
    /// All three capabilities report only whether the stream is still undisposed.
    /// </summary>
    public override bool CanRead => !disposed;

    public override bool CanSeek => !disposed;

    public override bool CanWrite => !disposed;

    public override long Length
    {
        get
        {
            ThrowIfDisposed();
            return length;
        }
    }

    public override long Position
    {
        get
        {
            ThrowIfDisposed();
            return position;
        }
        // Assigning Position goes through Seek, so negative values raise the same IOException and
        // values past the end are accepted.
        set => Seek(value, global::System.IO.SeekOrigin.Begin);
    }

    /// <summary>
    /// Nothing is buffered, so Flush only checks disposal.
    /// </summary>
    public override void Flush() => ThrowIfDisposed();

    /// <summary>
    /// Returns -1 when Read copies no byte, which happens at or past the end.
    /// </summary>
    public override int ReadByte()
    {
        if (Read(singleByteBuffer, 0, 1) != 1)
        {
            return -1;
        }
        return singleByteBuffer[0];
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        ThrowIfDisposed();
        ValidateBufferArguments(buffer, offset, count);

        long current = position;
        // Limits the copy to the bytes left; at or past the end this is zero or negative and the
        // loop is skipped, returning 0. With position 95, length 100 and count 10, five bytes are
        // read.
        long num = global::System.Math.Min(count, length - current);
        int result = 0;
        while (num > 0L)
        {
            Locate(current, out var chunk, out var chunkOffset);
            // Each pass copies only up to the end of the current chunk, so a read crossing a chunk
            // boundary takes two passes.
            int num2 = (int)global::System.Math.Min(num, chunk.Length - chunkOffset);
            global::System.Buffer.BlockCopy(chunk, chunkOffset, buffer, offset, num2);
            num -= num2;
            offset += num2;
            result += num2;
            current += num2;
        }

        // Position advances only by the bytes actually copied.
        position = current;
        return result;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        ThrowIfDisposed();
        ValidateBufferArguments(buffer, offset, count);

        long current = position;
        // New end of the write; EnsureCapacity allocates every chunk it needs before copying, so
        // Locate always finds a chunk in the loop.
        long num = current + count;
        EnsureCapacity(num);

        int num2 = count;
        while (num2 > 0)
        {
            Locate(current, out var chunk, out var chunkOffset);
            // With 32768-byte chunks, writing 20 bytes at position 32760 puts 8 bytes into chunk 0
            // and 12 into chunk 1.
            int num3 = global::System.Math.Min(num2, chunk.Length - chunkOffset);
            global::System.Buffer.BlockCopy(buffer, offset, chunk, chunkOffset, num3);
            offset += num3;
            num2 -= num3;
            current += num3;
        }

        position = current;
        // Length only grows here; overwriting bytes inside the current data leaves it unchanged.
        length = global::System.Math.Max(num, length);
    }

    /// <summary>
    /// Computes the target from the chosen origin; targets beyond the length are allowed and only
    /// negative ones are rejected.
    /// </summary>
    public override long Seek(long offset, global::System.IO.SeekOrigin origin)
    {
        ThrowIfDisposed();

        long num;
        switch (origin)
        {
            case global::System.IO.SeekOrigin.Begin:
                num = offset;
                break;
            case global::System.IO.SeekOrigin.Current:
                num = position + offset;
                break;
            case global::System.IO.SeekOrigin.End:
                num = length + offset;
                break;
            default:
                throw new global::System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312927417));
        }

        if (num < 0L)
        {
            throw new global::System.IO.IOException(StringDecoder.DecodeString(312927308));
        }

        // Stores the new position and returns it.
        return position = num;
    }

    public override void SetLength(long value)
    {
        ThrowIfDisposed();
        if (value < 0L)
        {
            throw new global::System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312927352));
        }

        // Growing allocates chunks up front. Shrinking keeps the chunks already held but zeroes
        // the bytes past the new length, so they read as zero if the stream grows again.
        for (long current = value; current < length;)
        {
            Locate(current, out var chunk, out var chunkOffset);
            int num = (int)global::System.Math.Min(length - current, chunk.Length - chunkOffset);
            global::System.Array.Clear(chunk, chunkOffset, num);
            current += num;
        }

        // Clearing runs first and uses the old length, so only previously valid bytes are zeroed;
        // when growing, the clearing loop does not run and only chunks are added.
        EnsureCapacity(value);
        length = value;
        // A shrink pulls the position back to the new end.
        if (position > value)
        {
            position = value;
        }
    }

    /// <summary>
    /// bufferSize is not used; chunk segments are written straight to the destination.
    /// </summary>
    public override void CopyTo(global::System.IO.Stream destination, int bufferSize)
    {
        CopyContentTo(destination);
    }

    /// <summary>
    /// Writes from the current position to the end with one Write per chunk segment and leaves the
    /// position at the length; nothing is written when the position is at or past the end.
    /// </summary>
    public void CopyContentTo(global::System.IO.Stream destination)
    {
        ThrowIfDisposed();
        if (destination == null)
        {
            throw new global::System.ArgumentNullException(StringDecoder.DecodeString(312927247));
        }

        long num2 = position;
        long num = length - num2;
        while (num > 0L)
        {
            Locate(num2, out var chunk, out var chunkOffset);
            long num3 = global::System.Math.Min(num, chunk.Length - chunkOffset);
            destination.Write(chunk, chunkOffset, (int)num3);
            num -= num3;
            num2 += num3;
        }

        position = num2;
    }

    /// <summary>
    /// A second call returns early; chunk references are dropped, after which members that check
    /// disposal throw ObjectDisposedException and the Can properties report false.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposed)
        {
            return;
        }
        chunks.Clear();
        disposed = true;
        base.Dispose(disposing);
    }
}
/// <summary>
/// ImageElement that keeps a full SizeF; the base constructor receives only its width, while
/// GetSize returns the stored size.
/// </summary>
internal sealed class SizedCloneable : ImageElement, global::System.ICloneable
{
    private readonly global::System.Drawing.SizeF size;

    public SizedCloneable(global::System.Drawing.SizeF size, FloatQuad2 padding, TextLayoutHost layoutHost)
        : base(size.Width, padding, layoutHost)
    {
        this.size = size;
    }

    public override global::System.Drawing.SizeF GetSize()
    {
        return size;
    }

    /// <summary>
    /// Builds a new instance with the same size, Padding() and chdd, then passes each item
    /// enumerated from this instance, in order, to the copy's __n9593504a917bf5c553c67673.
    /// </summary>
    public object Clone()
    {
        var output = new SizedCloneable(GetSize(), Padding(), chdd);
        foreach (var info in this)
        {
            output.__n9593504a917bf5c553c67673(info);
        }
        return output;
    }
}
/// <summary>
/// Holds a stream, a raster image and a TableEntry source loader, with frame bounds fixed in the
/// constructor; the sizing methods derive buffer sizes from the loader.
/// </summary>
internal sealed class RasterFrame : IPixelRowSink, IRegionInvalidator, IPixelSource
{
    private readonly BufferPool2 memoryManager;

    private readonly DicomImageHandler handler;

    private global::System.IO.Stream stream;

    private SelneNo.RasterImage rasterImage;

    private SelneNo.Rectangle frameBounds;

    private TableEntry sourceLoader;

    public RasterFrame(global::System.IO.Stream stream, SelneNo.RasterImage image, TableEntry sourceLoader, BufferPool2 memoryManager, DicomImageHandler handler)
    {
        SetStream(stream);
        SetRasterImage(image);
        SetSourceLoader(sourceLoader);
        this.memoryManager = memoryManager;
        this.handler = handler;
        // Bounds start at the origin; images implementing IAnimationFrame are placed at their
        // FrameLeft and FrameTop, and the size is always the image size.
        SelneNo.Point location = SelneNo.Point.Empty;
        if (image is SelneNo.IAnimationFrame frame)
        {
            location = new SelneNo.Point(frame.FrameLeft, frame.FrameTop);
        }
        SetFrameBounds(new SelneNo.Rectangle(location, image.Size));
    }

    /// <summary>
    /// The setter throws NotSupportedException, so the memory manager stays the one given at
    /// construction.
    /// </summary>
    public BufferPool2 MemoryMgr
    {
        get
        {
            return memoryManager;
        }
        set
        {
            throw new global::System.NotSupportedException();
        }
    }

    protected global::System.IO.Stream GetStream()
    {
        return stream;
    }

    private void SetStream(global::System.IO.Stream output)
    {
        stream = output;
    }

    protected SelneNo.RasterImage GetRasterImage()
    {
        return rasterImage;
    }

    private void SetRasterImage(SelneNo.RasterImage output)
    {
        rasterImage = output;
    }

    protected SelneNo.Rectangle GetFrameBounds()
    {
        return frameBounds;
    }

    private void SetFrameBounds(SelneNo.Rectangle output)
    {
        frameBounds = output;
    }

    protected TableEntry GetSourceLoader()
    {
        return sourceLoader;
    }

    private void SetSourceLoader(TableEntry output)
    {
        sourceLoader = output;
    }

    /// <summary>
    /// Forwards the rectangle unchanged to the handler's __n9d81d7bedfdf943ff75c4c8f.
    /// </summary>
    public void __ncde202f9ef21f9d6f31775b1(SelneNo.Rectangle rectangle)
    {
        handler.__n9d81d7bedfdf943ff75c4c8f(rectangle);
    }

    /// <summary>
    /// Rows times stride in long arithmetic; a 100 by 50 rectangle at 4 bytes per pixel has a
    /// stride of 400 and a size of 20000.
    /// </summary>
    public ulong GetDataSize(SelneNo.Rectangle rectangle)
    {
        long num = rectangle.Height;
        long num2 = num * (long)GetStride(rectangle);
        return (ulong)num2;
    }

    public ulong GetStride(SelneNo.Rectangle rectangle)
    {
        long num = rectangle.Width;
        long num2 = num * (long)GetBytesPerPixel();
        return (ulong)num2;
    }

    /// <summary>
    /// Four plus the source loader's GetFirstValue; a first value of 0 gives 4 bytes per pixel.
    /// </summary>
    public ulong GetBytesPerPixel()
    {
        int num = 4;
        long num2 = num + GetSourceLoader().GetFirstValue();
        return (ulong)num2;
    }
}
/// <summary>
/// Keeps a table, code index, dictionary size and bit width in fields so that successive Decode
/// calls continue from the same state.
/// </summary>
internal sealed class LzwDecoder2
{
    private readonly BlockDecoder blockDecoder;

    private int codeIndex;

    private int dictionarySize;

    private int[] table;

    private int bitWidth;

    public LzwDecoder2(ByteSource prepareInfo, int inputSizeRaw, int outputSizeNew)
    {
        // A 256-entry table, zeroed by the Fill call below.
        SetTable(new int[256]);
        blockDecoder = new BlockDecoder(prepareInfo);
        blockDecoder.InitBlock(inputSizeRaw);
        // The block decoder's total is (outputSizeNew - inputSizeRaw) times prepareInfo.cpfx();
        // for 100 and 60 with cpfx 3 it is 120.
        blockDecoder.SetTotal((outputSizeNew - inputSizeRaw) * prepareInfo.cpfx());
        MathUtil.Fill<int>(GetTable(), 0);
        SetCodeIndex(0);
        SetDictionarySize(0);
        // 0x14 is used only when inputSizeRaw is 0, otherwise 0; Decode passes this value to
        // ComputeOffset for every block.
        SetBitWidth(inputSizeRaw == 0 ? 0x14 : 0);
    }

    public int[] GetTable()
    {
        return table;
    }

    public void SetTable(int[] data)
    {
        table = data;
    }

    public int GetCodeIndex()
    {
        return codeIndex;
    }

    public void SetCodeIndex(int num)
    {
        codeIndex = num;
    }

    public int GetDictionarySize()
    {
        return dictionarySize;
    }

    public void SetDictionarySize(int num)
    {
        dictionarySize = num;
    }

    public int GetBitWidth()
    {
        return bitWidth;
    }

    public void SetBitWidth(int num)
    {
        bitWidth = num;
    }

    /// <summary>
    /// Returns true at once when the block decoder is already exhausted; otherwise processes blocks
    /// until AdvanceBlock returns false and reports the ComputeOffset result of the last block.
    /// </summary>
    public bool Decode()
    {
        bool result = true;
        if (blockDecoder.IsExhausted())
        {
            return result;
        }

        // The thread-local monitor is read once and checked before each block, so an interruption
        // throws between blocks, not inside one.
        var monitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;

        // A 32-byte scratch buffer reused for every block and filled by ared.
        byte[] localBuffer = new byte[32];

        var reader = new MacroblockEncoder(blockDecoder);
        do
        {
            if (monitor != null && monitor.IsInterrupted)
            {
                throw new SelneNo.CoreExceptions.OperationInterruptedException(StringDecoder.DecodeString(312610945));
            }

            blockDecoder.ared(localBuffer);
            // codeIndex and dictionarySize are passed by ref to the fields themselves, so their
            // updates carry over to later blocks and later Decode calls.
            reader.EncodeMacroblock(GetTable(), ref codeIndex, ref dictionarySize);
            result = blockDecoder.ComputeOffset(GetBitWidth()) != 0;
        }
        while (blockDecoder.AdvanceBlock());

        return result;
    }
}
/// <summary>
/// Visitor template for OpenDocument objects in which subclasses supply the per-node work and the
/// mapper chooses a visitor for each child.
/// </summary>
internal abstract class OdObjectVisitor
{
    /// <summary>
    /// The node is handled first, then its children, then AfterVisit, so AfterVisit runs after the
    /// whole subtree is done.
    /// </summary>
    public void Visit(VectorRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject odObject)
    {
        VisitObject(context, odObject);
        VisitChildren(context, odObject);
        AfterVisit(context, odObject);
    }

    protected abstract void VisitObject(VectorRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject odObject);

    protected virtual void AfterVisit(VectorRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject odObject)
    {
    }

    /// <summary>
    /// Asks OdObjectMapper for a visitor per child; a null result skips that child and its whole
    /// subtree, and recursion depth follows the tree depth.
    /// </summary>
    protected virtual void VisitChildren(VectorRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject odObject)
    {
        foreach (SelneNo.FileFormats.OpenDocument.OdObject child in odObject.Items)
        {
            OdObjectVisitor visitor = OdObjectMapper.CreateHandler(child);
            if (visitor != null)
            {
                visitor.Visit(context, child);
            }
        }
    }
}
/// <summary>
/// Holds a text, a number and a Descriptor2 handle with typed accessors plus object-typed private
/// wrappers that cast.
/// </summary>
internal sealed class SettingEntry : ElementContainer
{
    private string text;

    private int number;

    private Descriptor2 handle;

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    public int GetNumber()
    {
        return number;
    }

    public void SetNumber(int value)
    {
        number = value;
    }

    public Descriptor2 GetHandle()
    {
        return handle;
    }

    public void SetHandle(Descriptor2 value)
    {
        handle = value;
    }

    private object GetTextObject()
    {
        return GetText();
    }

    /// <summary>
    /// A non-string argument throws InvalidCastException; null is stored as null.
    /// </summary>
    private void SetTextObject(object input)
    {
        SetText((string)input);
    }

    private object GetNumberObject()
    {
        return GetNumber();
    }

    /// <summary>
    /// Unboxing to int throws NullReferenceException for null and InvalidCastException for another
    /// boxed type such as a long.
    /// </summary>
    private void SetNumberObject(object input)
    {
        SetNumber((int)input);
    }

    private object GetHandleObject()
    {
        return GetHandle();
    }

    /// <summary>
    /// A non-Descriptor2 argument throws InvalidCastException; null is stored as null.
    /// </summary>
    private void SetHandleObject(object output)
    {
        SetHandle((Descriptor2)output);
    }
}
[TagAttribute]
internal sealed class PsdBlockFactory
{
    /// <summary>
    /// A null block gives null; otherwise the key name passed through aqqd() is compared, ordinally
    /// and case-sensitively, with six keywords in turn, and the first match wins. On a match the
    /// effect is built from the block, HasValidFields is set, and the effect is appended to the
    /// resource list and returned; an unmatched key adds nothing and returns null.
    /// </summary>
    public static EffectDescriptor CreateBlock(KeyedStreamBlock block, PsdLayerEffects effects)
    {
        if (block == null)
        {
            return null;
        }

        // effects is dereferenced only inside a matching branch, so a null effects argument fails
        // only for a recognized key.
        string keyword = block.GetKeyName().aqqd();
        if (keyword.Equals(StringDecoder.DecodeString(312981289)))
        {
            PatternOverlayEffect srcItem = new PatternOverlayEffect(block);
            effects.HasValidFields = true;
            if (!effects.HasValidFields)
            {
                throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312981303));
            }
            effects.GetEffectsResources().Add(srcItem);
            return srcItem;
        }

        if (keyword.Equals(StringDecoder.DecodeString(312980937)))
        {
            DropShadowEffect2 srcItem = new DropShadowEffect2(block);
            effects.HasValidFields = true;
            if (!effects.HasValidFields)
            {
                throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312981219));
            }
            effects.GetEffectsResources().Add(srcItem);
            return srcItem;
        }

        if (keyword.Equals(StringDecoder.DecodeString(312980956)))
        {
            ShadowEffect srcItem = new ShadowEffect(block);
            effects.HasValidFields = true;
            if (!effects.HasValidFields)
            {
                throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312981139));
            }
            effects.GetEffectsResources().Add(srcItem);
            return srcItem;
        }

        if (keyword.Equals(StringDecoder.DecodeString(312981316)))
        {
            ColorOverlayEffect srcItem = new ColorOverlayEffect(block);
            effects.HasValidFields = true;
            if (!effects.HasValidFields)
            {
                throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312981056));
            }
            effects.GetEffectsResources().Add(srcItem);
            return srcItem;
        }

        if (keyword.Equals(StringDecoder.DecodeString(312980150)))
        {
            GradientOverlayLayer srcItem = new GradientOverlayLayer(block);
            effects.HasValidFields = true;
            if (!effects.HasValidFields)
            {
                throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312980994));
            }
            effects.GetEffectsResources().Add(srcItem);
            return srcItem;
        }

        if (keyword.Equals(StringDecoder.DecodeString(312981391)))
        {
            StrokeEffect srcItem = new StrokeEffect(block);
            effects.HasValidFields = true;
            if (!effects.HasValidFields)
            {
                throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312981982));
            }
            effects.GetEffectsResources().Add(srcItem);
            return srcItem;
        }

        return null;
    }
}
internal sealed class SegmentBounds2 : PaintOperationBase
{
    /// <summary>
    /// The first two blec values are the start point's X and Y.
    /// </summary>
    private global::System.Drawing.PointF GetStartPoint()
    {
        return new global::System.Drawing.PointF(blec[0], blec[1]);
    }

    /// <summary>
    /// blec values 2 and 3 are the end point's X and Y.
    /// </summary>
    private global::System.Drawing.PointF GetEndPoint()
    {
        return new global::System.Drawing.PointF(blec[2], blec[3]);
    }

    /// <summary>
    /// Normalized box of the two points: the smaller coordinates become the corner and the
    /// differences the size, so start (10,5) and end (2,8) give x 2, y 5, width 8, height 3, the
    /// same as with the points swapped.
    /// </summary>
    private global::System.Drawing.RectangleF GetBounds()
    {
        global::System.Drawing.PointF pointF = GetStartPoint();
        float left = pointF.X;
        global::System.Drawing.PointF pointF2 = GetEndPoint();
        float right = global::System.Math.Max(left, pointF2.X);
        pointF = GetStartPoint();
        float top = pointF.Y;
        pointF2 = GetEndPoint();
        float bottom = global::System.Math.Max(top, pointF2.Y);
        pointF = GetStartPoint();
        float floatLeft = pointF.X;
        pointF2 = GetEndPoint();
        float floatRight = global::System.Math.Min(floatLeft, pointF2.X);
        pointF = GetStartPoint();
        float floatTop = pointF.Y;
        pointF2 = GetEndPoint();
        float floatBottom = global::System.Math.Min(floatTop, pointF2.Y);
        return new global::System.Drawing.RectangleF(floatRight, floatBottom, right - floatRight, bottom - floatBottom);
    }
}
/// <summary>
/// Turns 32-bit or 64-bit floating-point TIFF samples into opaque gray ARGB ints, with optional
/// byte swapping and tone inversion.
/// </summary>
internal sealed class TiffSampleReader : PackedPixelReader
{
    private readonly int bytesPerSample;

    private readonly byte[] sampleBuffer;

    private readonly bool swapBytes;

    private readonly bool inverted;

    public TiffSampleReader(int bitsPerSample, int samplesPerPixel, int width, SelneNo.Rectangle rect, SelneNo.FileFormats.Tiff.Enums.TiffByteOrder fillOrder, bool inverted)
        : base(bitsPerSample, samplesPerPixel, width, rect)
    {
        // 32 bits gives 4 bytes and the float path in CopyPixels; 64 bits gives 8 bytes and the
        // double path.
        bytesPerSample = bitsPerSample / 8;
        sampleBuffer = new byte[bytesPerSample];
        // Decided once per reader from the fill order and the machine's byte order.
        swapBytes = NeedsByteSwap(fillOrder);
        this.inverted = inverted;
    }

    /// <summary>
    /// Writes length pixels into the int array starting at count and advances count by ref; sample
    /// i is read at offset + i * bytesPerSample.
    /// </summary>
    protected override void CopyPixels(object data, ref int count, byte[] buffer, int offset, int pixelStep, int length)
    {
        int[] ints = (int[])data;
        const int alpha = unchecked((int)0xFF000000);

        if (bytesPerSample == 4)
        {
            for (int i = 0; i < length; i++)
            {
                float num = Clamp(ReadSingle(buffer, offset + i * bytesPerSample));
                // After clamping to 0..1, the value is scaled and rounded half up, so 0.5 gives
                // 128 and 0.2 gives 51.
                int num2 = (int)(255f * num + 0.5f);
                // When inverted is false the level is flipped, so 0.0 becomes 255 and 1.0 becomes
                // 0.
                if (!inverted)
                {
                    num2 = 255 - num2;
                }
                // The level is copied into red, green and blue under an opaque alpha; 128 gives
                // 0xFF808080.
                ints[count++] = alpha | (num2 << 16) | (num2 << 8) | num2;
            }
            return;
        }

        for (int j = 0; j < length; j++)
        {
            double num = Clamp(ReadDouble(buffer, offset + j * bytesPerSample));
            int num2 = (int)(255.0 * num + 0.5);
            if (!inverted)
            {
                num2 = 255 - num2;
            }
            ints[count++] = alpha | (num2 << 16) | (num2 << 8) | num2;
        }
    }

    private static float Clamp(float value)
    {
        if (value > 1f)
        {
            return 1f;
        }
        if (value < 0f)
        {
            return 0f;
        }
        return value;
    }

    private static double Clamp(double value)
    {
        if (value > 1.0)
        {
            return 1.0;
        }
        if (value < 0.0)
        {
            return 0.0;
        }
        return value;
    }

    /// <summary>
    /// Copies the sample into the shared buffer, reverses it in place when bytes must be swapped,
    /// then converts it in machine byte order.
    /// </summary>
    private float ReadSingle(byte[] source, int index)
    {
        CopySample(source, index, sampleBuffer);
        if (swapBytes)
        {
            global::System.Array.Reverse(sampleBuffer);
        }
        return global::System.BitConverter.ToSingle(sampleBuffer, 0);
    }

    private double ReadDouble(byte[] source, int index)
    {
        CopySample(source, index, sampleBuffer);
        if (swapBytes)
        {
            global::System.Array.Reverse(sampleBuffer);
        }
        return global::System.BitConverter.ToDouble(sampleBuffer, 0);
    }

    private static void CopySample(byte[] source, int index, byte[] destination)
    {
        global::System.Array.Copy(source, index, destination, 0, destination.Length);
    }

    /// <summary>
    /// A swap is needed only when the machine's byte order differs from the given order; a
    /// little-endian machine swaps for any order other than LittleEndian.
    /// </summary>
    private static bool NeedsByteSwap(SelneNo.FileFormats.Tiff.Enums.TiffByteOrder byteOrder)
    {
        bool fillsLittleEndian = byteOrder == SelneNo.FileFormats.Tiff.Enums.TiffByteOrder.LittleEndian;
        return global::System.BitConverter.IsLittleEndian != fillsLittleEndian;
    }
}
