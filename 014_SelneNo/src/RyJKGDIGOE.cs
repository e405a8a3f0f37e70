/*
 * Describes image crops as four edge fractions and applies them to float and integer rectangles
 * and to decoded images. It also builds cache keys from an MD5 digest of the image bytes, the crop
 * and optional color options. The other types are small helpers. RuntimeFlags holds static and
 * per-thread flags, and ChainBuilder validates pixel regions before emitting a one-pair
 * ElementChain. SpillableStream buffers in memory until a size limit and then moves to a temporary
 * file. ScopedVisitor keeps a stack of nested clip paths while records are visited.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;

/// <summary>
/// Each fraction is the share of the width or height taken off that edge. A positive value moves
/// the edge inward and a negative value moves it outward.
/// </summary>
internal sealed class CropSettings
{
    private readonly double leftFraction;
    private readonly double rightFraction;
    private readonly double topFraction;
    private readonly double bottomFraction;

    public CropSettings(double leftFrom, double rightFrom, double topFrom, double bottomFrom)
    {
        leftFraction = leftFrom;
        rightFraction = rightFrom;
        topFraction = topFrom;
        bottomFraction = bottomFrom;
    }

    public RectangleF ApplyToRectangleF(RectangleF rect)
    {
        // Example: with width 200, left 0.1 and right 0.2, left is 0 + 200*0.1 = 20 and right is 0
        // + 200*0.8 = 160. A negative fraction puts the edge outside rect.
        var left = rect.Left + (rect.Width * leftFraction);
        var right = rect.Left + (rect.Width * (1.0 - rightFraction));
        var top = rect.Top + (rect.Height * topFraction);
        var bottom = rect.Top + (rect.Height * (1.0 - bottomFraction));
        return RectangleF.FromLTRB((float) left, (float) top, (float) right, (float) bottom);
    }

    public Rectangle ApplyToRectangle(Rectangle rect)
    {
        // Negative fractions are clamped to zero here, so the integer rectangle never grows past
        // the source. Only positive crop reaches the pixel grid, and edges are rounded through
        // DataHelper.RoundToInt.
        var left = rect.Left + (rect.Width * Math.Max(0.0, leftFraction));
        var right = rect.Left + (rect.Width * (1.0 - Math.Max(0.0, rightFraction)));
        var top = rect.Top + (rect.Height * Math.Max(0.0, topFraction));
        var bottom = rect.Top + (rect.Height * (1.0 - Math.Max(0.0, bottomFraction)));
        return Rectangle.FromLTRB(DataHelper.RoundToInt(left), DataHelper.RoundToInt(top),
            DataHelper.RoundToInt(right), DataHelper.RoundToInt(bottom));
    }

    public RectangleF UncropRectangleF(RectangleF rect)
    {
        // The rect spans the whole crop window, so the scale takes both fractions, while only
        // negative fractions move an edge; positive crop is cut from the image itself. Example:
        // left and right both -0.1 give scale 1/1.2. On a width of 120, left is 120*0.1/1.2 = 10
        // and right is 120*(1-0.1/1.2) = 110, which is the original 100-wide area.
        var scale = 1.0 / (1.0 - leftFraction - rightFraction);
        var vScale = 1.0 / (1.0 - topFraction - bottomFraction);
        // Math.Min keeps only the negative part and the minus sign makes it a positive offset, so
        // positive fractions give zero offset here.
        var leftOffset = -Math.Min(0.0, leftFraction);
        var rightOffset = -Math.Min(0.0, rightFraction);
        var topOffset = -Math.Min(0.0, topFraction);
        var bottomOffset = -Math.Min(0.0, bottomFraction);
        var left = rect.Left + (rect.Width * leftOffset * scale);
        var right = rect.Left + (rect.Width * (1.0 - (rightOffset * scale)));
        var top = rect.Top + (rect.Height * topOffset * vScale);
        var bottom = rect.Top + (rect.Height * (1.0 - (bottomOffset * vScale)));
        return RectangleF.FromLTRB((float) left, (float) top, (float) right, (float) bottom);
    }

    public BitmapWrapper CropImageFromBytes(byte[] data)
    {
        // The full-image rectangle is cropped in pixel coordinates, and the source wrapper is
        // disposed when the block exits after Crop returns.
        using (var image = new BitmapWrapper(data))
        {
            var cropped = ApplyToRectangle(new Rectangle(0, 0, image.GetWidth(), image.GetHeight()));
            return image.Crop(cropped);
        }
    }

    public BitmapWrapper CropImageFromStream(Stream stream)
    {
        // Same steps as CropImageFromBytes, but the image is decoded from a stream.
        using (var image = new BitmapWrapper(stream))
        {
            var cropped = ApplyToRectangle(new Rectangle(0, 0, image.GetWidth(), image.GetHeight()));
            return image.Crop(cropped);
        }
    }

    public override int GetHashCode()
    {
        // Each edge's hash gets a different shift, so swapping values between edges usually gives
        // a different result.
        return (HashHelper2.ComputeHash(leftFraction) >> 1) ^ (HashHelper2.ComputeHash(rightFraction) << 3) ^ (HashHelper2.ComputeHash(topFraction) << 1) ^ (HashHelper2.ComputeHash(bottomFraction) >> 3);
    }

    public override bool Equals(object obj)
    {
        return base.Equals(obj);
    }

    public bool IsEmpty
    {
        get
        {
            // Uses exact comparison, so a tiny nonzero fraction such as 1e-12 counts as a crop.
            return (leftFraction == 0.0) && 
                   (rightFraction == 0.0) && 
                   (topFraction == 0.0) && 
                   (bottomFraction == 0.0);
        }
    }

    public bool HasPositiveCrop
    {
        get
        {
            // The key builders use this to decide whether the crop counts. A crop with only
            // negative fractions gives the same key as no crop.
            return (leftFraction > 0.0) || 
                   (rightFraction > 0.0) || 
                   (topFraction > 0.0) || 
                   (bottomFraction > 0.0);
        }
    }

    public bool HasNegativeCrop
    {
        get
        {
            return (leftFraction < 0.0) || 
                   (rightFraction < 0.0) || 
                   (topFraction < 0.0) || 
                   (bottomFraction < 0.0);
        }
    }

    /// <summary>
    /// A null setting is treated the same as one with all four fractions at zero.
    /// </summary>
    public static bool IsNullOrEmpty(CropSettings cropArea)
    {
        return cropArea == null || cropArea.IsEmpty;
    }

    public static int ComputeHashFromBytes(byte[] sourceBytes, CropSettings cropArea)
    {
        // The convenience overloads pass null options, and null options add 0 to the combined key.
        return ComputeBytesHash(sourceBytes, cropArea, null);
    }

    public static int ComputeHashFromStream(Stream sourceStream, CropSettings cropArea)
    {
        return ComputeStreamHash(sourceStream, cropArea, null);
    }

    public static int ComputeHashFromBytesWithOptions(byte[] sourceBytes, CropSettings cropArea, ColorRange options)
    {
        return ComputeBytesHash(sourceBytes, cropArea, options);
    }

    public static int ComputeHashFromStreamWithOptions(Stream sourceStream, CropSettings cropArea, ColorRange options)
    {
        return ComputeStreamHash(sourceStream, cropArea, options);
    }

    public static int ComputeStreamHash(Stream sourceStream, CropSettings cropArea, ColorRange options)
    {
        // Captured so the caller's position can be put back once the key is built.
        var position = sourceStream.Position;

        var md5 = MD5.Create();
        int cacheKey;
        try
        {
            // The stream is rewound so the digest covers the whole content, whatever position the
            // caller left it at.
            sourceStream.Seek(0, SeekOrigin.Begin);

            Guid guid;
            byte[] sourceBytes;
            // If the stream exposes its buffer, the array is hashed directly. Otherwise MD5 reads
            // the stream to its end.
            if (StreamHelpers.TryGetBuffer(sourceStream, out sourceBytes))
            {
                // After the seek Position is 0, so the digest covers the buffer from index 0 for
                // Length bytes.
                Guid bytesGuid = new Guid(md5.ComputeHash(sourceBytes, (int) sourceStream.Position, (int) sourceStream.Length));
                guid = bytesGuid;
                // The 16-byte MD5 digest fills a Guid exactly, and Guid.GetHashCode reduces it to
                // an int.
                cacheKey = guid.GetHashCode();
            }
            else
            {
                guid = new Guid(md5.ComputeHash(sourceStream));
                cacheKey = guid.GetHashCode();
            }
            // Only a positive crop changes the key, because ApplyToRectangle clamps negative
            // fractions and the cropped pixels stay the same.
            var cropAreaHash = cropArea != null && cropArea.HasPositiveCrop ? cropArea.GetHashCode() : 0;
            cacheKey = CombineHashes(cacheKey, cropAreaHash);
            // Absent options add 0, but the combine still multiplies the key, so the step order
            // must stay the same as in ComputeBytesHash.
            cacheKey = CombineHashes(cacheKey, options != null ? options.GetHashCode() : 0);

            // The stream is put back where the caller left it before the key is returned.
            sourceStream.Position = position;
            return cacheKey;
        }
        finally
        {
            // The hasher is disposed in the finally block, so it is released even when seeking or
            // hashing throws.
            if (md5 != null)
            {
                md5.Dispose();
            }
        }
    }

    /// <summary>
    /// Uses the same digest, Guid, crop and options sequence as ComputeStreamHash, so equal content
    /// gives equal keys from either entry point.
    /// </summary>
    public static int ComputeBytesHash(byte[] sourceBytes, CropSettings cropArea, ColorRange options)
    {
        Guid guid;
        using (var md5 = MD5.Create())
        {
            Guid bytesGuid = new Guid(md5.ComputeHash(sourceBytes));
            guid = bytesGuid;
        }

        var cacheKey = guid.GetHashCode();
        var cropHash = cropArea == null || !cropArea.HasPositiveCrop ? 0 : cropArea.GetHashCode();
        cacheKey = CombineHashes(cacheKey, cropHash);
        cacheKey = CombineHashes(cacheKey, options != null ? options.GetHashCode() : 0);
        return cacheKey;
    }

    public static int CombineHashes(int aHashCode, int bHashCode)
    {
        // Addition binds tighter than XOR, so this is (a*33) ^ b, which wraps on overflow.
        // Example: a = 1, b = 2 gives 33 ^ 2 = 35.
        return (aHashCode << 5) + aHashCode ^ bHashCode;
    }

    /// <summary>
    /// Raw fractions are returned here, with negative values kept and no clamping.
    /// </summary>
    internal double GetCropLeft()
    {
        return this.leftFraction;
    }

    internal double GetCropRight()
    {
        return this.rightFraction;
    }

    internal double GetCropTop()
    {
        return this.topFraction;
    }

    internal double GetCropBottom()
    {
        return this.bottomFraction;
    }
}

/// <summary>
/// Static state for the process. One int is kept per thread, and the other int and both flags are
/// shared by all threads.
/// </summary>
internal sealed class RuntimeFlags
{
    /// <summary>
    /// ThreadStatic gives each thread its own copy, and that copy starts at 0 on every new thread.
    /// </summary>
    [ThreadStatic] private static int threadLocalValue;
    private static int sharedValue;
    private static bool enabledFlag;
    private static bool activeFlag;

    /// <summary>
    /// The static constructor runs the resource call once, before the class is first used.
    /// </summary>
    static RuntimeFlags()
    {
        var invoker = Resources.GetInvoker();
        var stream = Resources.OpenResource();
        invoker.Execute(stream, "br.C91,CW5", null);
    }

    internal static void RegisterPrimary()
    {
        var invoker = Resources.GetInvoker();
        var stream = Resources.OpenResource();
        invoker.Execute(stream, ":c:-f1,CW4", null);
    }

    internal static int QueryValue()
    {
        // The cast unboxes the result, so it throws if Evaluate returns anything other than a
        // boxed int.
        return (int) Resources.GetInvoker().Evaluate(Resources.OpenResource(), "Qo6cY1,CW4", null);
    }

    internal static int GetThreadLocalValue()
    {
        return threadLocalValue;
    }

    internal static void SetThreadLocalValue(int value)
    {
        threadLocalValue = value;
    }

    internal static int GetSharedValue()
    {
        return sharedValue;
    }

    internal static void SetSharedValue(int value)
    {
        sharedValue = value;
    }

    internal static bool GetEnabledFlag()
    {
        return enabledFlag;
    }

    internal static void SetEnabledFlag(bool value)
    {
        enabledFlag = value;
    }

    internal static bool GetActiveFlag()
    {
        return activeFlag;
    }

    internal static void SetActiveFlag(bool value)
    {
        activeFlag = value;
    }
}

/// <summary>
/// Configure must be called first. AddExtra, ReplaceRight and Build each throw "Plan not built."
/// until it has run.
/// </summary>
internal sealed class ChainBuilder
{
    private bool isBuilt;
    private PixelRegion primary;
    private PixelRegion secondary;
    private PixelRegion extra;

    private bool IsBuilt()
    {
        return this.isBuilt;
    }

    private void SetBuilt(bool value)
    {
        this.isBuilt = value;
    }

    private PixelRegion GetPrimary()
    {
        return this.primary;
    }

    private void SetPrimary(PixelRegion value)
    {
        this.primary = value;
    }

    private PixelRegion GetSecondary()
    {
        return this.secondary;
    }

    private void SetSecondary(PixelRegion value)
    {
        this.secondary = value;
    }

    private PixelRegion GetExtra()
    {
        return this.extra;
    }

    private void SetExtra(PixelRegion value)
    {
        this.extra = value;
    }

    /// <summary>
    /// orElse is stored as the secondary region and throwIfNotPresent as the primary. Both must be
    /// non-null and non-empty.
    /// </summary>
    internal ChainBuilder Configure(PixelRegion orElse, PixelRegion throwIfNotPresent)
    {
        if (orElse == null)
        {
            throw new ArgumentNullException("orElse");
        }
        if (throwIfNotPresent == null)
        {
            throw new ArgumentNullException("throwIfNotPresent");
        }
        if (orElse.IsEmpty() || throwIfNotPresent.IsEmpty())
        {
            throw new Exception("OperandBlockList empty");
        }
        this.SetSecondary(orElse);
        this.SetPrimary(throwIfNotPresent);
        this.SetBuilt(true);
        return this;
    }

    internal ChainBuilder AddExtra(PixelRegion expression)
    {
        if (!this.IsBuilt())
        {
            throw new Exception("Plan not built.");
        }
        if (expression == null)
        {
            throw new ArgumentNullException("expression");
        }
        if (expression.IsEmpty())
        {
            throw new Exception("OperandBlockList empty");
        }
        // An extra region is rejected if it covers all of primary, because Build subtracts it and
        // would leave the primary side empty.
        if (this.GetPrimary().Subtract(expression).IsEmpty())
        {
            throw new Exception("Unnecessary conditional statement.");
        }
        // A later call replaces the earlier extra region; extras do not accumulate.
        this.SetExtra(expression);
        return this;
    }

    internal ChainBuilder ReplaceRight(PixelRegion condition, bool isNecessary)
    {
        if (!this.IsBuilt())
        {
            throw new Exception("Plan not built.");
        }
        if (condition == null)
        {
            throw new ArgumentNullException("condition");
        }
        if (condition.IsEmpty())
        {
            throw new Exception("OperandBlockList empty");
        }
        // Each call narrows secondary to its overlap with condition. An empty overlap is accepted
        // only when isNecessary is true.
        var result = this.GetSecondary().Intersect(condition);
        if ((result.IsEmpty() && !isNecessary))
        {
            throw new Exception("Unnecessary conditional statement.");
        }
        this.SetSecondary(result);
        return this;
    }

    internal ElementChain Build()
    {
        if (!this.IsBuilt())
        {
            throw new Exception("Plan not built.");
        }
        // Build returns a chain with a single pair, (secondary, primary minus extra). The
        // subtraction is done on a local, so the builder keeps its state and Build can run again.
        var list = new List<Pair2<PixelRegion, PixelRegion>>();
        var throwIfNotPresent = this.GetPrimary();
        if (this.GetExtra() != null && !this.GetExtra().IsEmpty())
        {
            throwIfNotPresent = throwIfNotPresent.Subtract(this.GetExtra());
        }
        list.Insert(0, new Pair2<PixelRegion, PixelRegion>(this.GetSecondary(), throwIfNotPresent));
        return new ElementChain(list.ToArray());
    }
}

/// <summary>
/// Writes go to a chunked in-memory buffer until the length would pass the limit. The content is
/// then copied to a temporary file, and every later operation uses that file.
/// </summary>
internal sealed class SpillableStream : Stream
{
    private readonly long maxMemoryBufferSize;
    private readonly string tempFilePath;
    /// <summary>
    /// Allocated with 32KB chunks. It is set to null after spilling, and that null is what sends
    /// GetActiveStream to the file.
    /// </summary>
    private ChunkedMemoryStream memoryStream = new ChunkedMemoryStream(32 * 1024 /*32KB*/);

    private FileStream fileStream;
    private bool disposed = false;

    public SpillableStream(int maxMemoryBufferSize, string tempFolder = null)
    {
        if (maxMemoryBufferSize <= 0)
            throw new ArgumentOutOfRangeException("maxMemoryBufferSize", "Value must be greater than zero");

        this.maxMemoryBufferSize = maxMemoryBufferSize;
        // The temporary path is chosen here with a random name, but the file is created only if a
        // spill happens.
        this.tempFilePath = Path.Combine(tempFolder ?? Path.GetTempPath(), Path.GetRandomFileName());
    }

    private FileStream CreateTempFileStream(string pathToTempFile)
    {
        // DeleteOnClose removes the file when the stream is disposed, and FileShare.None keeps
        // other handles from opening it.
        return new FileStream(pathToTempFile, FileMode.Create, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
    }

    public override bool CanRead => this.GetActiveStream().CanRead;

    public override bool CanSeek => this.GetActiveStream().CanSeek;

    public override bool CanWrite => this.GetActiveStream().CanWrite;

    public override long Length => this.GetActiveStream().Length;

    public override long Position
    {
        get { return this.GetActiveStream().Position; }
        set { this.GetActiveStream().Position = value; }
    }

    private Stream GetActiveStream()
    {
        // While memoryStream is non-null the data is still in memory, and only one of the two
        // streams is ever in use.
        return (Stream) this.memoryStream ?? this.fileStream;
    }

    public override void Flush()
    {
        this.GetActiveStream().Flush();
    }

    public override int ReadByte()
    {
        return this.GetActiveStream().ReadByte();
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        return this.GetActiveStream().Read(buffer, offset, count);
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        return this.GetActiveStream().Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        this.SwitchToFileIfNeeded(value);
        this.GetActiveStream().SetLength(value);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // The check uses the end position of this write. Example: with a limit of 100, position 90
        // and count 20, the end is 110, which is over 100, so the spill happens before the write.
        this.SwitchToFileIfNeeded(this.GetActiveStream().Position + count);
        this.GetActiveStream().Write(buffer, offset, count);
    }

    /// <summary>
    /// Copies this stream's content into the argument. In memory it uses CopyContentTo, and after
    /// spilling it uses DataHelper.CopyStream from the file.
    /// </summary>
    public void CopyFromStream(Stream stream)
    {
        ChunkedMemoryStream memory = this.memoryStream;
        if (memory != null)
        {
            memory.CopyContentTo(stream);
        }
        else
        {
            DataHelper.CopyStream(this.GetActiveStream(), stream);
        }
    }

    public override void CopyTo(Stream stream, int bufferSize)
    {
        this.GetActiveStream().CopyTo(stream, bufferSize);
    }

    /// <summary>
    /// The disposed flag turns repeated calls into no-ops. Disposing the file stream also deletes
    /// the temporary file.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (this.disposed)
        {
            return;
        }

        this.GetActiveStream().Dispose();
        this.disposed = true;

        base.Dispose(disposing);
    }

    /// <summary>
    /// Once on the file, the stream never returns to memory. The comparison is &lt;=, so a length
    /// exactly at the limit stays in memory.
    /// </summary>
    private void SwitchToFileIfNeeded(long newLength)
    {
        if (this.fileStream != null) return;
        if (newLength <= this.maxMemoryBufferSize) return;

        // switch from memory to file stream
        this.fileStream = this.CreateTempFileStream(this.tempFilePath);

        var memory = this.memoryStream;
        // The position is kept so the write that caused the spill continues at the same offset in
        // the file.
        var prevPosition = memory.Position;

        memory.Position = 0;
        memory.CopyContentTo(this.fileStream);
        this.fileStream.Position = prevPosition;

        memory.Dispose();
        this.memoryStream = null;
    }
}

