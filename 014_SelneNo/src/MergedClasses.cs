/*
 * Groups small internal helpers that share no state. SegmentBinder turns a list of entries into
 * matchers. PointEnumerator walks every point of a sequence of rectangles, and RectangleTiler cuts
 * one rectangle into row-major tiles. WaveletTransform does one level of integer
 * average/difference decomposition of a 2D array and can rebuild it, while ZlibDecoder reads a
 * zlib-framed deflate buffer and optionally checks its Adler-32 trailer. The rest are data
 * holders, converters between enum values and lower-case names, a row reader for locked bitmap
 * memory, and a set backed by a dictionary.
 */
#pragma warning disable
#nullable disable

internal sealed class SegmentBinder : BaseHandler {
    /// <summary>
    /// Sizes the matcher array to the element count first, then fills it slot by slot in the same
    /// order. Any element that is not an EntryCollection stops the build with ArgumentError,
    /// leaving later slots unset.
    /// </summary>
    protected override void __ndeb5c9479187ebe07eaa5c47() {
        cjth = new Binding[cjtf.bffo().Count];
        for (int index = 0; index < cjtf.bffo().Count; index++) {
            EntryCollection entry = cjtf.bffo()[index] as EntryCollection;
            if (entry == null) {
                throw new ArgumentError(string.Format(StringDecoder.DecodeString(312504432), cjtf.bffl()));
            }
            cjth[index] = new LigatureMatcher(entry, cjtf);
        }
    }
}
/// <summary>
/// Flattens a sequence of rectangles into one point sequence by making a RectanglePointEnumerator
/// for each rectangle in turn.
/// </summary>
internal sealed class PointEnumerator : IPointCursor, System.Collections.Generic.IEnumerator<SelneNo.Point>, System.Collections.IEnumerator, System.IDisposable {
    private readonly System.Collections.Generic.IEnumerator<SelneNo.Rectangle> rectangles;
    /// <summary>
    /// Null before the first MoveNext and after Reset, so the coordinate getters report -1 in that
    /// state.
    /// </summary>
    private RectanglePointEnumerator currentRectangle;
    public PointEnumerator(System.Collections.Generic.IEnumerator<SelneNo.Rectangle> rectangles) {
        this.rectangles = rectangles;
    }
    public SelneNo.Point Current {
        get {
            int x = GetCurrentX();
            int y = GetCurrentY();
            return new SelneNo.Point(x, y);
        }
    }
    System.Object System.Collections.IEnumerator.Current {
        get {
            return Current;
        }
    }
    [System.Runtime.CompilerServices.SpecialName]
    public int GetCurrentX() {
        if (currentRectangle == null) {
            return -1;
        }
        int x = currentRectangle.GetCurrentX();
        return x;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public int GetCurrentY() {
        if (currentRectangle == null) {
            return -1;
        }
        int y = currentRectangle.GetCurrentY();
        return y;
    }
    /// <summary>
    /// Disposes only the outer rectangle enumerator, because the per-rectangle enumerators are
    /// created here and nothing else holds them.
    /// </summary>
    public void Dispose() {
        rectangles.Dispose();
    }
    public bool MoveNext() {
        // Stays on the current rectangle while it still has points. Otherwise it moves through the
        // remaining rectangles and skips any whose enumerator yields nothing at first MoveNext, so
        // empty rectangles never produce a point.
        if (currentRectangle == null || !currentRectangle.MoveNext()) {
            while (rectangles.MoveNext()) {
                currentRectangle = new RectanglePointEnumerator(rectangles.Current);
                if (currentRectangle.MoveNext()) {
                    return true;
                }
            }
            return false;
        } else {
            return true;
        }
    }
    public void Reset() {
        rectangles.Reset();
        currentRectangle = null;
    }
}
/// <summary>
/// Holds a list of complex samples; the constructor marks the instance hidden through
/// SetHidden(true).
/// </summary>
internal sealed class ComplexBuffer : FourierTransformBase, IHandleWriter, IToggleState {
    public ComplexBuffer(System.Collections.Generic.IList<SelneNo.ImageFilters.ComplexUtils.Complex> samples) : base(samples) {
        SetHidden(true);
    }
    public void __n0f9d032bedee3919c8de356a(System.Collections.Generic.IList<long> values, int offset) {
        int i;
        // Copies as many values as both sides allow, starting at offset. For example, 10 values
        // with offset 3 and 5 samples give count = min(7, 5) = 5, reading values[3] through
        // values[7]. If offset exceeds the value count, the count goes negative and the loops copy
        // nothing.
        int count = System.Math.Min(values.Count - offset, Samples.Count);
        System.Collections.Generic.IList<SelneNo.ImageFilters.ComplexUtils.Complex> target = Samples;
        // A long[] is indexed directly as an array; every other IList goes through the interface
        // indexer. Both paths produce the same samples.
        if (values is long[]) {
            long[] array = (long[])values;
            for (i = 0; i < count; i++) {
                target[i] = PixelToComplexConverter.ColorToComplexWide(array[i + offset]);
            }
        } else {
            for (int j = 0; j < count; j++) {
                target[j] = PixelToComplexConverter.ColorToComplexWide(values[j + offset]);
            }
        }
    }
}
internal sealed class ElementList2 : NamedRecord {
    private IndexTable3 header;
    private System.Collections.Generic.List<IndexedSegment> items;
    public IndexTable3 GetHeader() {
        return header;
    }
    public int GetCount() {
        return items.Count;
    }
    /// <summary>
    /// Returns a new array, so callers can change it without touching the internal list.
    /// </summary>
    public IndexedSegment[] GetItemArray() {
        return items.ToArray();
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override string __nd0c16804cceaaf90fd091a74() {
        return StringDecoder.DecodeString(312505705);
    }
}
internal class BitmapDataAccessor {
    protected System.Drawing.Imaging.BitmapData bitmapData;
    public BitmapDataAccessor(System.Drawing.Imaging.BitmapData bitmapData) {
        this.bitmapData = bitmapData;
    }
    /// <summary>
    /// Copies exactly one stride of bytes for the given row. That includes any padding after the
    /// last pixel, so the result can be longer than width times bytes per pixel.
    /// </summary>
    public byte[] GetRowBytes(int row) {
        byte[] buffer = new byte[GetStride()];
        // The row offset is multiplied in 64-bit arithmetic before it is added to Scan0. For
        // example, row 3 with stride 1024 starts 3072 bytes past Scan0.
        System.Runtime.InteropServices.Marshal.Copy(new System.IntPtr(GetScan0().ToInt64() + (long)row * GetStride()), buffer, 0, GetStride());
        return buffer;
    }
    public int GetWidth() {
        return bitmapData.Width;
    }
    public int GetHeight() {
        return bitmapData.Height;
    }
    public int GetStride() {
        return bitmapData.Stride;
    }
    protected System.IntPtr GetScan0() {
        return bitmapData.Scan0;
    }
}
/// <summary>
/// Immutable three-component float value tagged with PrimitiveKind.Vector3 through the base
/// constructor.
/// </summary>
internal sealed class Vector3 : ItemBase {
    private readonly float x;
    private readonly float y;
    private readonly float z;
    public Vector3(float x, float y, float z) : base(PrimitiveKind.Vector3) {
        this.x = x;
        this.y = y;
        this.z = z;
    }
    public float GetX() {
        return x;
    }
    public float GetY() {
        return y;
    }
    public float GetZ() {
        return z;
    }
    public override string ToString() {
        // Formats with SizedStyleKey.Culture rather than the thread culture, so the decimal
        // separator does not depend on the machine's settings.
        return string.Format(SizedStyleKey.Culture, StringDecoder.DecodeString(312638212), GetX(), GetY(), GetZ());
    }
}
/// <summary>
/// Maps each ScaleMode to one fixed name; TryParse uses the same decoded strings, so every encoded
/// name parses back to its value.
/// </summary>
internal sealed class ModeNameConverter : ValueConverter<ScaleMode> {
    public override string Encode(ScaleMode mode) {
        switch (mode) {
        case ScaleMode.None:
            return StringDecoder.DecodeString(312700363);
        case ScaleMode.Stretch:
            return StringDecoder.DecodeString(312698466);
        case ScaleMode.Uniform:
            return StringDecoder.DecodeString(312694573);
        case ScaleMode.UniformToFill:
            return StringDecoder.DecodeString(312698489);
        case ScaleMode.Center:
            return StringDecoder.DecodeString(312700380);
        case ScaleMode.Tile:
            return StringDecoder.DecodeString(312700369);
        case ScaleMode.Zoom:
            return StringDecoder.DecodeString(312700386);
        default:
            // Values outside the seven listed modes, such as a cast integer, are rejected with
            // ArgumentException.
            throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }
    public override bool TryParse(string text, out ScaleMode mode) {
        // The input is lower-cased before comparison, so matching ignores case only if the decoded
        // names are themselves lower case. A null text throws at this call.
        string value = text.ToLower();
        if (value == StringDecoder.DecodeString(312700363)) {
            mode = ScaleMode.None;
            return true;
        }
        if (value == StringDecoder.DecodeString(312698466)) {
            mode = ScaleMode.Stretch;
            return true;
        }
        if (value == StringDecoder.DecodeString(312694573)) {
            mode = ScaleMode.Uniform;
            return true;
        }
        if (value == StringDecoder.DecodeString(312698489)) {
            mode = ScaleMode.UniformToFill;
            return true;
        }
        if (value == StringDecoder.DecodeString(312700380)) {
            mode = ScaleMode.Center;
            return true;
        }
        if (value == StringDecoder.DecodeString(312700369)) {
            mode = ScaleMode.Tile;
            return true;
        }
        if (value == StringDecoder.DecodeString(312700386)) {
            mode = ScaleMode.Zoom;
            return true;
        }
        // Text that matches no name raises ArgumentException, so this method never returns false.
        throw new System.ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
/// <summary>
/// Works like the scale-mode converter for the eight FilterKind values: it encodes from a switch
/// and parses by lower-casing the text and comparing it with the same decoded names.
/// </summary>
internal sealed class KindNameConverter : ValueConverter<FilterKind> {
    public override string Encode(FilterKind kind) {
        switch (kind) {
        case FilterKind.None:
            return StringDecoder.DecodeString(312694644);
        case FilterKind.Sharpen:
            return StringDecoder.DecodeString(312694535);
        case FilterKind.Blur:
            return StringDecoder.DecodeString(312694553);
        case FilterKind.Emboss:
            return StringDecoder.DecodeString(312694573);
        case FilterKind.Edge:
            return StringDecoder.DecodeString(312694590);
        case FilterKind.Smooth:
            return StringDecoder.DecodeString(312694578);
        case FilterKind.Median:
            return StringDecoder.DecodeString(312694468);
        case FilterKind.Gaussian:
            return StringDecoder.DecodeString(312694487);
        default:
            throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }
    public override bool TryParse(string text, out FilterKind kind) {
        string value = text.ToLower();
        if (value == StringDecoder.DecodeString(312694644)) {
            kind = FilterKind.None;
            return true;
        }
        if (value == StringDecoder.DecodeString(312694535)) {
            kind = FilterKind.Sharpen;
            return true;
        }
        if (value == StringDecoder.DecodeString(312694553)) {
            kind = FilterKind.Blur;
            return true;
        }
        if (value == StringDecoder.DecodeString(312694573)) {
            kind = FilterKind.Emboss;
            return true;
        }
        if (value == StringDecoder.DecodeString(312694590)) {
            kind = FilterKind.Edge;
            return true;
        }
        if (value == StringDecoder.DecodeString(312694578)) {
            kind = FilterKind.Smooth;
            return true;
        }
        if (value == StringDecoder.DecodeString(312694468)) {
            kind = FilterKind.Median;
            return true;
        }
        if (value == StringDecoder.DecodeString(312694487)) {
            kind = FilterKind.Gaussian;
            return true;
        }
        // Unmatched text throws here too, so a false return never reaches callers.
        throw new System.ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
/// <summary>
/// Stores two glyph entries behind object-typed accessors. Each setter casts its argument, so a
/// value that is not an IGlyphEntry throws InvalidCastException, while null is stored as is.
/// </summary>
internal class PairedSlot : ValueSlotBase {
    private IGlyphEntry slotA;
    private IGlyphEntry slotB;
    [System.Runtime.CompilerServices.SpecialName]
    public override System.Object GetSlotA() {
        return slotA;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override void __n4b0899364cedcece710a8cc7(System.Object value) {
        slotA = (IGlyphEntry)value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override System.Object GetSlotB() {
        return slotB;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override void SetSlotB(System.Object value) {
        slotB = (IGlyphEntry)value;
    }
}
/// <summary>
/// Yields tiles row by row, left to right, and clips the last column and row to the bounds. For
/// example, bounds 10×5 at the origin with 4×4 tiles give (0,0,4,4), (4,0,4,4), (8,0,2,4), then
/// (0,4,4,1), (4,4,4,1), (8,4,2,1), and then false.
/// </summary>
internal sealed class RectangleTiler {
    private readonly SelneNo.Rectangle bounds;
    private readonly int tileWidth;
    private readonly int tileHeight;
    private int currentX;
    private int currentY;
    /// <summary>
    /// Default rectangle until MoveNextTile first returns true.
    /// </summary>
    private SelneNo.Rectangle currentTile;
    public RectangleTiler(SelneNo.Rectangle bounds, int tileWidth, int tileHeight) {
        this.bounds = bounds;
        this.tileWidth = tileWidth;
        this.tileHeight = tileHeight;
        currentX = bounds.X;
        currentY = bounds.Y;
    }
    public SelneNo.Rectangle GetCurrentTile() {
        return currentTile;
    }
    public bool MoveNextTile() {
        // Once X has passed the right edge, moves down by the height of the row just emitted,
        // clipped so the step never goes past the bottom.
        if (currentX >= bounds.Right) {
            currentX = bounds.X;
            int height = System.Math.Min(bounds.Bottom - currentY, tileHeight);
            currentY += height;
        }
        // Reaching or passing the bottom edge ends the walk; later calls keep returning false.
        if (currentY < bounds.Bottom) {
            int width = System.Math.Min(bounds.Right - currentX, tileWidth);
            int height = System.Math.Min(bounds.Bottom - currentY, tileHeight);
            currentTile = new SelneNo.Rectangle(currentX, currentY, width, height);
            currentX += width;
            return true;
        }
        return false;
    }
}
/// <summary>
/// Each Split halves a row or column into pairwise averages and half-differences, and each Merge
/// rebuilds the pair as average plus difference and average minus difference.
/// </summary>
internal sealed class WaveletTransform {
    internal WaveletTransform NextLevel;
    private readonly int width;
    private readonly int height;
    /// <summary>
    /// The four bands share one size, ceil(height/2) by ceil(width/2). SetBand enforces this
    /// against lowLow.
    /// </summary>
    private int[,] lowLow = new int[0, 0];
    private int[,] lowHigh = new int[0, 0];
    private int[,] highLow = new int[0, 0];
    private int[,] highHigh = new int[0, 0];
    internal WaveletTransform(int[,] source) {
        // The first array dimension is rows and the second is columns, and all helpers below use
        // the same order.
        width = source.GetLength(1);
        height = source.GetLength(0);
        AllocateBands(HalfCeiling(source.GetLength(1)), HalfCeiling(source.GetLength(0)));
        Decompose(source);
    }
    protected internal int[,] Reconstruct() {
        int column, row;
        int bandWidth = lowLow.GetLength(1);
        int bandHeight = lowLow.GetLength(0);
        // Reverses Decompose in the opposite order: columns are merged first into two half-width
        // arrays, then rows. Merged rows are 2·bandWidth long, and SetRow keeps only the first
        // width values, which drops the padding an odd width added.
        int[,] low = new int[bandHeight * 2, bandWidth];
        int[,] high = new int[bandHeight * 2, bandWidth];
        for (column = 0; column < lowLow.GetLength(1); column++) {
            int[] merged = Merge(GetColumn(lowLow, column), GetColumn(lowHigh, column));
            SetColumn(low, column, merged);
            merged = Merge(GetColumn(highLow, column), GetColumn(highHigh, column));
            SetColumn(high, column, merged);
        }
        int[,] result = new int[height, width];
        // Only the first height merged rows are used, so a row added for an odd height is
        // discarded.
        for (row = 0; row < height; row++) {
            int[] merged = Merge(GetRow(low, row), GetRow(high, row));
            SetRow(result, row, merged);
        }
        return result;
    }
    /// <summary>
    /// Returns the band array itself, not a copy, so changes to it are seen by Reconstruct.
    /// </summary>
    protected internal int[,] GetBand(string name) {
        if (name == StringDecoder.DecodeString(312594904)) {
            return lowLow;
        }
        if (name == StringDecoder.DecodeString(312930057)) {
            return lowHigh;
        }
        if (name == StringDecoder.DecodeString(312930078)) {
            return highLow;
        }
        if (name == StringDecoder.DecodeString(312930071)) {
            return highHigh;
        }
        // Any name outside the four band names throws.
        throw new SelneNo.CoreExceptions.DigitalSignatureException(StringDecoder.DecodeString(312930092) + name);
    }
    protected internal void SetBand(int[,] band, string name) {
        // A replacement must match the current band size exactly, or Reconstruct would merge
        // columns of different lengths.
        if (band.GetLength(0) != lowLow.GetLength(0) || band.GetLength(1) != lowLow.GetLength(1)) {
            throw new SelneNo.CoreExceptions.DigitalSignatureException(StringDecoder.DecodeString(312930096));
        }
        if (name == StringDecoder.DecodeString(312594904)) {
            lowLow = band;
        } else if (name == StringDecoder.DecodeString(312930057)) {
            lowHigh = band;
        } else if (name == StringDecoder.DecodeString(312930078)) {
            highLow = band;
        } else if (name == StringDecoder.DecodeString(312930071)) {
            highHigh = band;
        } else {
            throw new SelneNo.CoreExceptions.DigitalSignatureException(StringDecoder.DecodeString(312930092) + name);
        }
    }
    private void AllocateBands(int bandWidth, int bandHeight) {
        highHigh = new int[bandHeight, bandWidth];
        highLow = new int[bandHeight, bandWidth];
        lowHigh = new int[bandHeight, bandWidth];
        lowLow = new int[bandHeight, bandWidth];
    }
    /// <summary>
    /// Splits every row first into half-width low and high arrays, then splits each of their
    /// columns into the four bands. Reconstruct depends on this order.
    /// </summary>
    private void Decompose(int[,] source) {
        int column, row;
        int sourceWidth = source.GetLength(1);
        int sourceHeight = source.GetLength(0);
        int[,] low = new int[sourceHeight, HalfCeiling(sourceWidth)];
        int[,] high = new int[sourceHeight, HalfCeiling(sourceWidth)];
        for (row = 0; row < sourceHeight; row++) {
            int[] averages, differences;
            Split(GetRow(source, row), out averages, out differences);
            SetRow(low, row, averages);
            SetRow(high, row, differences);
        }
        for (column = 0; column < low.GetLength(1); column++) {
            int[] averages;
            int[] differences;
            Split(GetColumn(low, column), out averages, out differences);
            SetColumn(lowLow, column, averages);
            SetColumn(lowHigh, column, differences);
            Split(GetColumn(high, column), out averages, out differences);
            SetColumn(highLow, column, averages);
            SetColumn(highHigh, column, differences);
        }
    }
    private int[] Merge(int[] averages, int[] differences) {
        // Both halves must have equal length, since each pair of outputs needs one average and one
        // difference.
        if (averages.Length != differences.Length) {
            throw new SelneNo.CoreExceptions.DigitalSignatureException(StringDecoder.DecodeString(312930000));
        }
        int[] result = new int[averages.Length * 2];
        for (int i = 0; i < averages.Length; i++) {
            result[2 * i] = averages[i] + differences[i];
            result[2 * i + 1] = averages[i] - differences[i];
        }
        return result;
    }
    /// <summary>
    /// Integer division truncates, so an odd pair sum loses information. For example, 5 and 2 give
    /// average 3 and difference 1, which merge back to 4 and 2, while 5 and 3 give 4 and 1 and
    /// return exactly.
    /// </summary>
    private void Split(int[] values, out int[] averages, out int[] differences) {
        int length = HalfCeiling(values.Length);
        averages = new int[length];
        differences = new int[length];
        for (int i = 0; i < length; i++) {
            // For an odd-length input the last value is paired with itself, giving a difference of
            // 0.
            int next = 2 * i + 1 >= values.Length ? values[2 * i] : values[2 * i + 1];
            averages[i] += (values[2 * i] + next) / 2;
            differences[i] += (values[2 * i] - next) / 2;
        }
    }
    private int[] GetRow(int[,] matrix, int row) {
        int columns = matrix.GetLength(1);
        int[] result = new int[columns];
        for (int i = 0; i < columns; i++) {
            result[i] = matrix[row, i];
        }
        return result;
    }
    private void SetRow(int[,] matrix, int row, int[] values) {
        int columns = matrix.GetLength(1);
        // Longer inputs are allowed and their extra trailing values are ignored; shorter ones
        // throw.
        if (values.Length < columns) {
            throw new SelneNo.CoreExceptions.DigitalSignatureException(StringDecoder.DecodeString(312929965));
        }
        for (int i = 0; i < columns; i++) {
            matrix[row, i] = values[i];
        }
    }
    private int[] GetColumn(int[,] matrix, int column) {
        int rows = matrix.GetLength(0);
        int[] result = new int[rows];
        for (int i = 0; i < rows; i++) {
            result[i] = matrix[i, column];
        }
        return result;
    }
    private void SetColumn(int[,] matrix, int column, int[] values) {
        int rows = matrix.GetLength(0);
        if (values.Length < rows) {
            throw new SelneNo.CoreExceptions.DigitalSignatureException(StringDecoder.DecodeString(312929965));
        }
        for (int i = 0; i < rows; i++) {
            matrix[i, column] = values[i];
        }
    }
    /// <summary>
    /// Rounds up, so 5 gives 3 and 4 gives 2. A trailing odd element therefore keeps its own slot.
    /// </summary>
    private int HalfCeiling(int value) {
        return (int)System.Math.Ceiling(value / 2.0);
    }
}
/// <summary>
/// Decodes one buffer per Decompress call. The stream and decoder fields are replaced on every
/// call, and the checksum field is reset to 1 each time a header is read.
/// </summary>
internal sealed class ZlibDecoder {
    private readonly IBufferFactory bufferFactory;
    private readonly bool hasHeader;
    private SelneNo.StreamContainer stream;
    private uint checksum;
    private DeflateDecoder decoder;
    private bool finalBlock;
    private byte[] headerBuffer = new byte[4];
    private bool firstBlockAllowed = true;
    public ZlibDecoder(IBufferFactory bufferFactory, bool hasHeader) {
        this.bufferFactory = bufferFactory;
        this.hasHeader = hasHeader;
    }
    public bool IsFinalBlock() {
        return finalBlock;
    }
    public bool IsFirstBlockAllowed() {
        return firstBlockAllowed;
    }
    public ResultInfo Decompress(System.Collections.Generic.IList<byte> output, int start, int end, bool verifyChecksum) {
        RecoveryInfo buffer = bufferFactory.Create();
        // When the factory reports a nonzero Owner, nothing is decoded: the result is marked
        // invalid and carries abar.
        if (buffer.Owner != 0) {
            return new ResultInfo() {
                IsValid = false,
                awmo = buffer.abar
            };
        }
        // The container wraps the first abap bytes of abao and is disposed when this block exits,
        // so the stream field must not be used after Decompress returns.
        using (SelneNo.StreamContainer container = new SelneNo.StreamContainer(new System.IO.MemoryStream(buffer.abao, 0, buffer.abap), true)) {
            stream = container;
            decoder = new DeflateDecoder(stream);
            decoder.Reset();
            ResultInfo result;
            if (hasHeader) {
                result = DecodeWithHeader(output, start, end, verifyChecksum);
            } else {
                result = DecodeRaw(output, start, end);
            }
            return result;
        }
    }
    private ResultInfo DecodeWithHeader(System.Collections.Generic.IList<byte> output, int start, int end, bool verifyChecksum) {
        byte method;
        byte info;
        byte finalFlag;
        checksum = 1u;
        if (stream.Read(headerBuffer, 0, 2) != 2) {
            throw new System.IO.EndOfStreamException(StringDecoder.DecodeString(312532167));
        }
        byte cmf = headerBuffer[0];
        // The low nibble of the first header byte selects the method, and the high nibble is the
        // window field, which is checked against 7 for deflate.
        method = (byte)(cmf & 15);
        info = (byte)((cmf & 240) >> 4);
        byte flags = headerBuffer[1];
        finalFlag = (byte)((flags & 32) >> 5);
        // Standard zlib header check: the two header bytes read as a big-endian 16-bit number must
        // be a multiple of 31.
        if ((cmf << 8 | flags) % 31 != 0) {
            throw new SelneNo.CoreExceptions.Compressors.DeflateCompressorException(StringDecoder.DecodeString(312532194));
        }
        finalBlock = finalFlag > 0;
        if (finalBlock) {
            // When the flag bit is set, it is accepted only while firstBlockAllowed is true.
            if (!firstBlockAllowed) {
                throw new System.NotSupportedException(StringDecoder.DecodeString(312532125));
            }
        }
        BlockType2 blockType = (BlockType2)method;
        int decodedEnd;
        ResultInfo result;
        switch (blockType) {
        case BlockType2.Deflate:
            if (info > 7) {
                throw new SelneNo.CoreExceptions.Compressors.DeflateCompressorException(StringDecoder.DecodeString(312532148));
            }
            // Decodes at most end - start bytes into output from start. decodedEnd is the absolute
            // index, so the byte count is decodedEnd - start.
            decodedEnd = decoder.DecodeAll(output, start, end - start);
            if (decoder.HasMoreBlocks()) {
                // Adler-32 starts from 1, which was set above, and covers only the bytes written
                // by this call.
                checksum = Adler32Checksum.ComputeAdler32(checksum, output, start, decodedEnd - start);
                result = new ResultInfo();
                result.Code = decodedEnd - start;
                if (verifyChecksum) {
                    if (stream.Read(headerBuffer, 0, 4) != 4) {
                        throw new System.IO.EndOfStreamException(StringDecoder.DecodeString(312532093));
                    }
                    // The trailer stores the checksum big-endian, so headerBuffer[0] holds bits
                    // 24–31 and headerBuffer[3] holds bits 0–7. Any byte that differs throws.
                    if ((checksum & 255u) != headerBuffer[3] || (checksum >> 8 & 255u) != headerBuffer[2] || (checksum >> 16 & 255u) != headerBuffer[1] || (checksum >> 24 & 255u) != headerBuffer[0]) {
                        throw new SelneNo.CoreExceptions.Compressors.DeflateCompressorException(StringDecoder.DecodeString(312532015));
                    }
                    result.IsValid = true;
                } else {
                    result.IsValid = true;
                }
            } else {
                // When the decoder reports no more blocks, the result is invalid and carries no
                // byte count, and no checksum is read.
                result = new ResultInfo();
                result.IsValid = false;
            }
            break;
        case BlockType2.Reserved:
            throw new System.NotSupportedException(StringDecoder.DecodeString(312532021));
        default:
            throw new SelneNo.CoreExceptions.Compressors.DeflateCompressorException(StringDecoder.DecodeString(312532965));
        }
        return result;
    }
    /// <summary>
    /// Without a header there is no checksum, so any decode that does not throw is reported as
    /// valid along with its byte count.
    /// </summary>
    private ResultInfo DecodeRaw(System.Collections.Generic.IList<byte> output, int start, int end) {
        return new ResultInfo {
            Code = decoder.DecodeAll(output, start, end - start),
            IsValid = true
        };
    }
}
/// <summary>
/// Set semantics built on dictionary keys; the stored int value is never read.
/// </summary>
internal sealed class UniqueCollection<T> : System.Collections.Generic.ICollection<T>, System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable {
    private System.Collections.Generic.Dictionary<T, int> items = new System.Collections.Generic.Dictionary<T, int>();
    public UniqueCollection() {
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
        // Adding an item already present overwrites its entry, so Count stays the same and nothing
        // is thrown. A null key throws, as Dictionary requires.
        items[item] = 1;
    }
    public void Clear() {
        items.Clear();
    }
    public bool Contains(T item) {
        return items.ContainsKey(item);
    }
    public void CopyTo(T[] array, int arrayIndex) {
        items.Keys.CopyTo(array, arrayIndex);
    }
    public System.Collections.Generic.IEnumerator<T> GetEnumerator() {
        // Enumeration order is whatever the dictionary's key collection yields, not necessarily
        // the order in which items were added.
        return items.Keys.GetEnumerator();
    }
    public bool Remove(T item) {
        return items.Remove(item);
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }
}
