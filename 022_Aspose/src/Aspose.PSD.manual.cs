/*
 * Several independent internal helpers live side by side here: a keyed worker pool, a difference
 * blend, a layer resource loader, a float-to-gray converter, a labelled jump node, a boxed value
 * holder, a TIFF strip reader, a three-property binding set and a two-pass image resampler. The
 * worker pool hands out per-key FIFO queues and uses a set of active keys so that a key being
 * processed marks its queue as not ready. The resampler pads the source rows by mirroring, scales
 * horizontally and then vertically with normalized filter weights, and finally crops the padding
 * back out before packing ARGB integers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

internal sealed partial class WorkerPool : IOffsetReader {
    /// <summary>
    /// Sequence stamp for the next attached item; it is read and advanced only under the queues
    /// lock, so stamps start at 0 and follow attach order.
    /// </summary>
    private long nextSequence;
    /// <summary>
    /// Volatile because worker threads poll it without a lock after each loop iteration; only Stop
    /// sets it.
    /// </summary>
    private volatile bool stopRequested;
    /// <summary>
    /// The three delegate caches are static, so every pool shares them, and they are created lazily
    /// on first use.
    /// </summary>
    private static Builder<long, IVisitable> offsetSelector;
    private static Builder<int, KeyValuePair<int, Queue<IVisitable>>> queueCountSelector;
    private static Selector<Queue<IVisitable>, KeyValuePair<int, Queue<IVisitable>>> queueSelector;

    /// <summary>
    /// Passing 0 makes the other constructor start one thread per processor.
    /// </summary>
    public WorkerPool() : this(0) {
    }

    private readonly List<Thread> threads = new List<Thread>();
    /// <summary>
    /// One FIFO queue per item key; Attach creates a queue the first time it sees a key.
    /// </summary>
    private readonly Dictionary<int, Queue<IVisitable>> queues = new Dictionary<int, Queue<IVisitable>>();
    /// <summary>
    /// Keys whose item is currently being processed; IsReady treats a queue whose key is here as
    /// not ready, and a worker removes the key once its item is done.
    /// </summary>
    private readonly WorkerPool.KeySet<int> activeKeys = new WorkerPool.KeySet<int>();
    /// <summary>
    /// Manual-reset event, initially unsignalled, set on every attach, after every finished item
    /// and on Stop.
    /// </summary>
    private readonly ManualResetEvent workAvailable = new ManualResetEvent(false);

    public WorkerPool(int threadCount) {
        // A positive threadCount is used as given, otherwise the processor count; on an 8-core
        // machine WorkerPool(0) starts 8 threads. Each thread starts at once and runs RunWorker
        // until it sees the stop flag.
        for (int count = threadCount > 0 ? threadCount : Environment.ProcessorCount, i = 0; i < count; i++) {
            Thread thread = new Thread(new ThreadStart(RunWorker));
            threads.Add(thread);
            thread.Start();
        }
    }

    /// <summary>
    /// Sums GetOffset of every item still waiting in any queue; items already taken by a worker are
    /// not counted. Locks are taken in the same order as WaitUntilIdle (queues, then activeKeys).
    /// </summary>
    public long GetOffset() {
        lock (queues) {
            lock (activeKeys) {
                long total = 0L;
                foreach (KeyValuePair<int, Queue<IVisitable>> entry in queues) {
                    if (offsetSelector == null) {
                        offsetSelector = new Builder<long, IVisitable>(GetItemOffset);
                    }

                    total += SequenceHelper.SumLong(entry.Value, offsetSelector);
                }

                return total;
            }
        }
    }

    /// <summary>
    /// Stamping and enqueuing happen under one lock, so within a key's queue the stamps are
    /// strictly increasing from head to tail.
    /// </summary>
    public void Attach(IVisitable item) {
        lock (queues) {
            Queue<IVisitable> queue = null;
            if (!queues.TryGetValue(item.GetKey(), out queue)) {
                queue = new Queue<IVisitable>();
                queues.Add(item.GetKey(), queue);
            }

            item.SetValue(nextSequence);
            nextSequence++;
            queue.Enqueue(item);
            workAvailable.Set();
        }
    }

    /// <summary>
    /// Polls instead of waiting on the event; Thread.Sleep(0) gives up the rest of the time slice
    /// between checks. It returns as soon as one check sees no queued items and no active keys.
    /// </summary>
    public void WaitUntilIdle() {
        bool busy;

        do {
            lock (queues) {
                lock (activeKeys) {
                    if (queueCountSelector == null) {
                        queueCountSelector = new Builder<int, KeyValuePair<int, Queue<IVisitable>>>(GetQueueCount);
                    }

                    int pending = SequenceHelper.SumInt(queues, queueCountSelector);
                    // Both counts are needed: a dequeued item has left its queue but its key stays
                    // in activeKeys until the worker finishes it, so checking queues alone would
                    // report idle too early.
                    busy = pending > 0 || activeKeys.Count > 0;
                }
            }

            Thread.Sleep(0);
        }
        while (busy);
    }

    /// <summary>
    /// After each item the worker removes that item's key under the activeKeys lock and signals, so
    /// the key's next item becomes eligible. The stop flag is checked only after an iteration, and
    /// any exception ends the thread without rethrowing.
    /// </summary>
    private void RunWorker() {
        try {
            while (true) {
                IVisitable item = DequeueNext();
                if (item != null) {
                    item.GetKey();
                    lock (activeKeys) {
                        activeKeys.Remove(item.GetKey());
                        workAvailable.Set();
                    }
                }

                if (stopRequested) {
                    break;
                }
            }
        } catch (Exception) {
        }
    }

    public void Stop() {
        // Stop only requests shutdown; it does not join the threads, and each worker exits after
        // its current iteration.
        stopRequested = true;
        workAvailable.Set();
    }

    private static long GetItemOffset(IVisitable item) {
        return item.GetOffset();
    }

    private static int GetQueueCount(KeyValuePair<int, Queue<IVisitable>> entry) {
        return entry.Value.Count;
    }

    /// <summary>
    /// A queue is ready only when its key is not being processed and it still holds at least one
    /// item.
    /// </summary>
    private bool IsReady(KeyValuePair<int, Queue<IVisitable>> entry) {
        return !activeKeys.Contains(entry.Key) && entry.Value.Count != 0;
    }

    private static Queue<IVisitable> SelectQueue(KeyValuePair<int, Queue<IVisitable>> entry) {
        return entry.Value;
    }

    /// <summary>
    /// Set built on a dictionary whose values are always null; adding an existing key overwrites
    /// it, so duplicates leave Count unchanged.
    /// </summary>
    internal sealed class KeySet<T> : ICollection<T>, IEnumerable<T>, IEnumerable {
        private readonly Dictionary<T, object> items;
        public KeySet() {
            items = new Dictionary<T, object>();
        }

        /// <summary>
        /// A null source yields an empty set instead of throwing.
        /// </summary>
        public KeySet(IEnumerable<T> source) : this() {
            if (source == null) {
                return;
            }

            foreach (T item in source) {
                Add(item);
            }
        }

        public int Count {
            get {
                return items.Count;
            }
        }

        public bool IsReadOnly {
            get {
                return false;
            }
        }

        public void Add(T item) {
            if (item == null) {
                throw new ArgumentNullException(StringTable.DecodeString(2109730263));
            }

            items[item] = null;
        }

        public void Clear() {
            items.Clear();
        }

        public bool Contains(T item) {
            return items.ContainsKey(item);
        }

        public bool Remove(T item) {
            return items.Remove(item);
        }

        public void CopyTo(T[] array, int arrayIndex) {
            if (array == null) {
                throw new ArgumentNullException(StringTable.DecodeString(2109730242));
            }

            // Example: array length 5, arrayIndex 3 and Count 3 leaves room for 2, so it throws.
            if (arrayIndex < 0 || arrayIndex > array.Length || array.Length - arrayIndex < Count) {
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109730249));
            }

            items.Keys.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator() {
            return items.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public List<T> ToList() {
            return new List<T>(this);
        }

        /// <summary>
        /// Always returns a new empty set, whatever this set contains.
        /// </summary>
        public KeySet<T> CreateEmpty() {
            return new KeySet<T>();
        }
    }
}

/// <summary>
/// Difference blend: each channel becomes the absolute difference of source and backdrop, then the
/// base class mixes it using the alpha values.
/// </summary>
internal sealed class DifferenceBlend : BlendModeBase {
    public DifferenceBlend() : base(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Difference) {
    }

    public override byte BlendChannel(byte source, byte backdrop, byte alpha, byte sourceAlpha, byte backdropAlpha) {
        // The subtraction is done in int, so no wrap occurs; source 50 and backdrop 200 give 150,
        // always within 0..255.
        byte difference = (byte)Math.Abs(source - backdrop);
        return MixChannel(source, difference, sourceAlpha, backdropAlpha, alpha);
    }
}

internal sealed class CgEdResourceLoader : Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader {
    public CgEdResourceLoader() {
    }

    /// <summary>
    /// Reads 8 bytes from the current position; a short read returns false, otherwise both
    /// big-endian 32-bit values must equal the fixed constants.
    /// </summary>
    public bool CanLoad(Aspose.PSD.StreamContainer stream, int resourceSize) {
        bool canLoad = false;
        byte[] header = new byte[8];
        if (stream.Read(header) == 8) {
            int signature = BigEndianConverter.ReadInt32(header, 0);
            int key = BigEndianConverter.ReadInt32(header, 4);
            canLoad = signature == 943868237 && 1130841444 == key;
        }

        return canLoad;
    }

    /// <summary>
    /// Offsets here are absolute from the stream start: a length at 8, a version at 12 that must be
    /// 16, then descriptor structures after that.
    /// </summary>
    public Aspose.PSD.FileFormats.Psd.Layers.LayerResource Load(Aspose.PSD.StreamContainer stream, int resourceSize) {
        stream.Seek(8L, Aspose.PSD.SeekOrigin.Begin);
        byte[] buffer = PsdStringIO.ReadBytes(stream, 4L);
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.CgEdResource resource;
        int dataLength = BigEndianConverter.ReadInt32(buffer, 0);
        long dataStart = stream.Position;
        // Rejects a negative length or one longer than the bytes left, before any buffer is
        // allocated for it.
        if (dataLength < 0 || dataLength > stream.Length - dataStart) {
            throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException("The CgEd resource data length is out of range.");
        }

        byte[] data = PsdStringIO.ReadBytes(stream, (long)dataLength);
        // Seeks back because reading the data block moved past the version field; the data block
        // itself starts at offset 12.
        stream.Seek(12L, Aspose.PSD.SeekOrigin.Begin);
        buffer = PsdStringIO.ReadBytes(stream, 4L);
        int version = BigEndianConverter.ReadInt32(buffer, 0);
        if (version != 16) {
            throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(StringTable.DecodeString(2109658072));
        }

        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[] structures;
        string className;
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID classId;
        structures = Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructuresRegistry.ReadStructures(stream, out className, out classId);
        resource = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.CgEdResource();
        foreach (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure structure in structures) {
            resource.AddStructure(structure);
        }

        // Leaves the stream at the end of the declared data block regardless of how much
        // ReadStructures consumed; for a length of 100 that is offset 112.
        stream.Seek(dataStart + data.Length, Aspose.PSD.SeekOrigin.Begin);
        return resource;
    }
}

internal sealed class AlphaUnpremultiplier : PixelConverterBase {
    public AlphaUnpremultiplier() {
    }

    /// <summary>
    /// Reads one 32-bit float per pixel and writes four bytes per pixel: three equal gray bytes
    /// then an alpha byte; source rows advance by the inherited rowStride.
    /// </summary>
    protected override void ConvertRow(byte[] source, int sourceOffset, int channelCount, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        for (int row = 0; row < height; row++) {
            int sourceRow = sourceOffset + rowStride * row;
            int target = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++) {
                int position = column * 4 + sourceRow;
                float sample = BitConverter.ToSingle(source, position);
                double value = sample / 255d;
                // Alpha is the scaled sample capped at 1. Example: sample 127.5 gives value 0.5
                // and alpha 0.5, so the else branch yields (0.5 - 0.5) / 0.5 = 0, gray 0 and an
                // alpha byte of 127.
                double alpha = Math.Min(1d, value);
                if (Math.Abs(alpha - 1d) < 0.001) {
                    value = 0d;
                } else {
                    value = (value - alpha) / (1d - alpha);
                }

                // Results are clamped to 0..255 before the byte cast, so negative or oversized
                // samples cannot wrap.
                byte gray = (byte)Math.Max(0d, Math.Min(255d, 255d * value));
                destination[target++] = gray;
                destination[target++] = gray;
                destination[target++] = gray;
                destination[target++] = (byte)Math.Max(0d, Math.Min(255d, 255d * alpha));
            }
        }
    }
}

internal abstract class DictionaryBackedNode : JumpAction {
    protected PointLabelWriter context;

    /// <summary>
    /// Derived nodes take their settings from a non-generic dictionary here.
    /// </summary>
    internal abstract void ApplyOptions(IDictionary options);

    protected DictionaryBackedNode() {
    }

    /// <summary>
    /// Writes nothing when no context is set; otherwise it writes a fixed text and then the
    /// context's label.
    /// </summary>
    public override void Execute(PdfWriter writer) {
        if (context != null) {
            writer.WriteText(StringTable.DecodeString(2109726230));
            context.WriteLabel(writer);
        }
    }
}

internal sealed class ObjectValueHolder : ValueNode2 {
    /// <summary>
    /// Holds only null or a boxed value type; the constructor and WriteObject enforce this with
    /// ArgumentException.
    /// </summary>
    private object storedValue;
    public ObjectValueHolder(object value) : base(25) {
        if (value != null && !(value is ValueType)) {
            throw new ArgumentException();
        }

        storedValue = value;
    }

    public object ReadObject() {
        return storedValue;
    }

    public void WriteObject(object value) {
        if (value != null && !(value is ValueType)) {
            throw new ArgumentException();
        }

        storedValue = value;
    }

    public override object GetValue() {
        return ReadObject();
    }

    public override void ApplyValue(object value) {
        WriteObject(value);
    }

    /// <summary>
    /// Rejects generic types with one of two specific names in one specific namespace; every other
    /// type counts as copyable.
    /// </summary>
    private static bool IsCopyableType(Type type) {
        if (type.IsGenericType && type.Namespace == StringTable.DecodeString(2109497903)) {
            string name = type.Name;
            if (name == StringTable.DecodeString(2109497944) || name == StringTable.DecodeString(2109497925)) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Always copies the other node's tag first, then takes its value according to its kind.
    /// </summary>
    public override ValueNode2 ApplyNode(ValueNode2 node) {
        SetTag(node.GetTag());

        int kind = node.GetKind();
        // Kind 7 is read as a ValueNode's stored value; any other kind that is not 25 goes through
        // GetValue, and WriteObject still throws if that yields a reference type.
        if (kind == 7) {
            WriteObject(((ValueNode)node).StoredValue());
        } else if (kind == 25) {
            object source = ((ObjectValueHolder)node).ReadObject();
            object target = ReadObject();
            if (target != null && source != null) {
                Type type = target.GetType();
                // When both boxes hold the same non-primitive, non-enum copyable struct, every
                // instance field is copied into the existing box. That box object is kept, so any
                // holder sharing it sees the new field values.
                if (!type.IsPrimitive && !type.IsEnum && type == source.GetType() && IsCopyableType(type)) {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                        field.SetValue(target, field.GetValue(source));
                    }

                    return this;
                }
            }

            // Otherwise the other holder's stored object simply replaces this one's, including
            // null.
            WriteObject(source);
        } else {
            WriteObject(node.GetValue());
        }

        return this;
    }

    /// <summary>
    /// The copy receives the same boxed object reference, so a later field-by-field ApplyNode on
    /// either holder changes what both return.
    /// </summary>
    public override ValueNode2 Duplicate() {
        ObjectValueHolder copy = new ObjectValueHolder(storedValue);
        copy.SetTag(GetTag());
        return copy;
    }
}

internal sealed partial class TiffStripReader2 : TiffRawDataLoaderBase, IRegionDataProvider {
    private readonly TiffTileLoader2 tileLoader;
    /// <summary>
    /// True only for YCbCr data whose compression is neither Jpeg nor Ojpeg; subsamplingFilter is
    /// created only in that case and stays null otherwise.
    /// </summary>
    private readonly bool needsSubsamplingExpansion;
    private readonly IByteFilter subsamplingFilter;
    private readonly int samplesPerPixel;
    public TiffStripReader2(TiffTileLoader2 tileLoader, Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamReader reader, Aspose.PSD.RawDataSettings settings, Aspose.PSD.IPartialRawDataLoader loader) : base(reader, settings, loader, tileLoader) {
        this.tileLoader = tileLoader;
        samplesPerPixel = GetTiffData().SamplesPerPixel;
        needsSubsamplingExpansion = GetTiffData().Photometric == Aspose.PSD.FileFormats.Tiff.Enums.TiffPhotometrics.Ycbcr && (this.tileLoader.GetCompression() != Aspose.PSD.FileFormats.Tiff.Enums.TiffCompressions.Jpeg && !(this.tileLoader.GetCompression() == Aspose.PSD.FileFormats.Tiff.Enums.TiffCompressions.Ojpeg));
        if (needsSubsamplingExpansion) {
            subsamplingFilter = YCbCrSubsampledImage.CreateEncoder(this.tileLoader.GetTiffOptions(), this.tileLoader.GetTileWidth(), this.tileLoader.GetTileHeight(), Options);
        }
    }

    public override void SetRegion(Aspose.PSD.Rectangle area) {
        // The walker uses the target settings when they are set, otherwise the source settings,
        // and calls back into this object as its region data provider for each strip it covers.
        TileRegionWalker walker = new TileRegionWalker(tileLoader.GetTileLayout(), tileLoader.GetTileWidth(), tileLoader.GetTileHeight(), PartialLoader, TargetSettings != null ? TargetSettings : SourceSettings, LoadOptions);
        walker.Walk(area, this);
    }

    public byte[] GetRegionBytes(int index, int left, int top, Aspose.PSD.Rectangle area) {
        // Planar configuration picks the reader: contiguous strips go through ReadContiguousStrip,
        // anything else through ReadPlanarStrip, and both results pass through ConvertRawData.
        byte[] raw = GetTiffData().PlanarConfiguration == Aspose.PSD.FileFormats.Tiff.Enums.TiffPlanarConfigs.Contiguous ? ReadContiguousStrip(index, left, top, area) : ReadPlanarStrip(index, left, top, area);
        return ConvertRawData(raw, area);
    }

    protected override byte[] ReadRawTile(Aspose.PSD.Rectangle area) {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Reads the whole strip given by the index's offset and byte count, expands YCbCr subsampling
    /// when needed, feeds area.Width * area.Height pixels to a pixel loader and then combines the
    /// data for the area.
    /// </summary>
    private byte[] ReadContiguousStrip(int index, int left, int top, Aspose.PSD.Rectangle area) {
        long byteCount = tileLoader.GetByteCounts()[index];
        long offset = tileLoader.GetOffsets()[index];
        byte[] raw = new byte[byteCount];
        StreamReader.ReadBytes(raw, 0, offset, byteCount);
        IList<byte> data = needsSubsamplingExpansion ? subsamplingFilter.Filter(raw) : raw;
        int pixelCount = area.Width * area.Height;
        int position = 0;
        IStateMachine2 pixelLoader = tileLoader.CreatePixelLoader(TargetSettings, GetTiffData(), area);
        pixelLoader.ApplyBuffer(data, data.Count, pixelCount, ref position);
        return TileDataCombiner.Combine(data, area, SourceSettings, tileLoader);
    }
}

/// <summary>
/// Registers three bindings, each with a getter, a setter, the property type and two name strings;
/// the capacity binding's first name is empty.
/// </summary>
internal sealed class PropertyBindingSet3 : SettingsBase {
    private string text;
    private SettingsRecord model;
    private int? capacity;

    public PropertyBindingSet3() {
        Bindings.Add(new BindingDescriptor(new Provider<object>(GetTextValue), new Action<object>(SetTextValue), typeof(string), new string[] { StringTable.DecodeString(2109505418), StringTable.DecodeString(2109500516) }));
        Bindings.Add(new BindingDescriptor(new Provider<object>(GetModelValue), new Action<object>(SetModelValue), typeof(SettingsRecord), new string[] { StringTable.DecodeString(2109654903), StringTable.DecodeString(2109652018) }));
        Bindings.Add(new BindingDescriptor(new Provider<object>(GetCapacityValue), new Action<object>(SetCapacityValue), typeof(int?), new string[] { string.Empty, StringTable.DecodeString(2109652026) }));
    }

    public string Text {
        get {
            return text;
        }
        set {
            text = value;
        }
    }

    public SettingsRecord Model {
        get {
            return model;
        }
        set {
            model = value;
        }
    }

    public int? Capacity {
        get {
            return capacity;
        }
        set {
            capacity = value;
        }
    }

    private object GetTextValue() {
        return Text;
    }

    /// <summary>
    /// The setters cast directly: null passes through, while a value of another type throws
    /// InvalidCastException.
    /// </summary>
    private void SetTextValue(object value) {
        Text = (string)value;
    }

    private object GetModelValue() {
        return Model;
    }

    private void SetModelValue(object value) {
        Model = (SettingsRecord)value;
    }

    private object GetCapacityValue() {
        return Capacity;
    }

    private void SetCapacityValue(object value) {
        Capacity = (int?)value;
    }
}

/// <summary>
/// Resamples packed ARGB pixels in two separable passes, first across width and then across the
/// mirrored, padded height.
/// </summary>
internal sealed class ImageResampler : IIndexMapper {
    /// <summary>
    /// Per-channel buffers indexed [x, y]: padded source, horizontal result and vertical result;
    /// MapIndices reallocates all of them on every call.
    /// </summary>
    private byte[][,] paddedChannels;
    private byte[][,] horizontalPass;
    private byte[][,] verticalPass;
    private IScalable filter;
    public ImageResampler(IScalable filter) {
        this.filter = filter;
        if (this.filter == null) {
            throw new ArgumentNullException(StringTable.DecodeString(2109632140));
        }

        verticalPass = new byte[4][,];
    }

    /// <summary>
    /// Example: scaling a 10x10 image to 20x20 gives paddedHeight 20 and scaledHeight 40; the 5
    /// padding rows at each end become 10 after scaling, and CropRows removes exactly those 20
    /// rows.
    /// </summary>
    public int[] MapIndices(int[] pixels, int sourceWidth, int targetWidth, int targetHeight) {
        SourceBitmap source = new SourceBitmap(pixels, sourceWidth);
        horizontalPass = new byte[source.GetChannelCount()][,];
        verticalPass = new byte[source.GetChannelCount()][,];
        int padding = 5;
        int paddedHeight = source.GetHeight() + 2 * padding;
        double scaleX = (double)targetWidth / source.GetWidth();
        double scaleY = (double)targetHeight / source.GetHeight();
        int scaledHeight = (int)Math.Ceiling(scaleY * paddedHeight);
        paddedChannels = new byte[4][,];
        paddedChannels[0] = PadRows(source.GetAlpha(), padding);
        paddedChannels[1] = PadRows(source.GetRed(), padding);
        paddedChannels[2] = PadRows(source.GetGreen(), padding);
        paddedChannels[3] = PadRows(source.GetBlue(), padding);
        for (int channel = 0; channel < source.GetChannelCount(); channel++) {
            horizontalPass[channel] = new byte[targetWidth, paddedHeight];
            verticalPass[channel] = new byte[targetWidth, scaledHeight];
        }

        // The horizontal pass must run first because the vertical pass reads from horizontalPass.
        PixelWeights[] weights = ComputeWeights(source.GetWidth(), targetWidth, scaleX);
        ApplyWeights(targetWidth, paddedHeight, source.GetChannelCount(), weights, true);
        weights = ComputeWeights(paddedHeight, scaledHeight, scaleY);
        ApplyWeights(targetWidth, scaledHeight, source.GetChannelCount(), weights, false);
        return PackPixels(targetWidth, targetHeight);
    }

    private PixelWeights[] ComputeWeights(int sourceSize, int targetSize, double scale) {
        PixelWeights[] weights = new PixelWeights[targetSize];
        // When downscaling, the filter radius is widened by 1/scale so every source pixel
        // contributes; for scale 0.5 and radius 1 the support becomes 2.
        double support = scale < 1d ? filter.Scale() / scale : filter.Scale();
        for (int i = 0; i < targetSize; i++) {
            int count = 0;
            weights[i].Weights = new WeightEntry[(int)Math.Floor(2d * support + 1d)];
            weights[i].WeightSum = 0d;
            // Output pixel centers map back into source coordinates; with scale 0.5, output pixel
            // 0 is centered at source position 1.0.
            double center = (i + 0.5) / scale;
            int first = (int)Math.Floor(center - support);
            int last = (int)Math.Ceiling(center + support);
            for (int j = first; j <= last; j++) {
                // The filter is evaluated at the distance to each tap's center, shrunk by the
                // scale when downscaling to match the widened support.
                double weight = filter.Scale(scale < 1d ? (center - j - 0.5) * scale : center - j - 0.5);
                if (weight != 0d && j >= 0 && j < sourceSize) {
                    weights[i].Weights[count].Index = j;
                    weights[i].Weights[count].Weight = weight;
                    weights[i].WeightSum += weight;
                    count++;
                }
            }

            // Taps with zero weight or outside 0..sourceSize-1 are skipped, so the array is
            // trimmed to the number actually kept.
            Array.Resize(ref weights[i].Weights, count);
        }

        return weights;
    }

    /// <summary>
    /// Each output sample is the weighted sum divided by that pixel's WeightSum, so weights need
    /// not add up to 1; the result is clamped to 0..255.
    /// </summary>
    private void ApplyWeights(int width, int height, int channelCount, PixelWeights[] weights, bool horizontal) {
        int targetCount = horizontal ? width : height;
        int lineCount = horizontal ? height : width;
        for (int channel = 0; channel < channelCount; channel++) {
            for (int line = 0; line < lineCount; line++) {
                for (int target = 0; target < targetCount; target++) {
                    double sum = 0d;
                    double weight = 0d;
                    for (int entry = 0; entry < weights[target].Weights.Length; entry++) {
                        weight = weights[target].Weights[entry].Weight;
                        if (weight != 0d) {
                            if (horizontal) {
                                sum += paddedChannels[channel][weights[target].Weights[entry].Index, line] * weight;
                            } else {
                                sum += horizontalPass[channel][line, weights[target].Weights[entry].Index] * weight;
                            }
                        }
                    }

                    if (horizontal) {
                        horizontalPass[channel][target, line] = (byte)Math.Min(Math.Max(sum / weights[target].WeightSum, 0d), 255d);
                    } else {
                        verticalPass[channel][line, target] = (byte)Math.Min(Math.Max(sum / weights[target].WeightSum, 0d), 255d);
                    }
                }
            }
        }
    }

    private int[] PackPixels(int width, int height) {
        int index = 0;
        int[] result = new int[width * height];
        byte[][,] channels = new byte[4][,];
        channels[0] = CropRows(verticalPass[0], height);
        channels[1] = CropRows(verticalPass[1], height);
        channels[2] = CropRows(verticalPass[2], height);
        channels[3] = CropRows(verticalPass[3], height);
        for (int y = 0; y < height; y++) {
            for (int x = 0; x < width; x++) {
                // Packs channel 0 as alpha in the top byte, then red, green and blue in the lower
                // bytes.
                result[index] = channels[1][x, y] << 16 | channels[2][x, y] << 8 | channels[3][x, y] | channels[0][x, y] << 24;
                index++;
            }
        }

        return result;
    }

    /// <summary>
    /// Copies the channel into the middle of a taller array, then fills the padding by reflection
    /// without repeating the edge; with padding 5, padded top rows 4, 3, 2, 1, 0 receive source
    /// rows 0 through 4.
    /// </summary>
    private byte[,] PadRows(byte[,] channel, int padding) {
        int width = channel.GetLength(0);
        int height = channel.GetLength(1);
        byte[,] padded = new byte[width, height + 2 * padding];
        for (int y = 0; y < height; y++) {
            for (int x = 0; x < width; x++) {
                padded[x, y + padding] = channel[x, y];
            }
        }

        int row = 0;
        int mirrorDistance = 1;
        while (row < padding) {
            for (int x = 0; x < width; x++) {
                // mirrorDistance grows by 2 each pass, so top row padding-1-r takes source row r
                // and bottom row height+padding+r takes source row height-1-r.
                padded[x, row + padding - mirrorDistance] = padded[x, row + padding];
                padded[x, row + height + padding] = padded[x, row + height + padding - mirrorDistance];
            }

            row++;
            mirrorDistance += 2;
        }

        return padded;
    }

    private byte[,] CropRows(byte[,] channel, int height) {
        int width = channel.GetLength(0);
        int sourceHeight = channel.GetLength(1);
        if (sourceHeight < height) {
            throw new Aspose.PSD.CoreExceptions.ImageException(string.Format(StringTable.DecodeString(2109632187)));
        }

        int excess = sourceHeight - height;
        // Removes the excess evenly, taking the extra row from the top; an excess of 5 starts at
        // row 3, cutting 3 rows from the top and 2 from the bottom.
        int start = excess % 2 == 0 ? excess / 2 : (excess / 2) + 1;
        byte[,] cropped = new byte[width, height];
        for (int y = 0; y < height; y++) {
            for (int x = 0; x < width; x++) {
                cropped[x, y] = channel[x, y + start];
            }
        }

        return cropped;
    }

    /// <summary>
    /// One filter tap: the source index along the pass direction and its weight.
    /// </summary>
    private struct WeightEntry {
        public int Index;
        public double Weight;
    }

    /// <summary>
    /// All taps for one output pixel, plus their weight sum used for normalization.
    /// </summary>
    private struct PixelWeights {
        public WeightEntry[] Weights;
        public double WeightSum;
    }
}