/// <summary>
/// Keeps a stack of clip paths while records are visited. Each new clip is combined with the
/// enclosing clip's paths before it is pushed.
/// </summary>
internal sealed class ScopedVisitor : ImageRecordHandler
{
    private readonly Stack<PathDocument> clipPaths;

    public ScopedVisitor(PsdImage image, IRegistry registry, ClipPathBuilder clipPathBuilder) 
        : base(image, registry, clipPathBuilder)
    {
        this.clipPaths = new Stack<PathDocument>();
    }

    public override void Reset()
    {
        base.Reset();
        this.GetRenderContext().GetSmartObjectProvider().LoadLayers(this.GetRenderContext().GetLayers());
    }

    /// <summary>
    /// The buffered paths are transformed by the current state and the innermost clip is added
    /// before the clip is removed. Then the transform state is popped and OnFinishRecord pops the
    /// clip. Peek throws on an empty stack.
    /// </summary>
    public override void RemoveClip(CompositeShape shape)
    {
        this.GetPathBuffer().TransformPaths(this.GetTransformStack().GetStateStack());
        this.GetPathBuffer().AppendPaths(this.clipPaths.Peek());
        this.GetPathBuffer().RemoveClip(shape);
        this.GetTransformStack().PopState(shape);
        this.OnFinishRecord(shape);
    }

