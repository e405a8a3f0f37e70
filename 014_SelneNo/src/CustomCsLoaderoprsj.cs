/// <summary>
/// Gathers small, independent helpers for an image and document rendering library. They are plain
/// data holders, serializers and record handlers that read and write fields in a fixed order,
/// format-specific renderers and TIFF tag builders, a stack-based interpreter, and a
/// Floyd–Steinberg dithering pixel loader. The dithering loader is the main stateful part: it
/// receives pixel rows through Process, keeps two padded row buffers, pushes quantization error
/// from one row into the next, and hands finished rows to a downstream loader in blocks or in
/// chunks. Each serializer and EMF handler reads its fields in the same order it writes them, so
/// both sides must change together. RenderResultBuffer creates its list once in the constructor and
/// hands it out by reference, so callers fill it in place and IsEmpty reflects what they added.
/// </summary>
[Label]
internal sealed class RenderResultBuffer {
    private System.Collections.Generic.List<SelneNo.ImageOptions.RenderResult> results;
    public RenderResultBuffer() {
        SetResults(new System.Collections.Generic.List<SelneNo.ImageOptions.RenderResult>());
    }
    public System.Collections.Generic.List<SelneNo.ImageOptions.RenderResult> GetResults() {
        return results;
    }
    private void SetResults(System.Collections.Generic.List<SelneNo.ImageOptions.RenderResult> value) {
        results = value;
    }
    public bool IsEmpty() {
        return GetResults().Count == 0;
    }
}
[Configuration((FormatKind)1)]
internal sealed class PixelPosition {
    /// <summary>
    /// Both coordinates are marked for serialization and stay at zero until set, because the
    /// default constructor assigns nothing.
    /// </summary>
    [Serialized]
    private int x;
    [Serialized]
    private int y;
    [DefaultConstructor]
    public PixelPosition() {
    }
    public int GetX() {
        return x;
    }
    public void SetX(int value) {
        x = value;
    }
    public int GetY() {
        return y;
    }
    public void SetY(int value) {
        y = value;
    }
}
/// <summary>
/// Hands out successive counter values 0, 1, 2 and so on, each converted to base-52 text; every
/// call advances the counter by one.
/// </summary>
internal sealed class NameSequence {
    private int counter;
    public NameSequence() {
    }
    public string NextName() {
        return ToName(counter++);
    }
    private static string ToName(int number) {
        // Each digit indexes a 52-character alphabet taken from the string table. Digits are
        // inserted at the front, so the most significant digit comes first. Example: 53 gives
        // digit 1, then 53 / 52 = 1 gives digit 1 again, so the result is the alphabet's second
        // character twice.
        int radix = 52;
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        // The do-while emits one character even for 0, so the first name is the alphabet's first
        // character rather than an empty string.
        do {
            int digit = number % radix;
            builder.Insert(0, StringTable.GetString(1522696910)[digit]);
            number /= radix;
        } while (number > 0);
        return builder.ToString();
    }
}
[Label]
internal sealed class CharRecord {
    private char value;
    public CharRecord() {
    }
    public char GetValue() {
        return value;
    }
    public void SetValue(char newValue) {
        value = newValue;
    }
    /// <summary>
    /// Emits four bytes: the character code as a big-endian 16-bit value, followed by the fixed
    /// pair 0, 1. A null stream is rejected before anything is written.
    /// </summary>
    public void Write(SelneNo.StreamContainer stream, int position) {
        if (stream == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522729160));
        }
        // The cast to short keeps all 16 bits of the character, so codes above 32767 produce the
        // same two bytes as their unsigned form.
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16((short)value));
        stream.Write(new byte[]{0, 1});
    }
}
internal abstract class ComponentBase2 : CmxRecordReader {
    protected ComponentBase2() {
    }
}
internal sealed class WeightedItemSerializer : ISerializer {
    public WeightedItemSerializer() {
    }
    /// <summary>
    /// Writes a presence flag, then the colour through the serializer registered for ArgbColor,
    /// then the position as a float. Deserialize reads the same three items in the same order, so
    /// the two methods must change together. A null value writes only the false flag.
    /// </summary>
    public void Serialize(object value, System.IO.BinaryWriter writer) {
        writer.Write(value != null);
        if (value == null) {
            return;
        }
        ISerializer colorSerializer = SerializerRegistry2.ResolveSerializer(typeof(ArgbColor));
        ColorStop stop = (ColorStop)value;
        colorSerializer.Serialize(stop.GetColor(), writer);
        writer.Write(stop.GetPosition());
    }
    public object Deserialize(System.IO.BinaryReader reader) {
        // A false flag means null was written and nothing else follows in the stream.
        if (!reader.ReadBoolean()) {
            return null;
        }
        ArgbColor color = (ArgbColor)SerializerRegistry2.ResolveSerializer(typeof(ArgbColor)).Deserialize(reader);
        float position = reader.ReadSingle();
        return new ColorStop(color, position);
    }
}
internal sealed class OdImageRenderer : OdObjectVisitor {
    public OdImageRenderer() {
    }
    /// <summary>
    /// Objects that are not OdImageObject are ignored, and an image object without bitmap bytes
    /// draws nothing.
    /// </summary>
    protected override void WriteContent(OdRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject odObject) {
        SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdImageObject imageObject = odObject as SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdImageObject;
        if (imageObject == null) {
            return;
        }
        if (imageObject.Bitmap != null) {
            SelneNo.RectangleF bounds = context.GetBounds();
            SelneNo.PointF location = bounds.Location;
            TextRenderer renderer = context.GetRasterizer();
            bounds = context.GetBounds();
            // The bitmap bytes are wrapped in a new memory stream and drawn to fill the context's
            // current bounds, with both location and size taken from that rectangle.
            renderer.DrawImageStreamDefault(new SelneNo.RectangleF(location, bounds.Size), new System.IO.MemoryStream(imageObject.Bitmap));
        }
    }
}
internal sealed class WmfSetTextJustificationHandler : WmfObjectHandler {
    public WmfSetTextJustificationHandler() {
    }
    /// <summary>
    /// Copies the record's break count into the render state's Y offset and its break extra into
    /// the X offset, replacing the state's previous pair with a new one.
    /// </summary>
    public override void ProcessObject(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, bool isPlayback, IBorderSettings settings) {
        SelneNo.FileFormats.Wmf.Objects.WmfSetTextJustification justification = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfSetTextJustification;
        if (justification == null) {
            // A record of any other type is a dispatch error, reported with both the handler's
            // type name and the record's type name.
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
        }
        EmfRenderState state = settings.GetStyle().bpbf();
        EmfRenderState.OffsetPair offsets = new EmfRenderState.OffsetPair();
        offsets.SetOffsetY(justification.BreakCount);
        offsets.SetOffsetX(justification.BreakExtra);
        state.SetOffsetPair(offsets);
    }
}
internal sealed class TiffColorTagBuilder : TiffBitsPerSampleWriter {
    public TiffColorTagBuilder(SelneNo.RasterImage image, SelneNo.ImageOptions.TiffOptions options, SelneNo.Rectangle bounds) : base(image, options, bounds) {
    }
    /// <summary>
    /// Photometric defaults to Palette and is overridden only when the source options explicitly
    /// carry the Photometric tag. The resulting tag is then appended to the list of tags to write.
    /// </summary>
    public override void OnBeginTile() {
        SelneNo.ImageOptions.TiffOptions sourceOptions = GetOptions();
        SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics photometric = SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.Palette;
        if (sourceOptions.IsTagPresent(SelneNo.FileFormats.Tiff.Enums.TiffTags.Photometric)) {
            photometric = sourceOptions.Photometric;
        }
        SelneNo.ImageOptions.TiffOptions tiffOptions = GetTiffOptions();
        tiffOptions.Photometric = photometric;
        SelneNo.FileFormats.Tiff.TiffDataType tag = tiffOptions.GetTagByType(SelneNo.FileFormats.Tiff.Enums.TiffTags.Photometric);
        GetDataTypes().Add(tag);
    }
    public override void OnWriteRow() {
        SelneNo.ImageOptions.TiffOptions sourceOptions = GetOptions();
        SelneNo.ImageOptions.TiffOptions tiffOptions = GetTiffOptions();
        ushort[] bitsPerSample = sourceOptions.BitsPerSample;
        // Only a first BitsPerSample entry of exactly 8 selects the 8-bit palette; a null array or
        // any other depth, such as 1 or 4, falls back to the 4-bit palette.
        tiffOptions.Palette = bitsPerSample != null && bitsPerSample[0] == 8 ? SelneNo.ColorPaletteHelper.Create8Bit() : SelneNo.ColorPaletteHelper.Create4Bit();
        // A colour map set on the source options wins; otherwise the map already on the output
        // options is kept.
        tiffOptions.ColorMap = sourceOptions.ColorMap ?? tiffOptions.ColorMap;
        SelneNo.FileFormats.Tiff.TiffDataType tag = tiffOptions.GetTagByType(SelneNo.FileFormats.Tiff.Enums.TiffTags.ColorMap);
        GetDataTypes().Add(tag);
    }
}
/// <summary>
/// Works over two stacks from the base class. GetTextStyles serves as the operand stack that each
/// operation pops from and pushes to, and GetLinetypes holds the dictionaries that key operations
/// read and write. Operands are consumed in reverse push order, so for StoreValue the value must be
/// pushed after the key.
/// </summary>
internal sealed class ObjectStackInterpreter : ElementBase2 {
    public ObjectStackInterpreter() : base(new KeywordMatcher()) {
    }
    public void PushScope() {
        GetTextStyles().Push(new TextLabel2(null));
    }
    /// <summary>
    /// Collects items from the operand stack through bqug and pushes them back as one dictionary
    /// built from alternating key and value entries.
    /// </summary>
    public void PushDictionaryFromStack() {
        object[] items = GetTextStyles().bqug();
        GetTextStyles().Push(CreateDictionary(items));
    }
    /// <summary>
    /// Each Replace method discards the top operand before pushing its result, so the operand stack
    /// keeps the same depth; an empty stack makes Pop fail.
    /// </summary>
    public void ReplaceWithEmptyDictionary() {
        GetTextStyles().Pop();
        GetTextStyles().Push(new PropertyDictionary());
    }
    public void ReplaceWithMaxValue() {
        GetTextStyles().Pop();
        GetTextStyles().Push(int.MaxValue);
    }
    public void PopScope() {
        GetLinetypes().Pop();
    }
    /// <summary>
    /// Pops the value first, then takes the key beneath it through bquc, and writes the pair into
    /// the top dictionary, overwriting any existing entry with that key.
    /// </summary>
    public void StoreValue() {
        object value = GetTextStyles().Pop();
        object key = GetTextStyles().bquc();
        GetLinetypes().Peek()[key] = value;
    }
    /// <summary>
    /// Looks the key up through cifp and pushes the value found. A key that is not found raises an
    /// ApplicationException whose message includes the key.
    /// </summary>
    public void LoadValue() {
        object key = GetTextStyles().bquc();
        object value;
        if (GetLinetypes().cifp(key, out value)) {
            GetTextStyles().Push(value);
            return;
        }
        throw new System.ApplicationException(string.Format(StringTable.GetString(1522688496), key));
    }
    public void AssignValue() {
        object value = GetTextStyles().Pop();
        object key = GetTextStyles().bquc();
        GetLinetypes().cifr(key, value);
    }
    /// <summary>
    /// On success this pushes the dictionary and then true, so the flag is always on top. On
    /// failure only false is pushed, which leaves the stack one item shorter than on success.
    /// </summary>
    public void TryLoadValue() {
        object key = GetTextStyles().bquc();
        PropertyDictionary dictionary;
        if (GetLinetypes().cifq(key, out dictionary)) {
            GetTextStyles().Push(dictionary);
            GetTextStyles().Push(true);
            return;
        }
        GetTextStyles().Push(false);
    }
    public void PeekScope() {
        GetTextStyles().Push(GetLinetypes().Peek());
    }
    public void PushEmptyDictionary() {
        GetTextStyles().Push(new PropertyDictionary());
    }
    public void ReplaceWithCurrentValue() {
        GetTextStyles().Pop();
        GetTextStyles().Push(GetUcsTable());
    }
    public void PushScopeCount() {
        GetTextStyles().Push(GetLinetypes().Count);
    }
    /// <summary>
    /// Pairs items as key then value, in order, and drops an odd trailing item. Example: five items
    /// give count 4, so pairs (0,1) and (2,3) are stored and item 4 is ignored. A repeated key
    /// keeps the later value, because the indexer overwrites.
    /// </summary>
    private PropertyDictionary CreateDictionary(object[] items) {
        PropertyDictionary dictionary = new PropertyDictionary();
        int count = items.Length;
        count -= count % 2;
        for (int i = 0; i < count; i += 2) {
            object key = NormalizeKey(items[i]);
            dictionary[key] = items[i + 1];
        }
        return dictionary;
    }
    /// <summary>
    /// ByteText keys are converted to text and KeyHolder keys are unwrapped to their dqhf value.
    /// Any other key is stored as it is.
    /// </summary>
    private static object NormalizeKey(object key) {
        if (key is ByteText) {
            return ((ByteText)key).ToText();
        }
        if (key is KeyHolder) {
            return ((KeyHolder)key).dqhf;
        }
        return key;
    }
    private sealed class EntryVisitor {
        public ObjectStackInterpreter owner;
        public ObjectArrayList body;
        public EntryVisitor() {
        }
        /// <summary>
        /// Pushes the entry's key and then its value before running the body through dccx, so the
        /// body sees the value on top with the key beneath it.
        /// </summary>
        internal void VisitEntry(System.Collections.Generic.KeyValuePair<object, object> entry) {
            owner.GetTextStyles().Push(entry.Key);
            owner.GetTextStyles().Push(entry.Value);
            owner.GetLayers().dccx((System.Collections.Generic.IEnumerable<object>)body, false);
        }
    }
}
[Label]
internal sealed class DefaultFactory8 : IPageSource {
    public DefaultFactory8() {
    }
    /// <summary>
    /// Returns a new PersistentSubentityManager on every call; nothing is cached or shared between
    /// callers.
    /// </summary>
    public CadEntity8 GetPage() {
        return new PersistentSubentityManager();
    }
}
internal sealed class EmfSetRop2Handler : EmfRecordHandler2 {
    public EmfSetRop2Handler() {
    }
    /// <summary>
    /// Reads the mode as a 32-bit integer and replaces the generic record with the typed one
    /// through the ref parameter. WriteRecord writes the same integer back.
    /// </summary>
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state) {
        SelneNo.FileFormats.Emf.Emf.Records.EmfSetRop2 setRop2 = new SelneNo.FileFormats.Emf.Emf.Records.EmfSetRop2(record);
        setRop2.Rop2Mode = (SelneNo.FileFormats.Wmf.Consts.WmfBinaryRasterOperation)reader.ReadInt32();
        record = setRop2;
        return true;
    }
    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context) {
        SelneNo.FileFormats.Emf.Emf.Records.EmfSetRop2 setRop2 = record as SelneNo.FileFormats.Emf.Emf.Records.EmfSetRop2;
        writer.Write((int)setRop2.Rop2Mode);
    }
}
internal sealed class EmfPolyBezier16Handler : EmfRecordHandler2 {
    public EmfPolyBezier16Handler() {
    }
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state) {
        SelneNo.FileFormats.Emf.Emf.Records.EmfPolyBezier16 polyBezier = new SelneNo.FileFormats.Emf.Emf.Records.EmfPolyBezier16(record);
        polyBezier.Bounds = RectangleSerializer.ReadRectangle(reader);
        int pointCount = reader.ReadInt32();
        // The 28 bytes are the fixed fields before the points (type, size, 16-byte bounds and
        // count), and each 16-bit point pair takes 4 bytes, so the stored count is capped by what
        // the record can hold. Example: Size 44 allows (44 - 28) / 4 = 4 points even if the count
        // field says more.
        int maxPointCount = (polyBezier.Size - 28) / 4;
        pointCount = System.Math.Min(pointCount, maxPointCount);
        polyBezier.APoints = PointSerializer.ReadPoints(pointCount, reader);
        record = polyBezier;
        return true;
    }
    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context) {
        SelneNo.FileFormats.Emf.Emf.Records.EmfPolyBezier16 polyBezier = record as SelneNo.FileFormats.Emf.Emf.Records.EmfPolyBezier16;
        RectangleSerializer.WriteRectangle(writer, polyBezier.Bounds);
        // The actual array length is written, and it differs from the count field originally read
        // when that count was capped.
        writer.Write(polyBezier.APoints.Length);
        PointSerializer.WritePoints(writer, polyBezier.APoints);
    }
}
internal sealed class ResamplingSelector : IInt64Transformer {
    public ResamplingSelector() {
    }
    /// <summary>
    /// Picks a resampling filter from the scale factors and delegates the whole resize to it,
    /// passing the same arguments through.
    /// </summary>
    public long[] TransformInt64Block(long[] data, int width, int newWidth, int newHeight) {
        if (data == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522885377));
        }
        // Zero width is accepted only for empty data, since a non-empty block cannot be divided
        // into rows.
        if (width == 0 && data.Length != 0) {
            throw new SelneNo.CoreExceptions.ImageException(StringTable.GetString(1522885423));
        }
        ChannelPlaneBuilder plane = new ChannelPlaneBuilder(data, width);
        double scaleX = (double)newWidth / plane.Width();
        double scaleY = (double)newHeight / plane.Height();
        IInt64Transformer transformer;
        // Lanczos3 is chosen unless both axes grow by at least three times. Example: 100 to 250
        // pixels wide gives 2.5, so Lanczos3 is used; 100 to 400 in both directions gives 4 and
        // selects Wbrf.
        if (scaleX < 3d || scaleY < 3d) {
            transformer = new ResamplerFactory().Inspect(ResizeFilter.Lanczos3);
        } else {
            transformer = new ResamplerFactory().Inspect(ResizeFilter.Wbrf);
        }
        // If the factory yields no transformer, the method returns null instead of throwing.
        if (transformer == null) {
            return null;
        }
        return transformer.TransformInt64Block(data, width, newWidth, newHeight);
    }
}
internal sealed partial class FloydSteinbergDitherLoader : PartialArgb32Loader {
    /// <summary>
    /// The downstream loader that receives the dithered pixels.
    /// </summary>
    private readonly SelneNo.IPartialArgb32PixelLoader loader;
    /// <summary>
    /// A private copy of the shared ARGB palette table, indexed by the palette's nearest-colour
    /// index.
    /// </summary>
    private readonly int[] paletteEntries;
    /// <summary>
    /// Holds width + 2 entries, as nextRow does. Indexes 0 and width + 1 are padding, so neighbour
    /// reads at i - 1 and i + 1 stay in range, and image column x lives at index x + 1.
    /// </summary>
    private int[] currentRow;
    private int[] nextRow;
    /// <summary>
    /// Counts the rows copied into outputBuffer since the last hand-off.
    /// </summary>
    private int bufferedRowCount;
    private System.Collections.Generic.IList<int> outputBuffer;
    /// <summary>
    /// The target rectangle for the next hand-off to the downstream loader; it moves down as rows
    /// are emitted.
    /// </summary>
    private SelneNo.Rectangle outputArea;
    /// <summary>
    /// Counts the full-width rows received so far. The first row goes into currentRow and later
    /// ones into nextRow.
    /// </summary>
    private int rowsRead;
    private SelneNo.IColorPalette palette;
    public FloydSteinbergDitherLoader(int width, int height, SelneNo.Rectangle sourceArea, int colorOption, SelneNo.IColorPalette colorPalette, SelneNo.IPartialArgb32PixelLoader pixelLoader, bool useTransparency, int transparentColorIndex, int colorCount) : base(width, height, colorOption, sourceArea, pixelLoader, useTransparency, transparentColorIndex, colorCount, colorPalette) {
        loader = pixelLoader;
        currentRow = new int[width + 2];
        nextRow = new int[width + 2];
        // Both padding columns of both rows start as acob.
        currentRow[0] = acob;
        currentRow[width + 1] = acob;
        nextRow[0] = acob;
        nextRow[width + 1] = acob;
        paletteEntries = new int[Argb32PaletteTable.EntriesCount];
        // BlockCopy counts bytes, hence the entry count shifted left by 2 for 4-byte ints.
        System.Buffer.BlockCopy(Argb32PaletteTable.Argb32Entries, 0, paletteEntries, 0, Argb32PaletteTable.EntriesCount << 2);
    }
    /// <summary>
    /// Dithering needs the row below before a row can be finished, so each output row is written
    /// one input row late, after DiffuseErrors has pushed its error into the following row.
    /// </summary>
    public override void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end) {
        PrepareBuffers();
        int rowWidth = pixelsRectangle.Width;
        int pixelCount = rowWidth * pixelsRectangle.Height;
        // A non-zero memory limit caps the number of pixels accepted in one call.
        if (MemoryLimit.asiw() > 0 && pixelCount > MemoryLimit.asiw()) {
            throw new System.OutOfMemoryException();
        }
        int copyWidth = System.Math.Min(Width(), rowWidth);
        int top = pixelsRectangle.Top;
        int left = pixelsRectangle.Left;
        // Only rectangles that reach the right edge complete a row. Narrower pieces are copied
        // into place and wait for the piece that finishes the row.
        bool isFullRow = pixelsRectangle.Right == Width();
        bool isPaddingRow = false;
        int offset = 0;
        // The non-short-circuit | keeps the loop running for one extra padding row after the input
        // pixels are used up.
        while (offset < pixelCount | isPaddingRow) {
            int[] row = nextRow;
            if (rowsRead == 0) {
                row = currentRow;
            }
            if (isPaddingRow) {
                for (int i = 1; i < Width() + 1; i++) {
                    row[i] = acob;
                }
            } else {
                // Pixels land at left + 1 because of the leading padding column.
                System.Buffer.BlockCopy(pixels, offset << 2, row, (left + 1) << 2, copyWidth << 2);
            }
            offset += copyWidth;
            if (isFullRow) {
                rowsRead++;
                if (rowsRead > 1) {
                    DiffuseErrors(currentRow, nextRow);
                    // Example: with top 10, after the second full row offset equals 2 × rowWidth,
                    // giving 2 - 2 + 10 = 10, which is the row held in currentRow.
                    int rowIndex = offset / rowWidth - 2 + top;
                    WriteRow(rowIndex);
                    // Stops after the last row of the source rectangle or of the image, so no
                    // further rows are swapped in.
                    if (rowIndex == sourceRect.Bottom - 1 || rowIndex == Height() - 1) {
                        break;
                    }
                    int[] swap = currentRow;
                    currentRow = nextRow;
                    nextRow = swap;
                    // When the next row to write is the image's last, no input row exists below
                    // it, so the next pass fills nextRow with acob instead of copying pixels.
                    isPaddingRow = rowIndex == Height() - 2;
                }
            }
        }
        // Hands off the buffered rows here only if they form a full block.
        FlushBufferedRows();
    }
    protected override void ReleaseManagedResources() {
        if (outputBuffer is System.IDisposable) {
            ((System.IDisposable)outputBuffer).Dispose();
        }
        base.ReleaseManagedResources();
    }
    /// <summary>
    /// Rows outside sourceRect are dropped. When the output area spans the full source width, rows
    /// are accumulated in outputBuffer and sent in blocks; otherwise each row is sent at once in
    /// pieces no wider than the output area. Example: source width 250 with output width 100 gives
    /// pieces of 100, 100 and 50.
    /// </summary>
    private void WriteRow(int rowIndex) {
        SelneNo.Rectangle rowRectangle = new SelneNo.Rectangle(0, rowIndex, Width(), 1);
        SelneNo.Rectangle visibleRow = SelneNo.Rectangle.Intersect(sourceRect, rowRectangle);
        if (visibleRow.Width > 0 && visibleRow.Height > 0) {
            if (outputArea.Width == sourceRect.Width) {
                // Flushing first makes room when the buffer already holds a full block.
                FlushBufferedRows();
                int targetIndex = bufferedRowCount * outputArea.Width;
                // The + 1 skips the left padding column of the row buffer.
                int sourceIndex = sourceRect.Left + 1;
                int count = outputArea.Width;
                ArrayCopier.CopyList<int>(currentRow, sourceIndex, outputBuffer, targetIndex, count);
                bufferedRowCount++;
                return;
            }
            int chunkLeft = sourceRect.Left;
            int right = sourceRect.Right;
            int maxChunkWidth = outputArea.Width;
            int chunkWidth = System.Math.Min(right - chunkLeft, maxChunkWidth);
            while (chunkWidth > 0) {
                ArrayCopier.CopyList<int>(currentRow, chunkLeft + 1, outputBuffer, 0L, chunkWidth);
                SelneNo.Rectangle chunk = new SelneNo.Rectangle(chunkLeft, outputArea.Top, chunkWidth, 1);
                ProcessOutput(chunk);
                chunkLeft += chunkWidth;
                chunkWidth = System.Math.Min(right - chunkLeft, maxChunkWidth);
            }
            // The chunked path moves the output area down one row for each row written.
            outputArea.Offset(0, 1);
        }
    }
    private void FlushBufferedRows() {
        // Flushes only when the buffered row count reaches the output area's height. The area then
        // moves down by that many rows, and its bottom is clamped to sourceRect, so the last block
        // is no taller than the rows that remain.
        if (bufferedRowCount > outputArea.Height - 1) {
            SelneNo.Rectangle area = new SelneNo.Rectangle(sourceRect.Left, outputArea.Top, outputArea.Width, outputArea.Height);
            ProcessOutput(area);
            outputArea.Offset(0, bufferedRowCount);
            if (outputArea.Bottom > sourceRect.Bottom) {
                outputArea = SelneNo.Rectangle.FromLeftTopRightBottom(outputArea.Left, outputArea.Top, outputArea.Right, sourceRect.Bottom);
            }
            bufferedRowCount = 0;
        }
    }
    private void ProcessOutput(SelneNo.Rectangle area) {
        // A region-based buffer is sent one region at a time, each clipped to the requested area,
        // with empty intersections skipped. A plain array is passed whole.
        if (outputBuffer is RasterBuffer2<int>) {
            foreach (BufferRegion<int> region in ((RasterBuffer2<int>)outputBuffer).GetRegion(true)) {
                SelneNo.Rectangle part = SelneNo.Rectangle.Intersect(region.Bounds, area);
                if (!part.IsEmpty && part.Width > 0 && part.Height > 0) {
                    loader.Process(part, region.Data, part.Location, new SelneNo.Point(part.Right, part.Bottom));
                }
            }
        } else {
            loader.Process(area, (int[])outputBuffer, area.Location, new SelneNo.Point(area.Right, area.Bottom));
        }
    }
    /// <summary>
    /// Uses the Floyd–Steinberg weights for each channel's error: 7/16 goes right, 3/16 below-left,
    /// 5/16 below and 1/16 below-right. With transparency on, a pixel is left untouched if it or
    /// any of its four neighbours equals the transparent value.
    /// </summary>
    private void DiffuseErrors(int[] current, int[] next) {
        for (int i = 1; i < Width() + 1; i++) {
            int pixel = current[i];
            int right = current[i + 1];
            int belowLeft = next[i - 1];
            int below = next[i];
            int belowRight = next[i + 1];
            if (!hasTransparency || pixel != transparentIndex && right != transparentIndex && belowLeft != transparentIndex && below != transparentIndex && belowRight != transparentIndex) {
                int quantized = paletteEntries[palette.GetNearestColorIndex(pixel)];
                quantized = MapIndex(quantized);
                int quantizedRed = quantized >> 16 & 255;
                int quantizedGreen = quantized >> 8 & 255;
                int quantizedBlue = quantized & 255;
                int pixelRed = pixel >> 16 & 255;
                int pixelGreen = pixel >> 8 & 255;
                int pixelBlue = pixel & 255;
                // Example: red 200 quantized to 160 gives an error of 40 / 16 = 2.5. A right
                // neighbour with red 100 then becomes 100 + 7 × 2.5 = 117.5, truncated to 117.
                double errorRed = (pixelRed - quantizedRed) / 16d;
                double errorGreen = (pixelGreen - quantizedGreen) / 16d;
                double errorBlue = (pixelBlue - quantizedBlue) / 16d;
                current[i] = quantized;
                int rightRed = Clamp((int)((right >> 16 & 255) + 7d * errorRed));
                int rightGreen = Clamp((int)((right >> 8 & 255) + 7d * errorGreen));
                int rightBlue = Clamp((int)((right & 255) + 7d * errorBlue));
                // Each updated neighbour is forced fully opaque and passed through MapIndex. The
                // right neighbour is read back as pixel on the next iteration, so error
                // accumulates along the row.
                current[i + 1] = MapIndex(-16777216 | rightRed << 16 | rightGreen << 8 | rightBlue);
                int belowLeftRed = Clamp((int)((belowLeft >> 16 & 255) + 3d * errorRed));
                int belowLeftGreen = Clamp((int)((belowLeft >> 8 & 255) + 3d * errorGreen));
                int belowLeftBlue = Clamp((int)((belowLeft & 255) + 3d * errorBlue));
                next[i - 1] = MapIndex(-16777216 | belowLeftRed << 16 | belowLeftGreen << 8 | belowLeftBlue);
                int belowRed = Clamp((int)((below >> 16 & 255) + 5d * errorRed));
                int belowGreen = Clamp((int)((below >> 8 & 255) + 5d * errorGreen));
                int belowBlue = Clamp((int)((below & 255) + 5d * errorBlue));
                next[i] = MapIndex(-16777216 | belowRed << 16 | belowGreen << 8 | belowBlue);
                int belowRightRed = Clamp((int)((belowRight >> 16 & 255) + errorRed));
                int belowRightGreen = Clamp((int)((belowRight >> 8 & 255) + errorGreen));
                int belowRightBlue = Clamp((int)((belowRight & 255) + errorBlue));
                next[i + 1] = MapIndex(-16777216 | belowRightRed << 16 | belowRightGreen << 8 | belowRightBlue);
            }
        }
    }
    /// <summary>
    /// Keeps each channel within 0–255 after the weighted error is added.
    /// </summary>
    private int Clamp(int value) {
        if (value > 255) {
            return 255;
        }
        if (value < 0) {
            return 0;
        }
        return value;
    }
}
internal sealed class FontSizeAdjustProperty : TokenResolver {
    private static NamedDictionary<ValueCodeBase> entries;
    /// <summary>
    /// The keyword table holds a single entry, mapping a string-table keyword to auae, the same
    /// value GetDefaultValue returns.
    /// </summary>
    static FontSizeAdjustProperty() {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.auae);
    }
    public FontSizeAdjustProperty() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string Name() {
        return StringTable.GetString(1522936267);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 KeyKind() {
        return CssProperty2.FontSizeAdjust;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsSupported() {
        return true;
    }
    public override ValueCodeBase GetDefaultValue() {
        return CssValues.CssValueSet.auae;
    }
    public override NamedDictionary<ValueCodeBase> GetEntries() {
        return entries;
    }
    public override ValueCodeBase ResolveToken(INodeTree tree, StyleResolver resolver) {
        ValueCodeBase value = base.ResolveToken(tree, resolver);
        // After base resolution, a numeric value with code 1 and a second code other than 23 must
        // have second code 1. Any other such numeric value is rejected with an error built from
        // its display form. Non-numeric values pass through unchanged.
        if (value.GetCode() == 1 && ((TypedRecord)(object)value).GetCode2() != 23) {
            NumericValue number = value as NumericValue;
            if (number != null && number.GetCode2() != 1) {
                throw ErrorFactory.azbg(number.FormatDisplay());
            }
        }
        return value;
    }
}
internal sealed class ColumnLabelFormatter : CounterFormatter {
    public ColumnLabelFormatter(CounterStyleDefinition definition) : base(definition) {
    }
    /// <summary>
    /// Non-positive values go to the style's fallback. Otherwise one symbol is chosen cyclically
    /// and repeated once per full pass through the list. Example: with three symbols, 5 gives index
    /// (5 - 1) % 3 = 1 and repeat count 1, so the second symbol is written twice; 1 gives the first
    /// symbol once.
    /// </summary>
    public override string Format(int value) {
        if (value <= 0) {
            return GetStyle().ResolveStyle().Format(value);
        }
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        int symbolCount = GetStyle().GetSymbols().Count;
        int symbolIndex = (value - 1) % symbolCount;
        int repeatCount = (value - 1) / symbolCount;
        do {
            builder.Append(GetStyle().GetSymbols()[symbolIndex]);
            repeatCount--;
        } while (repeatCount >= 0);
        return builder.ToString();
    }
}
internal sealed class SingleElementProvider : ShapeGeneratorBase {
    public SingleElementProvider(ContentSplitter splitter) : base(splitter) {
    }
    /// <summary>
    /// Returns the given box as the single segment, whatever the size.
    /// </summary>
    public override LayoutBox[] GenerateSegments(float size, LayoutBox box) {
        return new LayoutBox[]{box};
    }
}
