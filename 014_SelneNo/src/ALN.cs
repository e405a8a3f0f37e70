/*
 * Collects largely independent imaging helpers: an in-memory ARGB pixel store, a one-byte
 * grayscale DICOM pixel writer, a base class that runs DICOM pixel reads under the image's stream
 * lock, node-sequence iterators, a spot-light falloff model, a process-wide reference-counted
 * cache of stream wrappers, and a converter that expands a one-bit mask into packed two-color raw
 * pixels. In the converter, the constructor picks a table layout from the pixel format, and
 * RepackPixels or RepackCmykPixels then combines those tables with the mask to write rows into a
 * caller's buffer. The stream cache is one shared instance guarded by a single lock. Acquire adds
 * a reference that Release or ReleaseContainer later gives back, and an entry leaves the
 * dictionary once its count falls to zero or below.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using SelneNo;
using SelneNo.FileFormats.Dicom;
using SelneNo.ImageOptions;

/// <summary>
/// Holds one int per pixel of Bounds, allocated once at construction and sized Width*Height; for
/// example, a 20x10 area gets 200 ints. Only the ARGB interfaces do work here: raw-data access
/// reports itself unavailable and throws.
/// </summary>
[Label]
internal sealed class ArgbPixelBuffer : IPartialArgb32PixelLoader, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IArgbPixelWriter, IObjectWithBounds
{
    private int[] pixels;
    private Rectangle bounds;
    public ArgbPixelBuffer(Rectangle area)
    {
        // SetBounds must run before AllocatePixels, because the array size is read back from
        // bounds; with the calls swapped, Width and Height would still be zero and the array would
        // be empty.
        SetBounds(area);
        AllocatePixels();
    }
    public ArgbPixelBuffer(int width, int height)
    {
        // This overload anchors the buffer at the origin, so Bounds.Left and Bounds.Top are 0 and
        // only the size comes from the caller.
        SetBounds(new Rectangle(0, 0, width, height));
        AllocatePixels();
    }
    public Size Size
    {
        get
        {
            return Bounds.Size;
        }
    }
    public Rectangle Bounds
    {
        get
        {
            return bounds;
        }
    }
    private void SetBounds(Rectangle area)
    {
        bounds = area;
    }
    public int Width
    {
        get
        {
            return Bounds.Width;
        }
    }
    public int Height
    {
        get
        {
            return Bounds.Height;
        }
    }
    public void Process(Rectangle pixelsRectangle, int[] argbPixels, Point start, Point end)
    {
        // The incoming array must cover the whole rectangle it claims; a 10x4 rectangle needs
        // exactly 40 ints, and any other length throws before anything is copied.
        if (argbPixels.Length != pixelsRectangle.Width * pixelsRectangle.Height)
        {
            throw new PsdFormatException2("Array length didn't match specified rectangle size.");
        }
        // Only the overlap of the incoming rectangle with Bounds is passed on, so pixels lying
        // outside this buffer's area are left out of the copy.
        Rectangle area = Rectangle.Intersect(Bounds, pixelsRectangle);
        PixelBlender2.CopySubRegion(pixels, Bounds, argbPixels, area);
    }
    public void SaveArgb32Pixels(Rectangle rectangle, int[] argbPixels)
    {
        // Unlike Process, this path does no length check or clipping and hands the rectangle to
        // CopyRectangle as given.
        PixelBlender2.CopyRectangle(pixels, Bounds, argbPixels, rectangle);
    }
    private void AllocatePixels()
    {
        pixels = new int[Width * Height];
    }

    /// <summary>
    /// Reports that raw data is not available, paired with a null RawDataSettings and a LoadRawData
    /// that throws NotSupportedException; callers have to take the ARGB route through
    /// LoadPartialArgb32Pixels.
    /// </summary>
    public bool IsRawDataAvailable { get { return false; } }

    public RawDataSettings RawDataSettings { get { return null; } }

    public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader loader)
    {
        throw new NotSupportedException();
    }

    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader loader)
    {
        // The array is sized to the requested rectangle so that the length check in Process
        // passes; for example, 8x2 gives 16 ints.
        int[] argb32Pixels = new int[rectangle.Width * rectangle.Height];
        Point origin = new Point(Bounds.Left, Bounds.Top);
        Point point = new Point(Bounds.Right, Bounds.Bottom);
        // Runs the fresh array through this buffer's own Process with the buffer's corners first,
        // then hands the same array to the caller's loader with the requested rectangle's corners
        // as start and end.
        this.Process(rectangle, argb32Pixels, origin, point);
        origin = new Point(rectangle.Left, rectangle.Top);
        point = new Point(rectangle.Right, rectangle.Bottom);
        loader.Process(rectangle, argb32Pixels, origin, point);
    }
}

/// <summary>
/// Writes one byte per pixel (GetBytesPerPixel returns 1), turning each RGB triple into a single
/// gray level.
/// </summary>
internal sealed class GrayscaleDicomConverter : DicomImageWriterBase
{
    public GrayscaleDicomConverter(Stream stream, RasterImage image, DicomOptions options) : base(stream, image, options)
    {
    }

    protected override int GetBytesPerPixel()
    {
        return 1;
    }

    protected override void WritePixel(int index, byte red, byte green, byte blue, byte[] output)
    {
        // Uses the BT.601 luma weights and truncates on the byte cast; pure red 255 gives 255 *
        // 0.299 = 76.245, which is stored as 76.
        output[index] = (byte)(red * 0.299 + green * 0.587 + blue * 0.114);
    }
}

/// <summary>
/// Wraps an array of running sums laid out four longs per row, one per channel, and adds the change
/// between two rows into a caller-supplied four-element totals array.
/// </summary>
internal sealed class DeltaAccumulator : ColorDeltaHelper
{
    private readonly long[] sums;
    public DeltaAccumulator(long[] sums)
    {
        this.sums = sums;
    }

    public void AddRowDifference(int fromRow, int toRow, long[] totals)
    {
        for (int channel = 0; channel < 4; channel++)
        {
            // Row r's channel c sits at index c + r*4, so with fromRow 1, toRow 3 and channel 2
            // the delta is sums[14] - sums[6].
            long delta = sums[channel + (toRow << 2)] - sums[channel + (fromRow << 2)];
            // Adding a zero delta would leave totals unchanged, so the check only skips that
            // write.
            if (delta != 0L)
            {
                totals[channel] += delta;
            }
        }
    }
}

/// <summary>
/// Subclasses supply ReadPixels. Callers go through LoadPixels, which holds the image's stream lock
/// for the whole read, so concurrent loads of the same image never interleave on the shared stream.
/// </summary>
internal abstract class DicomPixelLoaderBase : DicomLoaderBase
{
    protected readonly Stream imageStream;
    protected readonly DicomImageBase imageHandler;
    protected readonly int photometricKind;
    private DicomImageInfo imageInfo;
    protected abstract void ReadPixels(DicomImage image, Rectangle rectangle, int frameIndex, IPartialArgb32PixelLoader loader);
    protected DicomPixelLoaderBase(Stream stream, DicomImageInfo info, DicomImageBase handler)
    {
        imageStream = stream;
        SetImageInfo(info);
        imageHandler = handler;
        string photoInterpretation = info.PhotoInterpretation;
        // Each of four table strings maps PhotoInterpretation to a kind from 0 to 3. A value that
        // matches none of them leaves photometricKind at its default 0, the same as the first
        // match.
        if (photoInterpretation == StringTable.GetString(1523012133))
        {
            this.photometricKind = 0;
        }
        else if (photoInterpretation == StringTable.GetString(1523012119))
        {
            this.photometricKind = 1;
        }
        else if (photoInterpretation == StringTable.GetString(1523012097))
        {
            this.photometricKind = 2;
        }
        else if (photoInterpretation == StringTable.GetString(1523012349))
        {
            this.photometricKind = 3;
        }
    }
    protected DicomImageInfo GetImageInfo()
    {
        return imageInfo;
    }
    protected void SetImageInfo(DicomImageInfo info)
    {
        imageInfo = info;
    }
    public void LoadPixels(DicomImage image, Rectangle rectangle, int frameIndex, IPartialArgb32PixelLoader loader)
    {
        // The lock is taken on the image's DataStreamContainer.SyncRoot rather than on this
        // loader, so loaders sharing one container also serialize against each other.
        lock (image.DataStreamContainer.SyncRoot)
        {
            ReadPixels(image, rectangle, frameIndex, loader);
        }
    }
    protected void ValidateRegion(Rectangle rectangle, int frameIndex)
    {
        // Compares only the rectangle's size with the stored image info, not its position; for a
        // 512x512 image, a 600x10 rectangle throws while 512x512 at any offset passes.
        if (rectangle.Width > GetImageInfo().Width || rectangle.Height > GetImageInfo().Height)
        {
            throw new ArgumentOutOfRangeException("SelneNo.DICOM", "DICOM-specific image info changed. Cannot load specified rectangle.");
        }
    }
}

[ByteValue(1)]
[DataTag(0)]
[MarkerAttribute4]
internal static partial class SequenceHelpers
{
    /// <summary>
    /// Builds a TransformIterator over the nodes with a null argument and then passes it through
    /// EnsureQueryable. Because the iterator is not an IItemList, the result is always a new
    /// ItemList3 around it.
    /// </summary>
    [MarkerAttribute4]
    public static IItemList<Node> CreateSequence(IEnumerable<Node> nodes)
    {
        return EnsureQueryable(CreateSequence<Node, Node>(nodes, null));
    }

    [MarkerAttribute4]
    [return: DataTag(new byte[] { 1, 2 })]
    internal static IEnumerable<TResult> CreateSequence<[DataTag(0)] TSource, [DataTag(2)] TResult>(IEnumerable<TSource> source, [DataTag(2)] object argument) where TSource : Node
    {
        // State -2 marks an iterator that has only been created as an enumerable; the first
        // GetEnumerator call on the creating thread switches it to 0 and reuses the same object.
        TransformIterator<TSource, TResult> iterator =
            new TransformIterator<TSource, TResult>(-2);
        iterator.source = source;
        iterator.argument = argument;
        return iterator;
    }

    [MarkerAttribute4]
    [return: DataTag(new byte[] { 1, 2 })]
    internal static IEnumerable<TResult> CreateIterator<[DataTag(0)] TSource, [DataTag(2)] TResult>(IEnumerable<TSource> source) where TSource : Node
    {
        // Same construction as the transform version, but with no argument; the source is set
        // through the object initializer before the iterator is returned.
        return new SourceIterator<TSource, TResult>(-2)
        {
            source = source
        };
    }

    [MarkerAttribute4]
    public static IItemList<T> EnsureQueryable<[DataTag(0)] T>(IEnumerable<T> source) where T : Node
    {
        // A null source yields null, not an empty list. A source that already implements IItemList
        // is returned as the same instance, and anything else is wrapped in a new ItemList3.
        if (source == null)
        {
            return null;
        }
        else
        {
            IItemList<T> list = source as IItemList<T>;
            if (list != null)
            {
                return list;
            }
            else
            {
                return (IItemList<T>)new ItemList3<T>(source);
            }
        }
    }

    private sealed partial class TransformIterator<TSource, TResult> : IEnumerable<TResult>, IEnumerable, IEnumerator<TResult>, IDisposable, IEnumerator where TSource : Node
    {
        /// <summary>
        /// Acts as both the enumerable and its enumerator. The public source and argument fields
        /// keep the values given at creation, and each GetEnumerator call copies them into the
        /// iterator-prefixed fields used by that enumeration, so several enumerations start from
        /// the same inputs.
        /// </summary>
        private int state;
        [DataTag(2)]
        private TResult current;
        /// <summary>
        /// Records the creating thread so that only that thread may reuse this object as its first
        /// enumerator; other threads get a fresh instance.
        /// </summary>
        private int initialThreadId;
        [DataTag(new byte[] { 0, 1 })]
        private IEnumerable<TSource> iteratorSource;
        [DataTag(new byte[] { 0, 1 })]
        public IEnumerable<TSource> source;
        [DataTag(0)]
        private object iteratorArgument;
        [DataTag(0)]
        public object argument;
        [DataTag(new byte[] { 0, 1 })]
        private IEnumerator<TSource> sourceEnumerator;
        [DataTag(new byte[] { 0, 1 })]
        private IEnumerator<Node> innerEnumerator;
        [DebuggerHidden]
        public TransformIterator(int initialState)
        {
            state = initialState;
            initialThreadId = Thread.CurrentThread.ManagedThreadId;
        }
        [DebuggerHidden]
        void IDisposable.Dispose()
        {
            int currentState = state;
            // States -4, -3, 1 and 2 hold the source enumerator, and -4 and 2 also hold the inner
            // one, which is disposed first. States -5 and 3 release only the source enumerator.
            // Other states hold nothing and do nothing.
            switch (currentState)
            {
                case -4:
                case -3:
                case 1:
                case 2:
                    try
                    {
                        if (currentState == -4 || currentState == 2)
                        {
                            try
                            {
                            }
                            finally
                            {
                                DisposeInnerEnumerator();
                            }
                        }
                    }
                    finally
                    {
                        DisposeSourceEnumerator();
                    }
                    break;
                case -5:
                case 3:
                    try
                    {
                    }
                    finally
                    {
                        DisposeOuterEnumerator();
                    }
                    break;
            }
        }
        private void DisposeSourceEnumerator()
        {
            // Setting state to -1 before disposing marks the iterator finished, so a repeated
            // Dispose call falls through the switch without touching the enumerators again.
            state = -1;
            if (sourceEnumerator != null)
            {
                sourceEnumerator.Dispose();
            }
        }
        private void DisposeInnerEnumerator()
        {
            // Moves to -3 instead of -1 because the outer source enumerator still has to be
            // released by the surrounding finally, which then sets -1.
            state = -3;
            if (innerEnumerator != null)
            {
                innerEnumerator.Dispose();
            }
        }
        private void DisposeOuterEnumerator()
        {
            state = -1;
            if (sourceEnumerator != null)
            {
                sourceEnumerator.Dispose();
            }
        }
        TResult IEnumerator<TResult>.Current
        {
            [DebuggerHidden]
            [return: DataTag(2)]
            get
            {
                return current;
            }
        }
        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            // Rewinding is not supported; to enumerate again, call GetEnumerator on the enumerable
            // for a fresh state.
            throw new NotSupportedException();
        }
        object IEnumerator.Current
        {
            [DebuggerHidden]
            [return: DataTag(0)]
            get
            {
                return current;
            }
        }
        [DebuggerHidden]
        [return: DataTag(0)]
        IEnumerator<TResult> IEnumerable<TResult>.GetEnumerator()
        {
            TransformIterator<TSource, TResult> iterator;
            // Reuse happens only once, for state -2 on the creating thread; any later or
            // cross-thread call builds a new instance at state 0, so two enumerations never share
            // state.
            if (state == -2 && initialThreadId == Thread.CurrentThread.ManagedThreadId)
            {
                state = 0;
                iterator = this;
            }
            else
            {
                iterator = new TransformIterator<TSource, TResult>(0);
            }
            iterator.iteratorSource = this.source;
            iterator.iteratorArgument = this.argument;
            return iterator;
        }
        [DebuggerHidden]
        [return: DataTag(0)]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<TResult>)this).GetEnumerator();
        }
    }

    /// <summary>
    /// Holds one shared Instance whose GetChildren forwards to the context's akce(). The static
    /// childrenSelector slot has the EntryConverterFunc type that matches that method's signature.
    /// </summary>
    [Serializable]
    private sealed class SiblingSelectors
    {
        [DataTag(0)]
        public static EntryConverterFunc<IQueryContext, IEnumerable<IChildNode>> childrenSelector;
        [DataTag(0)]
        public static readonly SiblingSelectors Instance = new SiblingSelectors();
        public SiblingSelectors()
        {
        }
        [ByteValue(0)]
        internal IEnumerable<IChildNode> GetChildren(IQueryContext context)
        {
            return context.akce();
        }
    }

    private sealed partial class SourceIterator<TSource, TResult> : IEnumerable<TResult>, IEnumerable, IEnumerator<TResult>, IDisposable, IEnumerator where TSource : Node
    {
        /// <summary>
        /// The argument-free counterpart of TransformIterator, with the same -2 start state, thread
        /// check and copy of source into iteratorSource at each GetEnumerator call.
        /// </summary>
        private int state;
        [DataTag(2)]
        private TResult current;
        private int initialThreadId;
        [DataTag(new byte[] { 0, 1 })]
        private IEnumerable<TSource> iteratorSource;
        [DataTag(new byte[] { 0, 1 })]
        public IEnumerable<TSource> source;
        [DataTag(new byte[] { 0, 1 })]
        private IEnumerator<TSource> sourceEnumerator;
        [DebuggerHidden]
        public SourceIterator(int initialState)
        {
            state = initialState;
            initialThreadId = Thread.CurrentThread.ManagedThreadId;
        }
        [DebuggerHidden]
        void IDisposable.Dispose()
        {
            int currentState = state;
            // Only states -3 and 1 own a live source enumerator; every other state leaves disposal
            // a no-op.
            if (currentState == -3 || currentState == 1)
            {
                try
                {
                }
                finally
                {
                    DisposeSourceEnumerator();
                }
            }
        }
        private void DisposeSourceEnumerator()
        {
            state = -1;
            if (sourceEnumerator != null)
            {
                sourceEnumerator.Dispose();
            }
        }
        TResult IEnumerator<TResult>.Current
        {
            [DebuggerHidden]
            [return: DataTag(2)]
            get
            {
                return current;
            }
        }
        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }
        object IEnumerator.Current
        {
            [DebuggerHidden]
            [return: DataTag(0)]
            get
            {
                return current;
            }
        }
        [DebuggerHidden]
        [return: DataTag(0)]
        IEnumerator<TResult> IEnumerable<TResult>.GetEnumerator()
        {
            SourceIterator<TSource, TResult> iterator;
            // As with TransformIterator, the first enumeration on the creating thread reuses this
            // object, and every other call gets a new iterator that starts at state 0.
            if (state == -2 && initialThreadId == Thread.CurrentThread.ManagedThreadId)
            {
                state = 0;
                iterator = this;
            }
            else
            {
                iterator = new SourceIterator<TSource, TResult>(0);
            }
            iterator.iteratorSource = this.source;
            return iterator;
        }
        [DebuggerHidden]
        [return: DataTag(0)]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<TResult>)this).GetEnumerator();
        }
    }

    /// <summary>
    /// Each of these generic holders has a per-type shared Instance and a static selector slot
    /// whose EntryConverterFunc signature matches its one instance method. That method simply
    /// forwards to a member of the item: cblf() here, and atip(), cble(), atii() and atih() in the
    /// others below.
    /// </summary>
    [Serializable]
    private sealed class ChildCollectionCache<TItem> where TItem : ContainerItem
    {
        [DataTag(0)]
        public static EntryConverterFunc<TItem, IEnumerable<Node>> selector;
        [DataTag(0)]
        public static readonly ChildCollectionCache<TItem> Instance = new ChildCollectionCache<TItem>();
        public ChildCollectionCache()
        {
        }
        [ByteValue(0)]
        internal IEnumerable<Node> GetChildren(TItem item)
        {
            return item.cblf();
        }
    }

    [Serializable]
    private sealed class AttributeCollectionCache<TItem, TResult> where TItem : Node
    {
        [DataTag(0)]
        public static EntryConverterFunc<TItem, IEnumerable<Node>> selector;
        [DataTag(0)]
        public static readonly AttributeCollectionCache<TItem, TResult> Instance = new AttributeCollectionCache<TItem, TResult>();
        public AttributeCollectionCache()
        {
        }
        [ByteValue(0)]
        internal IEnumerable<Node> GetAttributes(TItem item)
        {
            // The result of atip() is cast to IEnumerable<Node>, so a value of any other type
            // throws InvalidCastException at runtime.
            return (IEnumerable<Node>)item.atip();
        }
    }

    [Serializable]
    private sealed class ElementCollectionCache<TItem> where TItem : ContainerItem
    {
        [DataTag(0)]
        public static EntryConverterFunc<TItem, IEnumerable<Node>> selector;
        [DataTag(0)]
        public static readonly ElementCollectionCache<TItem> Instance = new ElementCollectionCache<TItem>();
        public ElementCollectionCache()
        {
        }
        [ByteValue(0)]
        internal IEnumerable<Node> GetElements(TItem item)
        {
            return item.cble();
        }
    }

    [Serializable]
    private sealed class ItemCollectionCache<TItem> where TItem : Node
    {
        [DataTag(0)]
        public static EntryConverterFunc<TItem, IEnumerable<Node>> selector;
        [DataTag(0)]
        public static readonly ItemCollectionCache<TItem> Instance = new ItemCollectionCache<TItem>();
        public ItemCollectionCache()
        {
        }
        [ByteValue(0)]
        internal IEnumerable<Node> GetItems(TItem item)
        {
            return item.atii();
        }
    }

    [Serializable]
    private sealed class NodeCollectionCache<TItem> where TItem : Node
    {
        [DataTag(0)]
        public static EntryConverterFunc<TItem, IEnumerable<Node>> selector;
        [DataTag(0)]
        public static readonly NodeCollectionCache<TItem> Instance = new NodeCollectionCache<TItem>();
        public NodeCollectionCache()
        {
        }
        [ByteValue(0)]
        internal IEnumerable<Node> GetNodes(TItem item)
        {
            return item.atih();
        }
    }
}

/// <summary>
/// Models a cone light from a position aimed at a target. The constructor precomputes the unit beam
/// direction and the cosine of the cutoff angle, so each falloff query needs only one
/// normalization, a dot product and a power.
/// </summary>
internal sealed class SpotLight : RgbColorBase
{
    [Serialized]
    private float positionX;
    [Serialized]
    private float positionY;
    [Serialized]
    private float positionZ;
    [Serialized]
    private float targetX;
    [Serialized]
    private float targetY;
    [Serialized]
    private float targetZ;
    [Serialized]
    private float exponent;
    [Serialized]
    private float cutoffAngle;
    [Serialized]
    private float cosCutoff;
    [Serialized]
    private float[] direction = new float[3];
    [DefaultConstructor]
    private SpotLight()
    {
    }
    public SpotLight(float positionX, float positionY, float positionZ, float targetX, float targetY, float targetZ, float exponent, float cutoffAngle, System.Drawing.Color color) : base(color)
    {
        this.positionX = positionX;
        this.positionY = positionY;
        this.positionZ = positionZ;
        this.targetX = targetX;
        this.targetY = targetY;
        this.targetZ = targetZ;
        this.exponent = exponent;
        this.cutoffAngle = cutoffAngle;
        // Converts degrees to radians (the factor is pi/180) before taking the cosine; a 60-degree
        // cutoff stores cosCutoff = 0.5.
        cosCutoff = (float)Math.Cos(0.017453292519943295 * cutoffAngle);
        direction[0] = targetX - positionX;
        direction[1] = targetY - positionY;
        direction[2] = targetZ - positionZ;
        // Scales the position-to-target vector to unit length; for a light at (0,0,0) aimed at
        // (0,0,2), direction becomes (0,0,1).
        float inverseLength = 1f / (float)Math.Sqrt(direction[0] * direction[0] + direction[1] * direction[1] + direction[2] * direction[2]);
        direction[0] *= inverseLength;
        direction[1] *= inverseLength;
        direction[2] *= inverseLength;
    }
    public override bool IsEmpty()
    {
        return false;
    }
    public float GetPositionX()
    {
        return positionX;
    }
    public float GetPositionY()
    {
        return positionY;
    }
    public float GetPositionZ()
    {
        return positionZ;
    }
    public float GetTargetX()
    {
        return targetX;
    }
    public float GetTargetY()
    {
        return targetY;
    }
    public float GetTargetZ()
    {
        return targetZ;
    }
    public float GetExponent()
    {
        return exponent;
    }
    public float GetCutoffAngle()
    {
        return cutoffAngle;
    }
    public float ComputeFalloff(float x, float y, float z, float[] result)
    {
        float falloff;
        float dx = positionX - x;
        float dy = positionY - y;
        float dz = positionZ - z;
        // Normalizes the vector from the queried point toward the light; that unit vector is what
        // the first three slots of result receive.
        float inverseLength = 1f / (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        dx *= inverseLength;
        dy *= inverseLength;
        dz *= inverseLength;
        // Negating the dot product yields the cosine between the beam direction and the
        // light-to-point vector, so a point straight down the beam gives 1.
        float cosAngle = -(dx * direction[0] + dy * direction[1] + dz * direction[2]);
        result[0] = dx;
        result[1] = dy;
        result[2] = dz;
        // Points at or beyond the cutoff cone get no light; with cosCutoff 0.5, any cosAngle of
        // 0.5 or less returns 0.
        if (cosAngle <= cosCutoff)
        {
            return 0f;
        }

        // Six successive squarings raise the ratio cosCutoff/cosAngle to the 64th power, and 1
        // minus that gives a soft edge. On the axis with cosCutoff 0.5 the ratio is 0.5 and the
        // falloff is almost exactly 1; near the cone edge the ratio nears 1 and the falloff drops
        // toward 0.
        falloff = cosCutoff / cosAngle;
        falloff *= falloff;
        falloff *= falloff;
        falloff *= falloff;
        falloff *= falloff;
        falloff *= falloff;
        falloff *= falloff;
        falloff = 1f - falloff;
        // The edge term is multiplied by cosAngle raised to exponent, so a larger exponent narrows
        // the bright center of the beam.
        return falloff * (float)Math.Pow(cosAngle, exponent);
    }
    public void ApplyFalloff(float x, float y, float z, float[] result)
    {
        // ComputeFalloff has already filled result[0..2] with the unit vector toward the light;
        // this call scales that vector by the falloff.
        float falloff = ComputeFalloff(x, y, z, result);
        result[0] *= falloff;
        result[1] *= falloff;
        result[2] *= falloff;
    }
    public void StoreFalloffAlpha(float x, float y, float z, float[] result)
    {
        // Leaves the unit vector in result[0..2] and puts the falloff in result[3], so result
        // needs at least four elements.
        result[3] = ComputeFalloff(x, y, z, result);
    }
    /// <summary>
    /// Walks count samples along x starting at x and advancing by step, with y fixed and z read
    /// from points[i][3]. When results is null, a count-by-4 matrix is requested; otherwise the
    /// rows are written in place and the same array is returned.
    /// </summary>
    public float[][] ComputeFalloffBatch(float x, float y, float step, int count, float[][] points, float[][] results)
    {
        float[][] output = results;
        if (output == null)
        {
            output = MatrixFactory.CreateMatrix(count, 4);
        }
        for (int i = 0; i < count; i++)
        {
            StoreFalloffAlpha(x, y, points[i][3], output[i]);
            x += step;
        }
        return output;
    }
}

/// <summary>
/// Maps stream identities to RecoverableStream wrappers so that repeated Acquire calls for the same
/// underlying stream share one reference-counted wrapper. Every dictionary access happens under
/// syncRoot, and a single shared instance is handed out through GetInstance.
/// </summary>
internal sealed class ImageStreamCache : StreamCacheBase
{
    private readonly object syncRoot = new object();
    private Dictionary<RecoverableStream.StreamIdentity, ImageHolder<RecoverableStream>> entries = new Dictionary<RecoverableStream.StreamIdentity, ImageHolder<RecoverableStream>>();
    protected ImageStreamCache()
    {
    }
    private static StreamCacheBase instance = new ImageStreamCache();
    public static StreamCacheBase GetInstance()
    {
        return instance;
    }
    public RecoverableStream Acquire(Stream stream)
    {
        return Acquire(stream, false);
    }

    public RecoverableStream Acquire(Stream stream, bool disposeSource)
    {
        if (stream == null)
        {
            throw new ArgumentNullException("data");
        }
        // A stream that is already a RecoverableStream bypasses the dictionary entirely; it only
        // gains a reference and is returned as-is.
        RecoverableStream recoverable = stream as RecoverableStream;
        if (recoverable != null)
        {
            recoverable.AddReference();
            return recoverable;
        }
        // The key is built outside the lock from the caller's stream; lookups match by
        // StreamIdentity, so a different stream object can still hit an existing entry.
        RecoverableStream.StreamIdentity key = new RecoverableStream.StreamIdentity(stream);
        lock (this.syncRoot)
        {
            ImageHolder<RecoverableStream> holder;
            bool found;
            found = (this.entries.TryGetValue(key, out holder));
            recoverable = (holder != null ? holder.apby() : null);
            // An entry counts as usable only when its holder yields a wrapper that is not
            // disposed.
            found = (recoverable != null && !recoverable.IsDisposed());
            if (found)
            {
                // Reading the inner stream's Position serves as a liveness probe. If it throws for
                // any reason, the entry is treated as stale and is replaced below.
                try
                {
                    long position = recoverable.GetInnerStream().Position;
                }
                catch
                {
                    found = false;
                }
            }
            if (!found)
            {
                // A fresh wrapper overwrites any stale entry under the same key, so there is at
                // most one holder per identity.
                recoverable = new RecoverableStream(stream);
                holder = new ImageHolder<RecoverableStream>(recoverable);
                this.entries[key] = holder;
            }
            else
            {
                recoverable.AddReference();
            }
            // When a reused wrapper holds a different stream object than the caller's and
            // disposeSource is true, the caller's stream is disposed because the cached wrapper
            // serves it from now on. When the wrapper's inner stream equals the caller's stream,
            // nothing is disposed.
            if (!stream.Equals(recoverable.GetInnerStream()) & disposeSource)
            {
                stream.Dispose();
            }
            return recoverable;
        }
    }
    /// <summary>
    /// Looks up the wrapper without adding a reference and without the disposed check that Acquire
    /// does; it returns true whenever the key maps to a holder with a non-null wrapper.
    /// </summary>
    public bool TryGet(Stream stream, out RecoverableStream recoverable)
    {
        if (stream == null)
        {
            throw new ArgumentNullException("data");
        }
        RecoverableStream.StreamIdentity key;
        bool result;
        lock (this.syncRoot)
        {
            key = new RecoverableStream.StreamIdentity(stream);
            ImageHolder<RecoverableStream> holder;
            bool found = this.entries.TryGetValue(key, out holder);
            if (found)
            {
                recoverable = holder.apby();
            }
            else
            {
                recoverable = null;
            }
            result = (found && recoverable != null);
        }
        return result;
    }
    public void Release(RecoverableStream image)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image");
        }
        lock (this.syncRoot)
        {
            Stream innerStream = image.GetInnerStream();
            // A wrapper with no inner stream cannot form a key, so the release is silently
            // skipped.
            if (innerStream == null)
            {
                return;
            }
            RecoverableStream.StreamIdentity key = new RecoverableStream.StreamIdentity(innerStream);
            lock (this.syncRoot)
            {
                ImageHolder<RecoverableStream> holder;
                if (this.entries.TryGetValue(key, out holder) && holder != null)
                {
                    RecoverableStream cached = holder.apby();
                    // Only the exact instance stored in the cache is decremented; a different
                    // wrapper that happens to share the key leaves the count untouched.
                    if (cached != null && cached == image)
                    {
                        cached.ReleaseReference();
                        // The entry is dropped once the count falls to zero or below, so the next
                        // Acquire for that stream builds a new wrapper.
                        if (cached.GetReferenceCount() <= 0)
                        {
                            this.entries.Remove(key);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Null or already-disposed containers are ignored. Otherwise the container is disposed while
    /// its SyncRoot is held, whether or not a cache entry was released.
    /// </summary>
    public void ReleaseContainer(StreamContainer container)
    {
        if (container != null && !container.Disposed)
        {
            lock (container.SyncRoot)
            {
                // A cache reference is handed back only when the container does not dispose its
                // stream on close; otherwise the cache entry is left as it is.
                if (!container.IsStreamDisposedOnClose)
                {
                    RecoverableStream image;
                    if (RecoverableStream.TryFindRecoverable(container, out image))
                        GetInstance().Release(image);
                }
                container.Dispose();
            }
        }
    }
}

/// <summary>
/// Expands a one-bit-per-pixel mask into raw pixels of the target format: a clear bit selects the
/// first of two colors and a set bit the second. Formats up to 32 bits per pixel use a 256-entry
/// table indexed by whole mask bytes, while CMYK layouts above 32 bits use two per-channel byte
/// entries indexed by single bits.
/// </summary>
internal sealed class PixelDataConverter
{
    private readonly int bitsPerPixel;
    private readonly byte[][] colorTable;
    private readonly byte[] maskData;
    private readonly int sourceWidth;
    private readonly RawDataSettings rawDataSettings;
    private readonly int lineSize;
    public PixelDataConverter(byte alpha, byte[] mask, Rectangle area, RawDataSettings settings, object options, ColorTransformContext context)
    {
        if (mask == null || mask.Length == 0)
        {
            throw new ArgumentNullException("palette");
        }
        lineSize = settings.LineSize;
        bitsPerPixel = settings.PixelDataFormat.BitsPerPixel;
        // Wide CMYK formats take the per-channel path because ConvertColorPair rejects anything
        // above 32 bits per pixel and would throw on the other branch.
        if ((settings.PixelDataFormat == PixelDataFormat.Cmyk || settings.PixelDataFormat == PixelDataFormat.Cmyka)
            && settings.PixelDataFormat.BitsPerPixel > 32)
        {
            colorTable = BuildChannelTables(ColorUtils.GetWhiteArgb(), ColorUtils.GetBlackArgb(), alpha, settings, options, context);
        }
        else
        {
            int[] colors = ComputeColorRange(alpha, settings, options, context);
            colorTable = BuildLookupTable(colors, bitsPerPixel);
        }
        maskData = mask;
        // sourceWidth is the row length in mask bits; RepackPixels steps through the mask by this
        // width, one row at a time.
        sourceWidth = area.Width;
        rawDataSettings = settings;
    }
    /// <summary>
    /// bitMasks[b] equals 1 &lt;&lt; b, which picks bit b of a mask byte when building the lookup
    /// table.
    /// </summary>
    private static readonly byte[] bitMasks = new byte[]
    {
    1,
    2,
    4,
    8,
    16,
    32,
    64,
    128
    };
    /// <summary>
    /// Starts from white and black. If both convert to the same target value and a palette exists,
    /// it retries with the palette's first and last entries. If the two values are still equal, it
    /// throws, since the mask could no longer be told apart in the output.
    /// </summary>
    public static int[] ComputeColorRange(byte alpha, RawDataSettings settings, object options, ColorTransformContext context)
    {
        int firstColor = ColorUtils.GetWhiteArgb();
        int secondColor = ColorUtils.GetBlackArgb();
        IColorPalette colorPalette = settings.ColorPalette;
        int[] colors = ConvertColorPair(firstColor, secondColor, colorPalette, alpha, settings, options, context);
        if (colors[0] == colors[1] && colorPalette != null)
        {
            int firstEntry = colorPalette.GetArgb32Color(0);
            secondColor = colorPalette.GetArgb32Color(colorPalette.EntriesCount - 1);
            colors = ConvertColorPair(firstEntry, secondColor, colorPalette, alpha, settings, options, context);
        }
        if (colors[0] == colors[1])
        {
            throw new ArgumentException("Bad background values in picture.", "rawDataSettings.BackgroundColor");
        }
        return colors;
    }

    /// <summary>
    /// Writes the mask, expanded to pixels, into buffer over the overlap of destination and
    /// bufferBounds. Pixels outside that overlap, including the bits that share the first and last
    /// bytes of each row, keep their existing values.
    /// </summary>
    public void RepackPixels(Rectangle destination, byte[] buffer, Rectangle bufferBounds)
    {
        if (rawDataSettings.PixelDataFormat == PixelDataFormat.Cmyk || rawDataSettings.PixelDataFormat == PixelDataFormat.Cmyka)
        {
            if (rawDataSettings.PixelDataFormat.BitsPerPixel > 32)
            {
                RepackCmykPixels(destination, buffer, bufferBounds);
                return;
            }
        }
        Rectangle area = Rectangle.Intersect(destination, bufferBounds);
        // Worked example with 1 bit per pixel and a column offset of 3: leftBits is 3, leadingBits
        // is 3 and the row starts at byte 0, whose top three bits belong to pixels to the left and
        // are kept.
        int leftBits = (area.Left - bufferBounds.Left) * bitsPerPixel;
        int leadingBits = leftBits % 8;
        int rowOffset = (area.Top - bufferBounds.Top) * lineSize;
        // Rounding down moves to the byte holding the first partial pixel; leadingBits then keeps
        // the bits in front of it.
        rowOffset += leftBits / 8;
        // pixelIndex counts mask bits from area.Top and area.Left, using sourceWidth as the mask's
        // row length.
        int pixelIndex = area.Top * sourceWidth + area.Left;
        for (int row = 0; row < area.Height; row++)
        {
            // Splits the mask position into a byte and a bit. For pixelIndex 10, maskIndex is 1
            // and pixelInByte is 2, so the first chunk covers at most 6 pixels, up to the end of
            // that mask byte.
            int pixelInByte = pixelIndex % 8;
            int maskIndex = pixelIndex / 8;
            int remainingPixels = area.Width;
            int pixelCount = Math.Min(8 - pixelInByte, remainingPixels);
            // The lookup entry packs eight pixels in a row, so the first wanted pixel begins
            // startBit bits into it; tableIndex and bitShift split that into a byte and a bit.
            int startBit = pixelInByte * bitsPerPixel;
            int tableIndex = startBit / 8;
            int bitShift = startBit % 8;
            int position = rowOffset;
            int bitCount = 0;
            // The accumulator holds output bits left-aligned from bit 31 down, and bitCount is how
            // many of them are valid.
            int accumulator = 0;
            if (leadingBits != 0)
            {
                // The mask keeps the top leadingBits of the existing byte. With 3 leading bits,
                // (256 >> 3) - 1 is 0x1F, its complement keeps 0xE0, and those bits are moved to
                // the top of the accumulator.
                accumulator = (byte)(buffer[position] & ~((256 >> leadingBits) - 1)) << 24;
                bitCount = leadingBits;
            }
            while (pixelCount > 0)
            {
                // A whole mask byte indexes the table, and the entry holds the packed output bytes
                // for all eight pixels that byte describes.
                byte[] entry = colorTable[maskData[maskIndex]];
                int accumulatorShift = 24 - bitCount;
                int remainingBits = pixelCount * bitsPerPixel;
                do
                {
                    // Shifting left by bitShift drops bits of the entry that belong to pixels
                    // before the first wanted one; only the first byte of a row has a nonzero
                    // shift.
                    byte bits = (byte)(entry[tableIndex++] << bitShift);
                    accumulator |= bits << accumulatorShift;
                    bitCount += 8 - bitShift;
                    accumulatorShift = 24 - bitCount;
                    remainingBits -= 8 - bitShift;
                    bitShift = 0;
                    // Going negative means the last entry byte reached past the chunk's final
                    // pixel, so bitCount is pulled back to exclude those surplus bits.
                    if (remainingBits < 0)
                    {
                        bitCount += remainingBits;
                    }
                    // Whole bytes are flushed when more than 24 bits are held, because another
                    // byte would no longer fit in the 32-bit accumulator, or when the chunk is
                    // done.
                    if (bitCount > 24 || remainingBits <= 0)
                    {
                        while (bitCount >= 8)
                        {
                            buffer[position++] = (byte)(accumulator >> 24);
                            accumulator <<= 8;
                            bitCount -= 8;
                        }
                        accumulatorShift = 24 - bitCount;
                    }
                }
                while (remainingBits > 0);
                remainingPixels -= pixelCount;
                // Chunks after the first start at a mask-byte boundary, so they read their entry
                // from byte 0 and take up to 8 pixels each.
                tableIndex = 0;
                maskIndex++;
                pixelCount = Math.Min(8, remainingPixels);
            }
            if (bitCount > 0)
            {
                byte lastByte = buffer[position];
                // Merges a trailing partial byte. With bitCount 3, keepMask is 0x1F: the low five
                // bits of the existing byte survive and the top three come from the accumulator.
                int keepMask = (1 << 8 - bitCount) - 1;
                lastByte = (byte)(lastByte & keepMask);
                keepMask = ~keepMask;
                accumulator = (accumulator >> 24 & keepMask);
                lastByte = (byte)(lastByte | accumulator);
                buffer[position] = lastByte;
            }
            rowOffset += lineSize;
            pixelIndex += sourceWidth;
        }
    }
    internal static byte[][] BuildChannelTables(int firstColor, int secondColor, byte alpha, RawDataSettings settings, object options, ColorTransformContext context)
    {
        PixelDataFormat pixelDataFormat = settings.PixelDataFormat;
        byte[] firstEntry = null;
        byte[] secondEntry = null;
        byte[] channels = null;
        // The two RGB colors are laid side by side as a 2x1 image of 24-bit pixels, which is the
        // source the CMYK converter reads below.
        byte[] rgb = new byte[6];
        rgb[0] = (byte)(firstColor >> 16);
        rgb[1] = (byte)(firstColor >> 8);
        rgb[2] = (byte)firstColor;
        rgb[3] = (byte)(secondColor >> 16);
        rgb[4] = (byte)(secondColor >> 8);
        rgb[5] = (byte)secondColor;
        if (pixelDataFormat == PixelDataFormat.Cmyk || pixelDataFormat == PixelDataFormat.Cmyka)
        {
            PixelDataFormat sourceFormat = PixelDataFormat.Rgb24Bpp;
            Rectangle rectangle = new Rectangle(0, 0, 2, 1);
            RgbToCmykConverter2 converter = new RgbToCmykConverter2();
            // Converts that 2x1 image to 8-bit CMYK, giving 8 bytes: four channels for the first
            // color followed by four for the second.
            converter.Initialize(2, 1, 6, null, sourceFormat, rectangle, null, PixelDataFormat.Cmyk, 8, settings.DitheringMethod, null, null, 0, options, context);
            channels = new byte[8];
            converter.Convert(rectangle, rgb, 0, channels, 0);
        }
        else
        {
            channels = rgb;
        }
        // For Cmyka, each entry gains the shared alpha as a fifth byte, matching the five channels
        // RepackCmykPixels writes per pixel.
        if (pixelDataFormat == PixelDataFormat.Cmyka)
        {
            firstEntry = new byte[5];
            firstEntry[0] = channels[0];
            firstEntry[1] = channels[1];
            firstEntry[2] = channels[2];
            firstEntry[3] = channels[3];
            firstEntry[4] = alpha;
            secondEntry = new byte[5];
            secondEntry[0] = channels[4];
            secondEntry[1] = channels[5];
            secondEntry[2] = channels[6];
            secondEntry[3] = channels[7];
            secondEntry[4] = alpha;
        }
        else
        {
            firstEntry = new byte[4];
            firstEntry[0] = channels[0];
            firstEntry[1] = channels[1];
            firstEntry[2] = channels[2];
            firstEntry[3] = channels[3];
            secondEntry = new byte[4];
            secondEntry[0] = channels[4];
            secondEntry[1] = channels[5];
            secondEntry[2] = channels[6];
            secondEntry[3] = channels[7];
        }
        return new byte[][]
        {
        firstEntry,
        secondEntry
        };
    }
    private static byte[][] BuildLookupTable(int[] colors, int bitsPerPixel)
    {
        byte[][] table = new byte[256][];
        // (8 * bpp + 7) / 8 equals bpp, so each entry holds eight packed pixels in bpp bytes; for
        // example, 4 bits per pixel gives 4 bytes.
        int entryLength = (8 * bitsPerPixel + 7) / 8;
        for (int maskValue = 0; maskValue < 256; maskValue++)
        {
            table[maskValue] = new byte[entryLength];
            int bitCount = 0;
            int accumulator = 0;
            int index = 0;
            for (int bit = 0; bit < 8; bit++)
            {
                // Bit 0 of the mask byte becomes the first, highest-order pixel of the entry. For
                // 1 bit per pixel with colors {0,1}, mask value 5 packs to 0xA0.
                int colorIndex = (maskValue & bitMasks[bit]) >> bit;
                int color = colors[colorIndex];
                // Each color is left-aligned into the free space below the bits already placed;
                // complete top bytes are then flushed into the entry.
                int shift = 32 - bitsPerPixel - bitCount;
                accumulator |= color << shift;
                bitCount += bitsPerPixel;
                while (bitCount >= 8)
                {
                    table[maskValue][index] = (byte)(accumulator >> 24);
                    index++;
                    bitCount -= 8;
                    accumulator <<= 8;
                }
            }
            if (bitCount > 0)
            {
                table[maskValue][index] = (byte)(accumulator >> 24);
            }
        }
        return table;
    }
    private static int[] ConvertColorPair(int firstColor, int secondColor, IColorPalette palette, byte alpha, RawDataSettings settings, object options, ColorTransformContext context)
    {
        int targetBitsPerPixel = settings.PixelDataFormat.BitsPerPixel;
        // Only formats up to 32 bits per pixel can be packed into the int values this method
        // returns.
        if (targetBitsPerPixel > 32)
        {
            throw new NotSupportedException("Source image can't contain background colors.");
        }
        byte[] source = new byte[8];
        source[0] = (byte)(firstColor >> 16);
        source[1] = (byte)(firstColor >> 8);
        source[2] = (byte)firstColor;
        source[3] = alpha;
        source[4] = (byte)(secondColor >> 16);
        source[5] = (byte)(secondColor >> 8);
        source[6] = (byte)secondColor;
        source[7] = alpha;
        Rectangle rectangle = new Rectangle(0, 0, 1, 1);
        // Each color is converted as a one-pixel 32-bit RGB-plus-alpha image into the target
        // format, with the settings' palette, dithering and color converters applied.
        PixelConverter2 converter = PixelConverterRegistry.CreateConverter(1, 1, 4, null, PixelDataFormat.Rgb32Bpp, rectangle, palette, settings.PixelDataFormat, 4, settings.DitheringMethod, settings.IndexedColorConverter, settings.CustomColorConverter, settings.FallbackIndex, options, context);
        int bytesPerColor = (targetBitsPerPixel + 7) / 8;
        byte[] converted = new byte[bytesPerColor * 2];
        // Each conversion must produce exactly one pixel's worth of bytes; any other count is
        // reported as a bad background value.
        if (converter.Convert(rectangle, source, 0, converted, 0) != bytesPerColor)
        {
            throw new ArgumentException("Bad background values in picture.");
        }
        if (converter.Convert(rectangle, source, 4, converted, bytesPerColor) != bytesPerColor)
        {
            throw new ArgumentException("Bad background values in picture.");
        }
        int[] colors = new int[2];
        // Bytes are read big-endian, then shifted right to drop the padding below a sub-byte
        // pixel. With 4 bits per pixel, a converted byte of 0xF0 yields 0x0F; at 1 bit the shift
        // is 7, and at 24 bits it is 0.
        int paddingBits = 8 - targetBitsPerPixel % 8;
        if (paddingBits == 8)
        {
            paddingBits = 0;
        }
        for (int i = 0; i < 2; i++)
        {
            int value = 0;
            for (int j = 0; j < bytesPerColor; j++)
            {
                value <<= 8;
                value |= converted[i * bytesPerColor + j];
            }
            colors[i] = value >> paddingBits;
        }
        return colors;
    }
    /// <summary>
    /// Writes channelsCount bytes per pixel from the entry chosen by each mask bit, reading the
    /// mask from its first byte with the least significant bit first and continuing the bit
    /// sequence across row ends.
    /// </summary>
    private void RepackCmykPixels(Rectangle destination, byte[] buffer, Rectangle bufferBounds)
    {
        Rectangle area = Rectangle.Intersect(destination, bufferBounds);
        byte[] mask = maskData;
        int channelsCount = rawDataSettings.PixelDataFormat.ChannelsCount;
        int maskIndex = 0;
        int bitIndex = 0;
        int position = 0;
        // padding is the gap between the written bytes and the next row; for width 3, 5 channels
        // and a LineSize of 16, it is 1 byte.
        int padding = rawDataSettings.LineSize - area.Width * channelsCount;
        for (int i = 0; i < area.Height; i++)
        {
            for (int j = 0; j < area.Width; j++)
            {
                // After eight bits have been consumed, reading moves on to the next mask byte.
                if (bitIndex == 8)
                {
                    maskIndex++;
                    bitIndex = 0;
                }
                byte bit = (byte)(mask[maskIndex] >> bitIndex & 1);
                byte[] entry = colorTable[bit];
                for (int k = 0; k < channelsCount; k++)
                {
                    buffer[position++] = entry[k];
                }
                bitIndex++;
            }
            position += padding;
        }
    }
}

/// <summary>
/// Accepts all three notifications and ignores them; Create returns a new instance on each call.
/// </summary>
internal sealed class NullObserver : IErrorSink
{
    public NullObserver()
    {
    }
    public static IErrorSink Create()
    {
        return new NullObserver();
    }
    public void OnStarted(CodecException2 error)
    {
    }
    public void OnFinished(CodecException2 error)
    {
    }
    public void OnUpdated(CodecException2 error)
    {
    }
}