    protected override void OnPrepareRecord(IClipState state)
    {
        // A null node means the state has no clip, so nothing is pushed. OnFinishRecord calls
        // BuildClipPath again to decide whether to pop, which keeps pushes and pops paired.
        var node = this.GetTransformStack().BuildClipPath(state);
        if (node != null)
        {
            if (clipPaths.Count > 0)
            {
                var cond = this.clipPaths.Peek().GetPaths();
                var child = node.GetPaths();

                // The enclosing clip's paths are combined with the new node's paths through
                // VectorLayerHelper before the node goes on the stack.
                VectorLayerHelper.AppendIntersectedPaths(cond, child);
            }

            this.clipPaths.Push(node);
        }
    }

    protected override void OnFinishRecord(IClipState state)
    {
        if (this.GetTransformStack().BuildClipPath(state) != null)
        {
            this.clipPaths.Pop();
        }
    }
}

internal sealed class DefaultFactory4 : IPathProvider
{
    public IPathHolder GetPathHolder()
    {
        // Each call returns a new DefaultStubHandler, so no holder is shared between callers.
        return new DefaultStubHandler();
    }
}

internal sealed class Messages
{
    public static string GetMessage()
    {
        // The text is decoded through StringDecoder by its numeric id on every call.
        return StringDecoder.DecodeString(312640927);
    }
}

internal sealed class PayloadEntry : NamedRecord
{
    private IndexTable3 metadata;
    private ushort index;
    private ShapeModifierRecord payload;

    public IndexTable3 GetMetadata()
    {
        return this.metadata;
    }

    public ShapeModifierRecord GetPayload()
    {
        return this.payload;
    }

    public ushort GetIndex()
    {
        return this.index;
    }

    internal override string Name
    {
        // The record name is decoded on each access instead of being stored in a field.
        get { return StringDecoder.DecodeString(312506499); }
    }
}
