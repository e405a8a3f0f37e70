/*
 * Holds several separate internal helpers: a client that builds request strings for a remote item
 * service, parsers for style values, pixel and palette brightness adjusters, part of a lossless
 * JPEG decoder, and a PostScript interpreter context. The JPEG part is driven by ReadMarkers,
 * which reads markers in a loop and keeps per-frame state on CurrentFrame. An SOF3 frame header
 * allocates one sample buffer per component. Each SOS scan then lays out MCUs, entropy-decodes,
 * undoes prediction in place and upsamples, in that order. EOI writes the output and only then
 * frees the component buffers.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Reads the user id from the auth token once, in the constructor, so every request formatted later
/// carries that same id even if the token changes afterwards.
/// </summary>
internal sealed class ItemClient {
    private readonly ApiClient apiClient;
    private readonly string userId;
    public ItemClient(ApiClient client) {
        apiClient = client;
        userId = client.GetAuthToken().GetUserId();
    }
    /// <summary>
    /// Fills the decoded path template with the cached user id and the record id, and hands the
    /// text to FetchTree.
    /// </summary>
    public ItemDescriptor2 RequestRecord(long id) {
        return apiClient.FetchTree(string.Format(StringDecoder.DecodeString(312650455), (object)userId, (object)id));
    }
    /// <summary>
    /// The query must not be null, because it is lowered before any check. Offset and limit are
    /// passed as nullable values, and string.Format writes a null argument as empty text.
    /// </summary>
    public BundleList Search(string category, System.Collections.Generic.List<string> tags, System.Nullable<int> offset, System.Nullable<int> limit, string query, string sort) {
        string tagText = JoinTags(tags);
        string lowerQuery = query.ToLower();
        // The prefixes are tested in this order and the first match wins. A matching query
        // overrides whatever category the caller passed, and the category becomes that prefix
        // text.
        if (lowerQuery.StartsWith(StringDecoder.DecodeString(312650494))) {
            category = StringDecoder.DecodeString(312650494);
        } else if (lowerQuery.StartsWith(StringDecoder.DecodeString(312650379))) {
            category = StringDecoder.DecodeString(312650379);
        } else if (lowerQuery.StartsWith(StringDecoder.DecodeString(312650384))) {
            category = StringDecoder.DecodeString(312650384);
        } else if (lowerQuery.StartsWith(StringDecoder.DecodeString(312650425))) {
            category = StringDecoder.DecodeString(312650425);
        }
        return apiClient.FetchList(string.Format(StringDecoder.DecodeString(312650310), new object[]{userId, category, tagText, offset, limit, query, sort}));
    }
    /// <summary>
    /// A null or empty list gives an empty string. Otherwise the items are joined in list order
    /// with the decoded separator.
    /// </summary>
    private string JoinTags(System.Collections.Generic.List<string> tags) {
        ItemClient.StringJoiner joiner = new ItemClient.StringJoiner();
        joiner.text = string.Empty;
        if (tags != null) {
            // Append adds the separator only once text is non-empty, so a leading empty tag gets
            // no separator after it: ["", "b"] yields just "b".
            tags.ForEach(new System.Action<string>(joiner.Append));
        }
        return joiner.text;
    }
    /// <summary>
    /// Uses the same path template as RequestSummary. This method sends the given entries, while
    /// RequestSummary fetches entries from the same path.
    /// </summary>
    public void RequestRecordAsync(long id, EntryCollection3 entries) {
        apiClient.SendPayload(string.Format(StringDecoder.DecodeString(312650301), (object)userId, (object)id), entries);
    }
    public EntryCollection3 RequestSummary(long id) {
        return apiClient.FetchBatch(string.Format(StringDecoder.DecodeString(312650301), (object)userId, (object)id));
    }

    /// <summary>
    /// Acts as the accumulator for JoinTags. Its Append method is the ForEach callback, and text
    /// holds the joined result so far.
    /// </summary>
    private sealed class StringJoiner {
        public string text;

        internal void Append(string item) {
            if (!string.IsNullOrEmpty(text)) {
                text += StringDecoder.DecodeString(312650463);
            }
            text += item;
        }
    }
}

/// <summary>
/// A flag node gives a plain string id. A function value with the matching name gives a gradient
/// filter. Any other value leaves both null, so IsEmpty reports true.
/// </summary>
internal sealed class ItemReference : ValueNodeBase {
    private readonly string id;
    private GradientBase filter;
    private ItemReference(ValueBase value) : base(value) {
        if (IsFlagNode()) {
            id = GetStringValue();
            return;
        }
        if ((object)GetNode() is FunctionValue) {
            FunctionValue function = (object)value as FunctionValue;
            // The name is lowered with the invariant culture before the comparison, so the match
            // ignores case.
            if (function.GetName().ToLowerInvariant() == StringDecoder.DecodeString(312678390)) {
                ValueBase[] arguments = function.GetArguments();
                // The first argument must be a text token naming a LabelAnchor member. Enum.Parse
                // throws ArgumentException for any other text, and at least two arguments must be
                // present for the index below.
                LabelAnchor anchor = (LabelAnchor)System.Enum.Parse(typeof(LabelAnchor), ((TextToken)(object)arguments[0]).GetStringValue());
                SharedResourceWrapper resource = null;
                // A null second argument is allowed and leaves the resource null.
                if (arguments[1] != null) {
                    resource = SharedResourceWrapper.Wrap(arguments[1]);
                }
                System.Collections.Generic.List<ColorBinding> bindings = new System.Collections.Generic.List<ColorBinding>();
                // Color bindings start at the third argument, so a call with exactly two arguments
                // produces an empty bindings list.
                for (int i = 2; i < arguments.Length; i++) {
                    bindings.Add(ColorBinding.Create(arguments[i]));
                }
                filter = new GradientSpec(anchor, resource, bindings);
            }
        }
    }
    internal static ItemReference Create(ValueBase value) {
        return new ItemReference(value);
    }
    public string GetId() {
        return id;
    }
    public GradientBase GetFilter() {
        return filter;
    }
    /// <summary>
    /// Returns true only when the id is null or empty and no filter was built.
    /// </summary>
    public bool IsEmpty() {
        if (!string.IsNullOrEmpty(id)) {
            return false;
        }
        return GetFilter() == null;
    }
}

/// <summary>
/// Forwards every Process call to the wrapped loader with its arguments unchanged.
/// </summary>
internal sealed class PixelLoaderWrapper : SelneNo.IPartialArgb32PixelLoader {
    private readonly SelneNo.IPartialArgb32PixelLoader loader;
    public PixelLoaderWrapper(SelneNo.IPartialArgb32PixelLoader inner) {
        loader = inner;
    }
    public void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end) {
        loader.Process(pixelsRectangle, pixels, start, end);
    }
}

/// <summary>
/// Applies one brightness value to both the pixel rows and the palette colors, so an indexed image
/// and its palette stay consistent.
/// </summary>
internal sealed class RasterPaletteWriter : ArgbPixelProcessor2 {
    private readonly int brightness;
    public RasterPaletteWriter(SelneNo.RasterImage image, SelneNo.Rectangle area, int value) : base(image, area) {
        brightness = value;
    }
    protected override void ProcessPixels(ResultProvider<System.Collections.Generic.IEnumerable<PixelRow>> rows) {
        foreach (PixelRow row in rows.Invoke()) {
            ImagePixelOps.AdjustBrightness(row.GetPixels(), brightness);
        }
    }
    /// <summary>
    /// A null palette is skipped. Otherwise the palette is replaced by a copy whose colors went
    /// through AdjustPaletteColors, rather than being edited where it stands.
    /// </summary>
    protected override void ProcessPalette() {
        SelneNo.IColorPalette palette = GetRasterImage().Palette;
        if (palette != null) {
            GetRasterImage().Palette = PaletteUtils.CopyPalette(palette, new System.Action<int[]>(AdjustPaletteColors));
        }
    }
    private void AdjustPaletteColors(int[] colors) {
        ImagePixelOps.AdjustBrightness(colors, brightness);
    }
}

/// <summary>
/// Each Draw works on a clone of the stored settings. Settings that give no bounds get the bounds
/// of the region being drawn.
/// </summary>
internal sealed class BackgroundRemovalFilter : IRegionDrawer {
    private SelneNo.RemoveBackgroundSettings settings;
    public BackgroundRemovalFilter(SelneNo.RemoveBackgroundSettings value) {
        settings = value;
    }
    public void Draw(SceneNode node, SelneNo.RectangleF bounds, TransformMatrix transform) {
        SelneNo.RemoveBackgroundSettings copy = settings.Clone();
        if (!copy.Bounds.HasValue) {
            // The bounds are set on the clone, not on the settings field. A later Draw with
            // different bounds therefore still sees the field without bounds.
            copy.Bounds = new System.Nullable<SelneNo.RectangleF>(bounds);
        }
        BackgroundRemover remover = new BackgroundRemover();
        remover.RemoveBackground(node, copy);
    }
}

/// <summary>
/// Reads a ratio from an option list using items 0 and 2 as width and height. A value that is not a
/// list leaves both at zero.
/// </summary>
internal sealed class AspectRatioCheck : NamedCodecBase {
    private float ratioWidth;
    private float ratioHeight;
    public AspectRatioCheck(string name, ValueBase value) : base(name, value) {
        OptionList list = (object)value as OptionList;
        if (list != null) {
            ratioWidth = ((LineStyleBase)(object)list[0]).GetFloatValue(1);
            ratioHeight = ((LineStyleBase)(object)list[2]).GetFloatValue(1);
        }
    }
    public override bool IsMatch(DisplaySettings settings) {
        // 0/0 gives NaN, and NaN equals nothing, so an unparsed ratio never matches.
        float ratio = ratioWidth / ratioHeight;
        float width = settings.GetMinimumSize().Width;
        // This is an exact float comparison. A 16:9 ratio matches a 1920x1080 minimum size,
        // because 16f/9f and 1920f/1080f round the same real number. A size whose quotient differs
        // only by rounding does not match.
        return ratio == width / settings.GetMinimumSize().Height;
    }
}

/// <summary>
/// A read-only value that carries a numeric code and its display text.
/// </summary>
internal sealed class NamedValue2 : ValueBase {
    private short code;
    private string text;
    public NamedValue2(Context2 context) : base(3) {
        code = context.GetCode();
        text = context.GetStringValue();
    }
    public override string ToDisplayString() {
        return text;
    }
    public override void AssignText(string value) {
        // Assigning text always throws, so the text set at construction never changes.
        throw new CodedException((ushort)9);
    }
    protected override bool IsEquivalentTo(ValueBase value) {
        NamedValue2 other = (object)value as NamedValue2;
        if (other == null) {
            return false;
        }
        if ((object)this == (object)other) {
            return true;
        }
        // Equivalence looks only at the code. Two values with the same code but different text
        // count as equivalent.
        return code.Equals(other.code);
    }
}
[TagAttribute]
internal sealed class Marker {
    private string name;
    private string value;
    private char separator;
    public string GetName() {
        return name;
    }
    public void SetName(string text) {
        name = text;
    }
    public string GetValue() {
        return value;
    }
    public void SetValue(string text) {
        value = text;
    }
    public char GetSeparator() {
        return separator;
    }
    public void SetSeparator(char character) {
        separator = character;
    }
}

internal sealed partial class JpegDecoder : RasterDataBase, IPixelSource {
    /// <summary>
    /// componentBuffers has one sample list per frame component, indexed by position in
    /// ComponentInfos as found by GetComponentIndex. It is allocated at SOF3 and released at EOI.
    /// </summary>
    private JpegDcDecoder dcDecoder;
    private BufferedList<short>[] componentBuffers;
    private BufferedList<byte> dataBuffer;
    private BufferPool2 memoryManager;
    public BufferedList<byte> GetDataBuffer() {
        return dataBuffer;
    }
    private void SetDataBuffer(BufferedList<byte> buffer) {
        dataBuffer = buffer;
    }
    public BufferPool2 MemoryMgr {
        get {
            return memoryManager;
        }
        set {
            memoryManager = value;
        }
    }
    /// <summary>
    /// Preset Huffman tables from the load options are installed before reading, so any DHT segment
    /// in the stream with the same header index replaces them.
    /// </summary>
    public void ReadMarkers(JpegStreamReader reader, SelneNo.Rectangle bounds) {
        JpegMarker marker;
        if (CurrentFrame.JpegLoadOptions != null && CurrentFrame.JpegLoadOptions.GetPresetHuffmanTables() != null) {
            foreach (HuffmanTable table in CurrentFrame.JpegLoadOptions.GetPresetHuffmanTables()) {
                CurrentFrame.EntropyTables[(int)table.Header] = table;
            }
        }
        {
            bool finished = false;
            while (!finished) {
                marker = CurrentFrame.RawDataReader.ReadMarker(true);
                switch (marker) {
                // Order matters: components are written out, and only then are their buffers
                // freed.
                case JpegMarker.Eoi:
                    finished = true;
                    WriteOutput(bounds);
                    ReleaseComponentBuffers();
                    break;
                // A non-zero restart interval makes DecodeScan reject multi-component scans. In
                // UndoPrediction it also resets the first-column prediction on every row.
                case JpegMarker.DRI:
                    UInt16Record restartInterval = UInt16Record.ReadFrom(CurrentFrame.RawDataReader);
                    CurrentFrame.RestartsNumber = restartInterval.GetValue();
                    break;
                // Only the lossless SOF3 frame header is parsed here. Any other frame marker
                // reaches the default branch and is skipped.
                case JpegMarker.SOF3:
                    CurrentFrame.JpegFrame = JpegFrameHeader.ReadHeader(CurrentFrame.RawDataReader, FrameType.Lossless);
                    CurrentFrame.IsProgressive = false;
                    AllocateComponentBuffers(bounds);
                    break;
                // Each scan is fully handled before the next marker is read: MCU layout, entropy
                // decoding, prediction undo, then upsampling.
                case JpegMarker.SOS:
                    CurrentFrame.JpegScan = JpegScan.ReadScanHeader(CurrentFrame.RawDataReader, CurrentFrame.JpegFrame);
                    SetupMcu();
                    DecodeScan();
                    UndoPrediction();
                    UpsampleComponents(new JpegComponentUpsamplers(CurrentFrame));
                    break;
                case JpegMarker.DNL:
                    throw new System.NotSupportedException(StringDecoder.DecodeString(312991429));
                // Each table goes into EntropyTables at its header index, so a later table with
                // the same index overwrites an earlier one.
                case JpegMarker.DHT:
                    foreach (HuffmanTable table in HuffmanTable.ReadTables(CurrentFrame.RawDataReader)) {
                        CurrentFrame.EntropyTables[(int)table.Header] = table;
                    }
                    break;
                // Non-markers and SOI need no work and leave the loop running.
                case JpegMarker.NotAMarker:
                    break;
                case JpegMarker.Soi:
                    break;
                // Any marker not listed above is skipped through SkipSegment.
                default:
                    CurrentFrame.RawDataReader.SkipSegment();
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Disposes the data buffer and clears the field. A second call finds null and does nothing.
    /// </summary>
    public void Release() {
        GetDataBuffer()?.Dispose();
        SetDataBuffer(null);
    }
    /// <summary>
    /// Null entries are skipped. The array reference is cleared afterwards, so a repeated call does
    /// nothing.
    /// </summary>
    private void ReleaseComponentBuffers() {
        if (componentBuffers != null) {
            for (int i = 0; i < componentBuffers.Length; i++) {
                componentBuffers[i]?.Dispose();
            }
            componentBuffers = null;
        }
    }
    /// <summary>
    /// Walks the padded frame grid in steps of Hmax by Vmax and calls the component's upsampler
    /// once per cell. With Hmax and Vmax both 2, calls land on every second column of every second
    /// row.
    /// </summary>
    private void UpsampleComponents(JpegComponentUpsamplers upsamplers) {
        int height = IntMath.RoundUpToMultiple(CurrentFrame.JpegFrame.Y, CurrentFrame.JpegFrame.Vmax);
        int width = IntMath.RoundUpToMultiple(CurrentFrame.JpegFrame.X, CurrentFrame.JpegFrame.Hmax);
        JpegScan scan = CurrentFrame.JpegScan;
        for (int i = 0; i < scan.Components.Length; i++) {
            int componentId = scan.Components[i];
            int componentIndex = GetComponentIndex(componentId);
            System.Collections.Generic.IList<short> samples = componentBuffers[componentIndex].GetInnerList();
            IComponentUpsampler upsampler = upsamplers.GetUpsampler(componentId);
            for (int y = 0; y < height; y += CurrentFrame.JpegFrame.Vmax) {
                for (int x = 0; x < width; x += CurrentFrame.JpegFrame.Hmax) {
                    upsampler.Upsample(samples, x, y);
                }
            }
        }
    }
    /// <summary>
    /// Single-component scans are decoded non-interleaved whether or not restarts are set. A scan
    /// with several components and a restart interval throws before any decoding.
    /// </summary>
    private void DecodeScan() {
        if (CurrentFrame.JpegScan.Components.Length == 1) {
            DecodeNonInterleaved();
            return;
        }
        if (CurrentFrame.RestartsNumber > 0) {
            throw new System.NotSupportedException(StringDecoder.DecodeString(312991482));
        }
        DecodeInterleaved();
    }
    /// <summary>
    /// Samples sit in a grid of rowLength columns padded to the sampling maxima. A subsampled
    /// component fills only every stepX-th column and stepY-th row, so its neighbors are a full
    /// step away. For example, Hmax 2 with a component factor of 1 gives stepX 2, and the left
    /// neighbor of x=4 is x=2.
    /// </summary>
    private void UndoPrediction() {
        JpegScan scan = CurrentFrame.JpegScan;
        int rowLength = IntMath.RoundUpToMultiple(CurrentFrame.JpegFrame.X, CurrentFrame.JpegFrame.Hmax);
        int rowCount = IntMath.RoundUpToMultiple(CurrentFrame.JpegFrame.Y, CurrentFrame.JpegFrame.Vmax);
        for (int s = 0; s < scan.Components.Length; s++) {
            int componentIndex = GetComponentIndex(scan.Components[s]);
            ComponentInfo info = CurrentFrame.JpegFrame.ComponentInfos[componentIndex];
            int stepX = CurrentFrame.JpegFrame.Hmax / info.HorizontalSamplingFactor;
            int stepY = CurrentFrame.JpegFrame.Vmax / info.VerticalSamplingFactor;
            System.Collections.Generic.IList<short> samples = componentBuffers[componentIndex].GetInnerList();
            bool hasRestarts = CurrentFrame.RestartsNumber > 0;
            for (int y = 0; y < rowCount; y += stepY) {
                int rowStart = y * rowLength;
                int previousRowStart = rowStart - stepY * rowLength;
                // Differences are replaced in raster order, so every prediction reads neighbors
                // that have already been reconstructed.
                for (int x = 0; x < rowLength; x += stepX) {
                    short difference = samples[rowStart + x];
                    short prediction;
                    short left, above, upperLeft;
                    // The first sample of the first row, and of every row when restarts are set,
                    // is predicted as 1 << (P-1), because subtraction binds tighter than the
                    // shift. For 8-bit samples that is 128.
                    if (x == 0) {
                        if (hasRestarts || y == 0) {
                            prediction = (short)(1 << CurrentFrame.JpegFrame.BitsPerSample - 1);
                            samples[rowStart] = (short)(difference + prediction);
                            continue;
                        }
                    }
                    LosslessPredictor predictor;
                    // The first row predicts from the left and the first column from above, the
                    // rule lossless JPEG uses. All other samples use the selection value from the
                    // scan header. previousRowStart is negative at y=0, but no branch taken for
                    // that row reads it.
                    if (x > 0 && y == 0) {
                        predictor = LosslessPredictor.Left;
                    } else if (x == 0 && y > 0) {
                        predictor = LosslessPredictor.Above;
                    } else {
                        predictor = (LosslessPredictor)scan.SpectralSelectorStart;
                    }
                    switch (predictor) {
                    case LosslessPredictor.Left:
                        left = samples[rowStart + (x - stepX)];
                        prediction = left;
                        break;
                    case LosslessPredictor.Above:
                        above = samples[previousRowStart + x];
                        prediction = above;
                        break;
                    case LosslessPredictor.UpperLeft:
                        upperLeft = samples[previousRowStart + (x - stepX)];
                        prediction = upperLeft;
                        break;
                    // The sums are computed in int and cut to short by the cast. Adding the
                    // difference on the final line is cast the same way.
                    case LosslessPredictor.LeftPlusAboveMinusUpperLeft:
                        left = samples[rowStart + (x - stepX)];
                        above = samples[previousRowStart + x];
                        upperLeft = samples[previousRowStart + (x - stepX)];
                        prediction = (short)(left + above - upperLeft);
                        break;
                    case LosslessPredictor.LeftPlusHalfDifference:
                        left = samples[rowStart + (x - stepX)];
                        above = samples[previousRowStart + x];
                        upperLeft = samples[previousRowStart + (x - stepX)];
                        // The halving is an arithmetic shift, so a difference of -3 adds -2 here.
                        prediction = (short)(left + ((above - upperLeft) >> 1));
                        break;
                    case LosslessPredictor.AbovePlusHalfDifference:
                        left = samples[rowStart + (x - stepX)];
                        above = samples[previousRowStart + x];
                        upperLeft = samples[previousRowStart + (x - stepX)];
                        prediction = (short)(above + ((left - upperLeft) >> 1));
                        break;
                    // Integer division truncates toward zero, so left 3 and above 4 predict 3.
                    case LosslessPredictor.Average:
                        left = samples[rowStart + (x - stepX)];
                        above = samples[previousRowStart + x];
                        prediction = (short)((left + above) / 2);
                        break;
                    // Any selection value this switch does not list throws.
                    default:
                        throw new System.NotSupportedException(StringDecoder.DecodeString(312991417));
                    }
                    samples[rowStart + x] = (short)(difference + prediction);
                }
            }
        }
    }
    /// <summary>
    /// The MCU layout must be set before DecodeScan, and StartPass runs last so it sees that
    /// layout. A single-component scan uses one-unit MCUs, with the component's WidthInBlocks MCUs
    /// per row.
    /// </summary>
    private void SetupMcu() {
        if (CurrentFrame.JpegScan.Components.Length == 1) {
            int componentIndex = GetComponentIndex(CurrentFrame.JpegScan.Components[0]);
            ComponentInfo info = CurrentFrame.JpegFrame.ComponentInfos[componentIndex];
            info.MCUWidth = 1;
            info.MCUHeight = 1;
            info.MCUBlocks = 1;
            CurrentFrame.McusPerRow = info.WidthInBlocks;
            CurrentFrame.JpegScan.MCUMembership = new int[] { componentIndex };
            CurrentFrame.JpegScan.BlocksInMcu = 1;
        } else {
            CurrentFrame.McusPerRow = IntMath.CeilDivide(CurrentFrame.JpegFrame.X, CurrentFrame.JpegFrame.Hmax);
            CurrentFrame.JpegScan.BlocksInMcu = 0;
            // Each component adds H×V entries holding its index to the existing MCUMembership
            // array, in scan order. That array must already be large enough for the sum.
            // Components at indexes 0, 1 and 2 with factors 2x2, 1x1 and 1x1 give [0,0,0,0,1,2]
            // and BlocksInMcu 6.
            for (int c = 0; c < CurrentFrame.JpegScan.Components.Length; c++) {
                int componentIndex = GetComponentIndex(CurrentFrame.JpegScan.Components[c]);
                ComponentInfo info = CurrentFrame.JpegFrame.ComponentInfos[componentIndex];
                info.MCUBlocks = info.HorizontalSamplingFactor * info.VerticalSamplingFactor;
                info.MCUWidth = info.HorizontalSamplingFactor;
                info.MCUHeight = info.VerticalSamplingFactor;
                int blocks = info.MCUBlocks;
                while (blocks-- > 0) {
                    int[] membership = CurrentFrame.JpegScan.MCUMembership;
                    JpegScan scan = CurrentFrame.JpegScan;
                    membership[scan.BlocksInMcu++] = componentIndex;
                }
            }
        }
        dcDecoder.StartPass();
    }
    /// <summary>
    /// A linear search by component id that returns the first match. An unknown id throws a
    /// FrameworkException wrapping an ImageLoadException.
    /// </summary>
    private int GetComponentIndex(int componentId) {
        int index = -1;
        for (int c = 0; c < CurrentFrame.JpegFrame.ComponentInfos.Length; c++) {
            if (CurrentFrame.JpegFrame.ComponentInfos[c].Id == componentId) {
                index = c;
                break;
            }
        }
        if (index < 0) {
            throw new SelneNo.CoreExceptions.FrameworkException(string.Empty, new SelneNo.CoreExceptions.ImageLoadException(StringDecoder.DecodeString(312990817)));
        }
        return index;
    }
}

/// <summary>
/// A mutable holder of stream type, dimensions, channel count and flags, with no checks on any
/// value.
/// </summary>
internal sealed class DecoderState {
    private BlockType stream;
    private int width;
    private int height;
    private int channels;
    private int flags;
    public BlockType GetStream() {
        return stream;
    }
    public void SetStream(BlockType value) {
        stream = value;
    }
    public int GetWidth() {
        return width;
    }
    public void SetWidth(int value) {
        width = value;
    }
    public int GetHeight() {
        return height;
    }
    public void SetHeight(int value) {
        height = value;
    }
    public int GetChannels() {
        return channels;
    }
    public void SetChannels(int value) {
        channels = value;
    }
    public int GetFlags() {
        return flags;
    }
    public void SetFlags(int value) {
        flags = value;
    }
}

/// <summary>
/// Exposes its array of tile geometries directly, so callers share one array and no copy is made.
/// </summary>
internal sealed class ResolutionSet : PixelBuffer2 {
    private TileGeometry[] resolutions;
    public TileGeometry[] Resolutions {
        get {
            return resolutions;
        }
        set {
            resolutions = value;
        }
    }
}
[TagAttribute]
internal sealed partial class HomePage : ParameterBag {
    /// <summary>
    /// The view must be set before SetValue and the subscription, because both read it through
    /// GetView. Its values are stored under the decoded key, and OnSourceChanged is then attached
    /// to it.
    /// </summary>
    private SerializableOptions view;
    public HomePage() {
        SetView(new SerializableOptions(true));
        SetValue(StringDecoder.DecodeString(312896686), GetView().GetValues());
        SubscribeToView();
    }
    public SerializableOptions GetView() {
        return view;
    }
    private void SetView(SerializableOptions value) {
        view = value;
    }
    private void SubscribeToView() {
        GetView().AddHandler(new System.EventHandler(OnSourceChanged));
    }
}

internal sealed class HalfResolutionFilter : IJpegCodec {
    /// <summary>
    /// Rows and columns are halved separately, the column count coming from the first row. An 8x8
    /// block becomes 4x4, and with an odd size the last row and column are dropped.
    /// </summary>
    public short[][] Downsample(short[][] block) {
        // An empty block, or one with a single row, gives an empty result, since the loop never
        // runs.
        short[][] result = new short[block.Length / 2][];
        int sourceRow = 0;
        for (int row = 0; row < block.Length / 2; row++) {
            result[row] = new short[block[0].Length / 2];
            int sourceColumn = 0;
            for (int column = 0; column < block[0].Length / 2; column++) {
                // The shift applies to the whole four-sample sum, because + binds tighter than >>,
                // so the result is the mean rounded toward negative infinity. A sum of 10 gives 2,
                // and a sum of -5 gives -2.
                result[row][column] = (short)(block[sourceRow][sourceColumn] + block[sourceRow][sourceColumn + 1] + block[sourceRow + 1][sourceColumn] + block[sourceRow + 1][sourceColumn + 1] >> 2);
                sourceColumn += 2;
            }
            sourceRow += 2;
        }
        return result;
    }
}
[TagAttribute]
internal sealed class PsdFormatHandler : IPsdReader {
    public SelneNo.FileFormats.Psd.CompressionMethod GetCompression() {
        return SelneNo.FileFormats.Psd.CompressionMethod.RLE;
    }
    public Image2 ReadLayers(SelneNo.StreamContainer container, long position, PsdHeader header, IIntBlockWriter writer, SelneNo.Sources.StreamSource source, SelneNo.Sources.StreamSource alphaSource, SelneNo.LoadOptions loadOptions) {
        return new PsdChannelReader(container, position, header, writer, source, alphaSource, loadOptions);
    }
}

internal sealed class EmfPlusFillRegionHandler : EmfPlusRecordCodec {
    /// <summary>
    /// The record body holds one 32-bit brush id. Reading wraps the incoming record in a
    /// fill-region record, replaces the caller's reference through ref, and always returns true.
    /// </summary>
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryReader reader, ReadContext context) {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusFillRegion fillRegion = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusFillRegion(record);
        fillRegion.BrushId = reader.ReadInt32();
        record = fillRegion;
        return true;
    }
    /// <summary>
    /// Writes only the brush id; the header is not written here.
    /// </summary>
    public override void WriteRecord(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryWriter writer, ConfigHolder config) {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusFillRegion fillRegion = (object)record as SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusFillRegion;
        writer.Write(fillRegion.BrushId);
    }
}

/// <summary>
/// Holds the interpreter state that operators share: a dictionary stack seeded with the operator
/// map, an operand stack, a stack of graphics states beside the current one, resources and mode
/// flags.
/// </summary>
internal sealed class PostScriptContext {
    private readonly PostScriptParser interpreter;
    private readonly ScopeStack dictionaries;
    private readonly ObjectStack operands;
    private readonly ResourceStore resources;
    private ColorProfileEntry postScriptFile;
    private readonly PropertyDictionary internalDictionary;
    private GraphicsState5 psState;
    private bool useGlobalVirtualMemory;
    private bool useArrayPacking;
    private readonly System.Collections.Generic.Stack<GraphicsState5> graphicsStates = new System.Collections.Generic.Stack<GraphicsState5>();
    public PostScriptContext(PostScriptParser parser, EpsRenderState renderState) {
        if (parser == null) {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312944595));
        }
        if (renderState == null) {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312944614));
        }
        // The interpreter is assigned before the registry is built. The registry receives this
        // context while the stacks, resources and graphics state are still unset.
        interpreter = parser;
        OperatorRegistry registry = new OperatorRegistry(this);
        dictionaries = new ScopeStack(registry.OperatorMap);
        operands = new ObjectStack();
        resources = new ResourceStore();
        internalDictionary = new PropertyDictionary();
        PsState = new GraphicsState5(renderState);
    }
    /// <summary>
    /// Returns the interpreter's recovery mode on each read, so changes made on the interpreter
    /// show here at once.
    /// </summary>
    public SelneNo.DataRecoveryMode RecoveryMode {
        get {
            return Interpreter.RecoveryMode;
        }
    }
    public PostScriptParser Interpreter {
        get {
            return interpreter;
        }
    }
    public ScopeStack Dictionaries {
        get {
            return dictionaries;
        }
    }
    public ObjectStack Operands {
        get {
            return operands;
        }
    }
    /// <summary>
    /// This stack is separate from PsState, the current state. Nothing in this class pushes onto or
    /// pops from it.
    /// </summary>
    public System.Collections.Generic.Stack<GraphicsState5> GraphicsStates {
        get {
            return graphicsStates;
        }
    }
    public ResourceStore Resources {
        get {
            return resources;
        }
    }
    public ColorProfileEntry PostScriptFile {
        get {
            return postScriptFile;
        }
        set {
            postScriptFile = value;
        }
    }
    public PropertyDictionary InternalDictionary {
        get {
            return internalDictionary;
        }
    }
    public GraphicsState5 PsState {
        get {
            return psState;
        }
        set {
            psState = value;
        }
    }
    public bool UseGlobalVirtualMemory {
        get {
            return useGlobalVirtualMemory;
        }
        set {
            useGlobalVirtualMemory = value;
        }
    }
    public bool UseArrayPacking {
        get {
            return useArrayPacking;
        }
        set {
            useArrayPacking = value;
        }
    }
}
