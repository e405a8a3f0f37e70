/*
 * A mix of small helpers for image and document handling. They include enum/string converters,
 * property bindings and equality-aware shape and page models. There is a PNG-style row predictor
 * encoder and row-based pixel decoders that undo per-channel deltas. Signature checks and readers
 * cover PSD linked resources and EPS hex previews, and a DjVu form chunk parses nested child
 * chunks lazily. A tridiagonal linear system solver is also included. The decoders share one
 * pattern: per-row accumulator state is reset in BeginRow and carried across successive
 * WritePixels/CopyPixels calls within a row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// Maps each AbsoluteFontSize value to one string table entry and back; ToString and TryParse use
/// the same eight ids, so a value written by ToString parses back to itself.
/// </summary>
internal sealed class AbsoluteFontSizeConverter : EnumConverterBase<Aspose.Css.Model.Type.AbsoluteFontSize> {
    public AbsoluteFontSizeConverter() {}
    public override string ToString(Aspose.Css.Model.Type.AbsoluteFontSize value) {
        switch (value) {
            case Aspose.Css.Model.Type.AbsoluteFontSize.XxSmall:
                return StringTable.GetString(1522928531);
            case Aspose.Css.Model.Type.AbsoluteFontSize.XSmall:
                return StringTable.GetString(1522928512);
            case Aspose.Css.Model.Type.AbsoluteFontSize.Small:
                return StringTable.GetString(1522928246);
            case Aspose.Css.Model.Type.AbsoluteFontSize.Medium:
                return StringTable.GetString(1522928250);
            case Aspose.Css.Model.Type.AbsoluteFontSize.Large:
                return StringTable.GetString(1522928233);
            case Aspose.Css.Model.Type.AbsoluteFontSize.XLarge:
                return StringTable.GetString(1522928221);
            case Aspose.Css.Model.Type.AbsoluteFontSize.XxLarge:
                return StringTable.GetString(1522928195);
            case Aspose.Css.Model.Type.AbsoluteFontSize.XxxLarge:
                return StringTable.GetString(1522928176);
            default:
                throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }
    /// <summary>
    /// The input is lower-cased before it is compared with the table strings. Text that matches
    /// none of them throws ArgumentException, and a null text throws NullReferenceException from
    /// ToLower.
    /// </summary>
    public override bool TryParse(string text, out Aspose.Css.Model.Type.AbsoluteFontSize value) {
        string lower = text.ToLower();
        if (lower == StringTable.GetString(1522928531)) {
            value = Aspose.Css.Model.Type.AbsoluteFontSize.XxSmall;
            return true;
        }
        if (lower == StringTable.GetString(1522928512)) {
            value = Aspose.Css.Model.Type.AbsoluteFontSize.XSmall;
            return true;
        }
        if (lower == StringTable.GetString(1522928246)) {
            value = Aspose.Css.Model.Type.AbsoluteFontSize.Small;
            return true;
        }
        if (lower == StringTable.GetString(1522928250)) {
            value = Aspose.Css.Model.Type.AbsoluteFontSize.Medium;
            return true;
        }
        if (lower == StringTable.GetString(1522928233)) {
            value = Aspose.Css.Model.Type.AbsoluteFontSize.Large;
            return true;
        }
        if (lower == StringTable.GetString(1522928221)) {
            value = Aspose.Css.Model.Type.AbsoluteFontSize.XLarge;
            return true;
        }
        if (lower == StringTable.GetString(1522928195)) {
            value = Aspose.Css.Model.Type.AbsoluteFontSize.XxLarge;
            return true;
        }
        if (lower == StringTable.GetString(1522928176)) {
            value = Aspose.Css.Model.Type.AbsoluteFontSize.XxxLarge;
            return true;
        }
        throw new System.ArgumentException(StringTable.GetString(1522928160));
    }
}
internal abstract class TextOutputBase {
    protected TextOutputBase() {}
    /// <summary>
    /// Returns an empty string whatever node is passed; the builder is never appended to.
    /// </summary>
    public string BuildEmptyText(BytePatternNode node) {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        return builder.ToString();
    }
}
internal sealed partial class CssValueHolder : StyleValueBase {
    private readonly CssLength length;
    private readonly Aspose.Css.Model.Type.VoiceBalance voiceBalance;
    internal static CssValueHolder Create(ValueCodeBase value) {
        return new CssValueHolder(value);
    }
    /// <summary>
    /// A null length is what marks the holder as unset; GetValue55 then returns null as well.
    /// </summary>
    public bool IsUnset() {
        return length == null;
    }
    public CssMeasure GetValue55() {
        return length;
    }
    public Aspose.Css.Model.Type.VoiceBalance GetVoiceBalance() {
        return voiceBalance;
    }
}
internal class CurveShape2 : PenRendererBase, IGraphicsRenderer {
    private SelneNo.PointF[] points;
    private float tension;
    public CurveShape2() {}
    public SelneNo.PointF[] GetPoints() {
        return points;
    }
    public void SetPoints(SelneNo.PointF[] value) {
        points = value;
    }
    public float GetTension() {
        return tension;
    }
    public void SetTension(float value) {
        tension = value;
    }
    /// <summary>
    /// The clip bounds come from the inflated bounds of the point path in the unit reported by
    /// GetUnit, so the stroke width around the curve is covered.
    /// </summary>
    public override SelneNo.Rectangle GetClipBounds(System.Drawing.Graphics graphics) {
        return RasterRenderer.GetPathBoundsInflated(graphics, (System.Drawing.GraphicsUnit) GetUnit(), points);
    }
    /// <summary>
    /// The type test accepts subclasses of CurveShape2. EqualsCore then requires base equality,
    /// element-wise equal points and equal tension.
    /// </summary>
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if ((object) (this) == obj) {
            return true;
        }
        return obj is CurveShape2 other && EqualsCore(other);
    }
    /// <summary>
    /// Combines the base hash, the point array hash and the tension hash with the usual
    /// multiply-by-397 XOR pattern, matching the fields that EqualsCore compares.
    /// </summary>
    public override int GetHashCode() {
        return (base.GetHashCode() * 397 ^ ArrayHelper.GetArrayHashCode(points)) * 397 ^ tension.GetHashCode();
    }
    /// <summary>
    /// Builds a path figure of cubic Bézier segments and strokes it with the current pen on the
    /// canvas of the given graphics.
    /// </summary>
    public void Render(SelneNo.Graphics graphics) {
        System.Drawing.PointF[] drawingPoints = GraphicsConversions.ToDrawing(GetPoints());
        Aspose.Rendering.GarmenixPathFigure figure = new Aspose.Rendering.GarmenixPathFigure();
        // Points are consumed three at a time, one segment per triple; i + 2 is indexed, so a
        // point count that isn't a multiple of three throws IndexOutOfRangeException on the last
        // partial group.
        for (int count = points.Length, i = 0; i < count; i += 3) {
            BezierNode node = new BezierNode(new BezierSegment3(drawingPoints[i], drawingPoints[i + 1], drawingPoints[i + 2]));
            figure.AddChild(node);
        }
        PathFigureRenderer.StrokeFigure(figure, GetPen(), graphics.GetCanvas());
    }
    /// <summary>
    /// The GDI+ path draws a cardinal spline through the points using the stored tension. This
    /// differs from Render, which treats the points as Bézier triples.
    /// </summary>
    protected override void DrawWithPen(SelneNo.RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Pen pen) {
        graphics.DrawCurve(pen, SelneNo.Extensions.PointExtensions.ToGdiPoints(points), tension);
    }
    private bool EqualsCore(CurveShape2 other) {
        return base.Equals((object) (other)) && ArrayHelper2.ArrayEquals<SelneNo.PointF>(points, other.points) && tension.Equals(other.tension);
    }
}
/// <summary>
/// Encodes raw rows with PNG predictor filters. Each output row is one filter-type byte (0 to 4)
/// followed by the filtered bytes. The neighbour values come from the unfiltered current and
/// previous rows.
/// </summary>
internal sealed class PngPredictorEncoder {
    private int rowLength;
    private int bytesPerPixel;
    private byte[] currentRow;
    private byte[] previousRow;
    private int colors;
    private int columns;
    private int bitsPerComponent;
    private CompressionMode3 mode;
    private CompressionMode3 rowMode;
    /// <summary>
    /// Parameters are validated before being stored, so an invalid colors or bitsPerComponent value
    /// throws and no instance is created.
    /// </summary>
    public PngPredictorEncoder(CompressionMode3 mode, int colors, int columns, int bitsPerComponent) {
        ValidateParameters(colors, bitsPerComponent);
        this.colors = colors;
        this.columns = columns;
        this.bitsPerComponent = bitsPerComponent;
        this.mode = mode;
    }
    public System.IO.Stream Encode(System.IO.Stream input) {
        // The capacity estimate is the input length plus roughly one byte per row. For example, 3
        // colors and 100 columns on a 3000-byte input give 3000 + round(3000 / 300) = 3010.
        System.IO.Stream output = StreamUtils.CreateStream((long)(input.Length + System.Math.Round((double)input.Length / (double)(colors * columns))), false);
        input.Position = 0L;
        output.Position = 0L;
        // Bytes per pixel round up and never drop below 1. For example, 3 colors at 8 bits give
        // (24 + 7) / 8 = 3, while 1 color at 1 bit gives (1 + 7) / 8 = 1.
        bytesPerPixel = System.Math.Max(1, (colors * bitsPerComponent + 7) / 8);
        // Row length rounds the total bits per row up to whole bytes. For example, 1 color at 1
        // bit and 10 columns give (10 + 7) / 8 = 2.
        rowLength = (colors * bitsPerComponent * columns + 7) / 8;
        currentRow = new byte[rowLength];
        previousRow = new byte[rowLength];
        byte[] encoded = new byte[rowLength];
        int i, read;
        // A final short read still gets a filter byte and only the bytes actually read.
        // previousRow starts zeroed, so the first row's Up, Average and Paeth filters see zeros
        // above.
        while ((read = input.Read(currentRow, 0, rowLength)) > 0) {
            // In optimum mode the filter is chosen again for every row; otherwise the fixed mode
            // is used for all rows.
            rowMode = mode == CompressionMode3.PngOptimum ? SelectBestFilter() : mode;
            for (i = 0; i < read; i++) {
                encoded[i] = ApplyFilter(rowMode, currentRow[i], i);
            }
            // The unfiltered bytes are saved as the next row's "above" values. This must happen
            // after filtering, because the filters still read the old previousRow.
            System.Array.Copy(currentRow, previousRow, read);
            // GetFilterTypeByte throws ArgumentException for any mode other than the five PNG
            // filters.
            output.WriteByte(GetFilterTypeByte(rowMode));
            output.Write(encoded, 0, read);
        }
        return output;
    }
    private static byte GetFilterTypeByte(CompressionMode3 filter) {
        switch (filter) {
            case CompressionMode3.PngNone:
                return 0;
            case CompressionMode3.PngSub:
                return 1;
            case CompressionMode3.PngUp:
                return 2;
            case CompressionMode3.PngAverage:
                return 3;
            case CompressionMode3.PngPaeth:
                return 4;
            default:
                throw new System.ArgumentException(StringTable.GetString(1522553738));
        }
    }
    /// <summary>
    /// Picks the filter whose filtered row has the lowest mean byte value. A filter replaces best
    /// only when its mean is strictly lower, so on a tie the first candidate tried is kept.
    /// </summary>
    private CompressionMode3 SelectBestFilter() {
        CompressionMode3 best = CompressionMode3.Default;
        double bestAverage = double.PositiveInfinity;
        byte[] filtered = new byte[rowLength];
        // Candidates are the enum values in declared order from PngNone up to, but not including,
        // PngOptimum.
        for (CompressionMode3 candidate = CompressionMode3.PngNone; candidate != CompressionMode3.PngOptimum; candidate++) {
            for (int i = 0; i < rowLength; i++) {
                filtered[i] = currentRow[i];
            }
            // The copy only supplies each byte's own value; ApplyFilter reads its neighbours
            // directly from currentRow and previousRow.
            for (int i = 0; i < rowLength; i++) {
                filtered[i] = ApplyFilter(candidate, filtered[i], i);
            }
            double average = 0d;
            for (int i = 0; i < rowLength; i++) {
                average += filtered[i];
            }
            average /= rowLength;
            if (average < bestAverage) {
                best = candidate;
                bestAverage = average;
            }
        }
        return best;
    }
    /// <summary>
    /// Default is filtered exactly like PngAverage. Any mode without a case here, PngOptimum
    /// included, throws InvalidOperationException.
    /// </summary>
    private byte ApplyFilter(CompressionMode3 filter, int value, int index) {
        switch (filter) {
            case CompressionMode3.PngNone:
                return (byte) value;
            case CompressionMode3.Default:
                return FilterAverage(value, index);
            case CompressionMode3.PngSub:
                return FilterSub(value, index);
            case CompressionMode3.PngUp:
                return FilterUp(value, index);
            case CompressionMode3.PngAverage:
                return FilterAverage(value, index);
            case CompressionMode3.PngPaeth:
                return FilterPaeth(value, index);
            default:
                throw new System.InvalidOperationException(StringTable.GetString(1522553429));
        }
    }
    /// <summary>
    /// Bytes within the first pixel have no left neighbour and use 0.
    /// </summary>
    private byte FilterSub(int value, int index) {
        int left = index - bytesPerPixel < 0 ? 0 : currentRow[index - bytesPerPixel];
        // The subtraction can go negative. For example, 5 - 10 = -5, and the byte cast wraps it to
        // 251, which is the modulo-256 difference PNG expects.
        return (byte) ((value - left) % 256);
    }
    private byte FilterUp(int value, int index) {
        int up = previousRow[index];
        return (byte) ((value - up) % 256);
    }
    /// <summary>
    /// Averages the left byte (0 for the first pixel) and the byte above using integer division.
    /// For example, left 9 and up 4 predict 6.
    /// </summary>
    private byte FilterAverage(int value, int index) {
        int average = index - bytesPerPixel < 0 ? 0 : currentRow[index - bytesPerPixel];
        average = (average + previousRow[index]) / 2;
        return (byte) ((value - average) % 256);
    }
    /// <summary>
    /// Left and upper-left both count as 0 within the first pixel; up always comes from
    /// previousRow.
    /// </summary>
    private byte FilterPaeth(int value, int index) {
        int left = index - bytesPerPixel < 0 ? 0 : currentRow[index - bytesPerPixel];
        int upperLeft = index - bytesPerPixel < 0 ? 0 : previousRow[index - bytesPerPixel];
        int up = previousRow[index];
        return (byte) ((value - PaethPredictor(left, up, upperLeft)) % 256);
    }
    /// <summary>
    /// Estimates left + up - upperLeft and returns the neighbour nearest to that estimate. For
    /// example, left 10, up 20 and upperLeft 15 give an estimate of 15 and distances 5, 5 and 0, so
    /// upperLeft wins. Ties prefer left, then up.
    /// </summary>
    private static int PaethPredictor(int left, int up, int upperLeft) {
        int estimate = left + up - upperLeft;
        int leftDistance = System.Math.Abs(estimate - left);
        int upDistance = System.Math.Abs(estimate - up);
        int upperLeftDistance = System.Math.Abs(estimate - upperLeft);
        int result;
        if (leftDistance <= upDistance && leftDistance <= upperLeftDistance) {
            result = left;
        }
        else if (upDistance <= upperLeftDistance) {
            result = up;
        }
        else {
            result = upperLeft;
        }
        return result;
    }
    private static void ValidateParameters(int colors, int bitsPerComponent) {
        if (colors > 4 || colors < 1) {
            throw new System.ArgumentException(StringTable.GetString(1522553418));
        }
        // The unsigned compare is false only for 1 and 2, so the accepted bit depths are 1, 2, 4
        // and 8.
        if ((uint) (bitsPerComponent - 1) > (uint) (1) && bitsPerComponent != 4 && bitsPerComponent != 8) {
            throw new System.ArgumentException(StringTable.GetString(1522553377));
        }
    }
}
internal sealed class DeflateFormat : FormatBase {
    public DeflateFormat() {}
    /// <summary>
    /// Writes through an RleEncoder wrapped around the given stream, and records one fixed
    /// key/value entry as metadata.
    /// </summary>
    internal override System.IO.Stream WrapStream(System.IO.Stream stream) {
        return new RleEncoder(stream);
    }
    internal override void WriteMetadata(IndexTableWriter writer) {
        writer.WriteEntry(StringTable.GetString(1522555341), StringTable.GetString(1522555078));
    }
}
internal abstract class BinaryExpressionBase : ProcessorBase2 {
    private ITextSearcher firstOperand;
    private ITextSearcher secondOperand;
    protected BinaryExpressionBase(ITextSearcher first, ITextSearcher second) {
        firstOperand = first;
        secondOperand = second;
    }
    protected ITextSearcher GetFirstOperand() {
        return firstOperand;
    }
    protected ITextSearcher GetSecondOperand() {
        return secondOperand;
    }
    [SpecialName]
    public override int GetStart() {
        return 10;
    }
    [SpecialName]
    public override int GetLength() {
        // The length is the sum of both operands' lengths; both operands are required here.
        return GetFirstOperand().GetLength() + GetSecondOperand().GetLength();
    }
    /// <summary>
    /// The context is passed down to the operands before the base class stores it. The second
    /// operand is optional in this method only.
    /// </summary>
    public override void SetContext(EntityBase context) {
        ((ProcessorBase2) GetFirstOperand()).SetContext(context);
        if (GetSecondOperand() != null) {
            ((ProcessorBase2) GetSecondOperand()).SetContext(context);
        }
        base.SetContext(context);
    }
    /// <summary>
    /// The non-short-circuit OR evaluates both operands' IsComplete and reports true if either one
    /// is complete.
    /// </summary>
    public override bool IsComplete() {
        return ((ProcessorBase2) GetFirstOperand()).IsComplete() | ((ProcessorBase2) GetSecondOperand()).IsComplete();
    }
}
[Label]
internal sealed class LinkResourceFactory : LayerResourceReader {
    public LinkResourceFactory() {}
    /// <summary>
    /// Accepts either of two signature values, but only together with one fixed key value.
    /// </summary>
    internal override bool IsSupportedVersion(int signature, int key) {
        return (signature == 943868237 || signature == 943863348) && 1819175749 == key;
    }
    /// <summary>
    /// Only the liFE source type is supported; any other source type throws PsdFormatException2.
    /// </summary>
    internal override LinkedLayerData CreateLinkData(SelneNo.FileFormats.Psd.Layers.LayerResources.LinkDataSourceType sourceType, int version, System.Guid id, string originalFileName, string fileType, string fileCreator) {
        if (sourceType != SelneNo.FileFormats.Psd.Layers.LayerResources.LinkDataSourceType.liFE) {
            throw new PsdFormatException2(StringTable.GetString(1522743473));
        }
        return new PsdLinkedFileResource(version, id, originalFileName, fileType, fileCreator);
    }
    /// <summary>
    /// The empty resource is built with a null item array rather than an empty one.
    /// </summary>
    internal override LinkedLayerResourceBase CreateEmpty() {
        return new LinkedDataResource2((LinkedLayerData[]) (null));
    }
    internal override LinkedLayerResourceBase CreateFromItems(LinkedLayerData[] items) {
        return new LinkedDataResource2(items);
    }
}
[Label]
internal sealed class DataSignatureReader : ImageLoaderBase {
    public DataSignatureReader() {}
    /// <summary>
    /// Reads the first 8 bytes as two big-endian ints and matches one signature/key pair. A short
    /// read returns false. The read moves the stream position by up to 8 bytes.
    /// </summary>
    public bool CanRead(SelneNo.StreamContainer stream, int unused) {
        bool result = false;
        byte[] header = new byte[8];
        if (stream.Read(header) == 8) {
            int signature = BigEndianConverter.ReadBigEndianInt32(header, 0);
            int key = BigEndianConverter.ReadBigEndianInt32(header, 4);
            result = (signature == 943868237 && 1766813793 == key);
        }
        return result;
    }
    /// <summary>
    /// Seeks to absolute offset 8, so it doesn't depend on where CanRead left the stream. A
    /// big-endian 4-byte length follows, and then that many payload bytes.
    /// </summary>
    public ImageHeaderBase ReadData(SelneNo.StreamContainer stream, int unused) {
        stream.Seek(8L, SelneNo.SeekOrigin.Begin);
        int length = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        return new OpacityAttribute(PsdStrings.ReadBytes(stream, length));
    }
}
internal sealed class EpsPreviewReader {
    public EpsPreviewReader() {}
    /// <summary>
    /// Lines that don't start with the preview marker are ignored. Otherwise the rest of the line
    /// is the byte count of the hex-encoded resource block that follows.
    /// </summary>
    public static void ReadEpsPreview(string line, System.IO.StreamReader reader, SelneNo.FileFormats.Eps.EpsImage image) {
        if (!line.StartsWith(StringTable.GetString(1522680637))) {
            return;
        }
        // int.Parse throws FormatException if the remainder isn't a plain integer.
        line = line.Replace(StringTable.GetString(1522680637), string.Empty).Trim();
        int length = int.Parse(line);
        // A negative count is rejected. On a seekable stream, a count above half the stream length
        // is also rejected, because each byte takes two hex characters.
        if (length < 0 || (reader.BaseStream != null && reader.BaseStream.CanSeek && length > reader.BaseStream.Length / 2L)) {
            throw new System.ArgumentException(StringTable.GetString(1522695512));
        }
        byte[] data = new byte[length];
        int position;
        position = 0;
        // Hex lines are read until the end of input or the terminator line. Each line is stripped
        // of one fixed substring and of surrounding whitespace.
        while ((line = reader.ReadLine()) != null && line != StringTable.GetString(1522695532)) {
            line = line.Replace(StringTable.GetString(1522929370), string.Empty).Trim();
            int i;
            // Each pair of characters is one byte. An odd-length line makes Substring throw
            // ArgumentOutOfRangeException on its last character.
            for (i = 0; i < line.Length; i += 2) {
                if (position >= length) {
                    throw new System.ArgumentException(StringTable.GetString(1522695512));
                }
                data[position++] = System.Convert.ToByte(line.Substring(i, 2), 16);
            }
        }
        // The decoded byte count must equal the declared count exactly. Both too few and too many
        // bytes throw ArgumentException.
        if (position != length) {
            throw new System.ArgumentException(StringTable.GetString(1522695512));
        }
        RawBitmapHeader header;
        // Only the first resource with id 1033 or 1036 provides the preview. If there is none, the
        // image is left unchanged.
        foreach (NamedResource resource in EntrySerializer.Deserialize(data)) {
            if (resource.GetId() == 1033 || resource.GetId() == 1036) {
                header = RawBitmapHeader.Parse(resource.GetData());
                image.SetPreview(header.PixelData);
                return;
            }
        }
    }
}
/// <summary>
/// Undoes 16-bit horizontal deltas within each row and maps each running sum through a lookup table
/// to a pixel.
/// </summary>
internal sealed class Delta16LookupDecoder : BitPackedPixelWriter {
    private readonly uint sampleSize;
    private readonly int[] lookupTable;
    private ushort accumulator;
    public Delta16LookupDecoder(int bitsPerPixel, uint sampleSize, int width, int height, int[] lookupTable, SelneNo.Rectangle bounds) : base(bitsPerPixel, width, height, bounds) {
        this.sampleSize = sampleSize;
        this.lookupTable = lookupTable;
    }
    /// <summary>
    /// The running sum is a ushort, so it wraps modulo 65536. The table therefore has to be
    /// indexable by any 16-bit value.
    /// </summary>
    protected override void WritePixels(object destination, ref int index, byte[] data, int offset, int unused, int count) {
        ushort value;
        int i;
        int[] pixels = (int[]) destination;
        int[] table = lookupTable;
        value = accumulator;
        for (i = 0; i < count; i++) {
            // With sampleSize 1, the single byte is added as the high byte. Otherwise the two
            // bytes form a little-endian 16-bit delta. For example, sum 0x00FF plus bytes 0x02,
            // 0x01 gives 0x00FF + 0x0102 = 0x0201. Offset advances by 2 in both cases.
            value = sampleSize == 1u ? (ushort)(value + (data[offset] << 8)) : (ushort)(value + (data[offset] | data[offset + 1] << 8));
            pixels[index++] = table[value];
            offset += 2;
        }
        accumulator = value;
    }
    /// <summary>
    /// Deltas restart at zero on every row, so rows decode independently.
    /// </summary>
    protected override void BeginRow() {
        accumulator = 0;
    }
    /// <summary>
    /// Skipped pixels still advance the accumulator, so pixels written later in the same row get
    /// the correct running sum.
    /// </summary>
    protected override void CopyPixels(byte[] data, int offset, int unused, int count) {
        ushort value = accumulator;
        for (int i = 0; i < count; i++) {
            value = sampleSize == 1u ? (ushort)(value + (data[offset] << 8)) : (ushort)(value + (data[offset] | data[offset + 1] << 8));
            offset += 2;
        }
        accumulator = value;
    }
}
/// <summary>
/// Undoes per-channel byte deltas for CMYK plus alpha and converts each pixel to packed ARGB.
/// </summary>
internal sealed class CmykAlphaDecoder : BitPackedPixelWriter {
    private readonly int bytesPerPixel;
    private byte cyan;
    private byte magenta;
    private byte yellow;
    private byte black;
    private byte alpha;
    private System.IO.MemoryStream stream;
    public CmykAlphaDecoder(System.IO.MemoryStream stream, int bitsPerPixel, int width, int height, SelneNo.Rectangle bounds) : base(bitsPerPixel, width, height, bounds) {
        this.stream = stream;
        bytesPerPixel = bitsPerPixel / 8;
    }
    protected override void WritePixels(object destination, ref int index, byte[] data, int offset, int unused, int count) {
        int k, c, m, y, a, i;
        int[] pixels = (int[]) destination;
        c = cyan;
        m = magenta;
        y = yellow;
        k = black;
        a = alpha;
        // When the decoder was constructed with a stream, WritePixels throws NotSupportedException
        // before any pixel is decoded.
        if (stream != null) {
            throw new System.NotSupportedException(StringTable.GetString(1522756016));
        }
        // Each pixel reads five bytes starting at offset and then steps by bytesPerPixel
        // (bitsPerPixel / 8). Channel sums wrap modulo 256 through the byte casts.
        for (i = 0; i < count; i++) {
            c = (byte)(data[offset] + c);
            m = (byte)(data[offset + 1] + m);
            y = (byte)(data[offset + 2] + y);
            k = (byte)(data[offset + 3] + k);
            a = (byte)(data[offset + 4] + a);
            // Each colour channel is scaled by the inverse of its ink and by the inverse of black.
            // For example, c = 0 and k = 51 give red = 255 * 204 / 255 = 204.
            int red = (255 - c) * (255 - k) / 255;
            int green = (255 - m) * (255 - k) / 255;
            int blue = (255 - y) * (255 - k) / 255;
            int argb = a << 24 | red << 16 | green << 8 | blue;
            pixels[index++] = argb;
            offset += bytesPerPixel;
        }
        cyan = (byte) c;
        magenta = (byte) m;
        yellow = (byte) y;
        black = (byte) k;
        alpha = (byte) a;
    }
    /// <summary>
    /// All five channel accumulators restart at zero per row.
    /// </summary>
    protected override void BeginRow() {
        cyan = 0;
        magenta = 0;
        yellow = 0;
        black = 0;
        alpha = 0;
    }
    /// <summary>
    /// Advances the channel sums over skipped pixels without writing any output, keeping later
    /// pixels in the row correct.
    /// </summary>
    protected override void CopyPixels(byte[] data, int offset, int unused, int count) {
        int c = cyan;
        int m = magenta;
        int y = yellow;
        int k = black;
        int a = alpha;
        for (int i = 0; i < count; i++) {
            c = (byte)(data[offset] + c);
            m = (byte)(data[offset + 1] + m);
            y = (byte)(data[offset + 2] + y);
            k = (byte)(data[offset + 3] + k);
            a = (byte)(data[offset + 4] + a);
            offset += bytesPerPixel;
        }
        cyan = (byte) c;
        magenta = (byte) m;
        yellow = (byte) y;
        black = (byte) k;
        alpha = (byte) a;
    }
}
internal sealed class IntegerPropertyBinding : PropertyContainer {
    private int currentValue;
    public IntegerPropertyBinding() {
        // Registers one binding whose getter boxes the current int and whose setter unboxes it.
        entries.Add(new ActionBinding(new ValueFactory<object>(
        () => {
            return (object) GetCurrentValue();
        }
        ), new System.Action<object>(SetBoxedValue), typeof(int), StringTable.GetString(1522739108), string.Empty));
    }
    public int GetCurrentValue() {
        return currentValue;
    }
    public void SetCurrentValue(int value) {
        currentValue = value;
    }
    /// <summary>
    /// The unboxing cast throws InvalidCastException for anything but a boxed int, and
    /// NullReferenceException for null.
    /// </summary>
    private void SetBoxedValue(object value) {
        SetCurrentValue((int) value);
    }
}
internal sealed class PropertyNode : PropertyContainer {
    private ImageSource2 placement;
    private NumericListState style;
    private System.Collections.Generic.List<double> values;
    private System.Collections.Generic.List<PropertyNode> children;
    /// <summary>
    /// Registers four bindings, in order placement, style, values and children, each pairing a
    /// boxed getter and setter with the property's type and two table strings. Consumers of entries
    /// see this order.
    /// </summary>
    public PropertyNode() {
        entries.Add(new ActionBinding(new ValueFactory<object>(GetPlacementBoxed), new System.Action<object>(SetPlacementBoxed), typeof(ImageSource2), StringTable.GetString(1522738987), StringTable.GetString(1522738971)));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetStyleBoxed), new System.Action<object>(
        (object value) => {
            SetStyle((NumericListState) value);
        }
        ), typeof(NumericListState), StringTable.GetString(1522738946), StringTable.GetString(1522932355)));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetValuesBoxed), new System.Action<object>(SetValuesBoxed), typeof(System.Collections.Generic.List<double>), StringTable.GetString(1522694438), StringTable.GetString(1522928618)));
        entries.Add(new ActionBinding(new ValueFactory<object>(
        () => {
            return GetChildren();
        }
        ), new System.Action<object>(SetChildrenBoxed), typeof(System.Collections.Generic.List<PropertyNode>), StringTable.GetString(1522739186), StringTable.GetString(1522738390)));
    }
    public ImageSource2 GetPlacement() {
        return placement;
    }
    public void SetPlacement(ImageSource2 value) {
        placement = value;
    }
    public NumericListState GetStyle() {
        return style;
    }
    public void SetStyle(NumericListState value) {
        style = value;
    }
    public System.Collections.Generic.List<double> GetValues() {
        return values;
    }
    public void SetValues(System.Collections.Generic.List<double> value) {
        values = value;
    }
    public System.Collections.Generic.List<PropertyNode> GetChildren() {
        return children;
    }
    public void SetChildren(System.Collections.Generic.List<PropertyNode> value) {
        children = value;
    }
    private object GetPlacementBoxed() {
        return GetPlacement();
    }
    private void SetPlacementBoxed(object value) {
        SetPlacement((ImageSource2) value);
    }
    private object GetStyleBoxed() {
        return GetStyle();
    }
    private object GetValuesBoxed() {
        return GetValues();
    }
    private void SetValuesBoxed(object value) {
        SetValues((System.Collections.Generic.List<double>) value);
    }
    private void SetChildrenBoxed(object value) {
        SetChildren((System.Collections.Generic.List<PropertyNode>) value);
    }
}
[Label]
internal sealed class ItemsEventArgs : System.EventArgs {
    private ImageHeaderBase[] items;
    public ItemsEventArgs(ImageHeaderBase[] items) {
        SetItems(items);
    }
    public ImageHeaderBase[] GetItems() {
        return items;
    }
    private void SetItems(ImageHeaderBase[] value) {
        items = value;
    }
}
[Configuration(FormatKind.Members)]
internal sealed class CmxPageModel : SelneNo.FileFormats.Cmx.ObjectModel.CmxPage, IRecordWriter {
    [Serialized]
    private System.Collections.Generic.IList<SelneNo.FileFormats.Cmx.ObjectModel.CmxLayer> layers;
    [DefaultConstructor]
    public CmxPageModel() {}
    public CmxPageModel(System.Collections.Generic.IList<SelneNo.FileFormats.Cmx.ObjectModel.CmxLayer> layers) {
        this.layers = layers;
    }
    public override System.Collections.Generic.IList<SelneNo.FileFormats.Cmx.ObjectModel.CmxLayer> Layers {
        get {
            return layers;
        }
    }
    public void WriteRecord(string name, long position, System.Type type) {}
    /// <summary>
    /// Requires the CmxPage-level Equals to succeed and the layer lists to match element-wise.
    /// </summary>
    protected bool IsEqualTo(CmxPageModel other) {
        return Equals((SelneNo.FileFormats.Cmx.ObjectModel.CmxPage) (other)) && ArrayHelper2.ArrayEquals<SelneNo.FileFormats.Cmx.ObjectModel.CmxLayer>(layers, other.layers);
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if ((object) (this) == obj) {
            return true;
        }
        // Runtime types must match exactly, so a CmxPageModel never equals an instance of another
        // CmxPage type.
        if (obj.GetType() != GetType()) {
            return false;
        }
        return IsEqualTo((CmxPageModel) (obj));
    }
    /// <summary>
    /// The hash mixes the base hash with the layer-list hash, matching the two parts compared in
    /// IsEqualTo.
    /// </summary>
    public override int GetHashCode() {
        return base.GetHashCode() * 397 ^ ArrayHelper.GetArrayHashCode(layers);
    }
}
internal sealed class EmptyState {
    public EmptyState() {}
}
/// <summary>
/// A DjVu container chunk that parses its nested chunks and finds its DIRM and NAVM children on
/// demand. The children array starts empty rather than null.
/// </summary>
[Configuration(FormatKind.Members)]
internal class DjvuFormChunk : DjvuChunk {
    [Serialized]
    private ChunkReader dataReader;
    [Serialized]
    private DjvuDirectory dirmChunk;
    [Serialized]
    private NavigationChunk navmChunk;
    [Serialized]
    private DjvuChunk[] children = new DjvuChunk[0];
    [DefaultConstructor]
    private protected DjvuFormChunk() {}
    public DjvuFormChunk(ChunkReader reader, DjvuChunk parent, SelneNo.FileFormats.Djvu.DjvuImage image) : base(reader, parent, image) {}
    [SpecialName]
    public override SelneNo.FileFormats.Djvu.DataChunks.Enums.ChunkTypes GetChunkType() {
        return SelneNo.FileFormats.Djvu.DataChunks.Enums.ChunkTypes.Form;
    }
    public DjvuChunk[] GetChildren() {
        return children;
    }
    private void SetChildren(DjvuChunk[] value) {
        if (GetChildren() != value) {
            children = value;
        }
    }
    /// <summary>
    /// The data reader is created on first use and reused afterwards.
    /// </summary>
    public ChunkReader GetStream2() {
        if (dataReader == null) {
            dataReader = CreateDataReader();
        }
        return dataReader;
    }
    /// <summary>
    /// A found DIRM child is cached. When none exists, the field stays null and each call searches
    /// the children again.
    /// </summary>
    public DjvuDirectory GetDirmChunk() {
        if (dirmChunk == null && GetChildren() != null) {
            dirmChunk = (DjvuDirectory) (ChunkUtilities.FindChunk((System.Collections.Generic.IEnumerable<DjvuChunk>) GetChildren(), SelneNo.FileFormats.Djvu.DataChunks.Enums.ChunkTypes.Dirm, new Selector<DjvuChunk, bool>(chunk => chunk.GetChunkType() == SelneNo.FileFormats.Djvu.DataChunks.Enums.ChunkTypes.Dirm)));
        }
        return dirmChunk;
    }
    public NavigationChunk GetNavmChunk() {
        if (navmChunk == null && GetChildren() != null) {
            navmChunk = (NavigationChunk) (ChunkUtilities.FindChunk((System.Collections.Generic.IEnumerable<DjvuChunk>) GetChildren(), SelneNo.FileFormats.Djvu.DataChunks.Enums.ChunkTypes.Navm, new Selector<DjvuChunk, bool>(chunk => chunk.GetChunkType() == SelneNo.FileFormats.Djvu.DataChunks.Enums.ChunkTypes.Navm)));
        }
        return navmChunk;
    }
    public override string ToString() {
        return string.Format(StringTable.GetString(1522909385), GetTypeName(), GetFlags(), GetDataLength(), GetChildren().Length);
    }
    /// <summary>
    /// Replaces the children with the given chunks minus every form chunk. The argument is
    /// filtered, not the current children.
    /// </summary>
    public void RemoveNestedForms(DjvuChunk[] chunks) {
        System.Collections.Generic.List<DjvuChunk> remaining = new System.Collections.Generic.List<DjvuChunk>();
        foreach (DjvuChunk chunk in chunks) {
            if (!(chunk is DjvuFormChunk)) {
                remaining.Add(chunk);
            }
        }
        children = remaining.ToArray();
    }
    /// <summary>
    /// Child chunks are read only when GetFlags() is positive.
    /// </summary>
    protected override void ParseContent(ChunkReader reader) {
        if (GetFlags() > 0) {
            ReadChildren(reader);
        }
    }
    private void ReadChildren(ChunkReader reader) {
        System.Collections.Generic.List<DjvuChunk> chunks = new System.Collections.Generic.List<DjvuChunk>();
        // Parsing stops at GetDataLength() + GetFlags() + 8 in reader positions.
        while (reader.GetPosition() < GetDataLength() + GetFlags() + 8L) {
            // Chunks start on even offsets, so a single pad byte after an odd-length chunk is
            // skipped.
            if (reader.GetPosition() % 2L == 1L) {
                reader.SetPosition(reader.GetPosition() + 1L);
            }
            // The 4-character id is peeked and then rewound, so CreateChunk reads the chunk from
            // its own header. A null result is dropped from the children.
            SelneNo.FileFormats.Djvu.DataChunks.Enums.ChunkTypes type = DjvuChunk.ParseChunkType(reader.ReadString(4));
            reader.SetPosition(reader.GetPosition() - 4L);
            DjvuChunk chunk = DjvuChunk.CreateChunk(reader, GetImage(), this, type);
            if (chunk != null) {
                chunks.Add(chunk);
            }
        }
        SetChildren(chunks.ToArray());
    }
    /// <summary>
    /// The slice starts 8 bytes past GetDataLength() and spans GetFlags() bytes.
    /// </summary>
    private ChunkReader CreateDataReader() {
        return GetReader().Slice(GetDataLength() + 4L + 4L, GetFlags());
    }
}
internal static class MatrixExtensions2 {
    /// <summary>
    /// Transforms (0,0) and (1,1) and takes the absolute coordinate differences, which cancels
    /// translation. For example, scale 2, 3 with translation 10, 10 maps the points to (10,10) and
    /// (12,13), giving scaleX 2 and scaleY 3. With rotation or shear, the result mixes components.
    /// </summary>
    public static void GetScale(SelneNo.Matrix matrix, out float scaleX, out float scaleY) {
        SelneNo.PointF[] points = new SelneNo.PointF[2];
        points[0] = SelneNo.PointF.Empty;
        points[1] = new SelneNo.PointF(1f, 1f);
        matrix.TransformPoints(points);
        scaleX = System.Math.Abs(points[1].X - points[0].X);
        scaleY = System.Math.Abs(points[1].Y - points[0].Y);
    }
    /// <summary>
    /// Copies the six affine elements in order M11, M12, M21, M22, M31, M32.
    /// </summary>
    public static Transform2D ToMatrixData(SelneNo.Matrix matrix) {
        return new Transform2D(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.M31, matrix.M32);
    }
}
/// <summary>
/// Supplies TGA pixels only as ARGB32. Raw data is reported unavailable and LoadRawData throws
/// NotSupportedException.
/// </summary>
internal sealed class TgaPixelLoader : SelneNo.DisposableObject, SelneNo.IRasterImageArgb32PixelLoader, SelneNo.IRasterImageRawDataLoader {
    private readonly SelneNo.LoadOptions loadOptions;
    private readonly SelneNo.FileFormats.Tga.TgaImage image;
    private readonly SelneNo.RawDataSettings rawDataSettings;
    public TgaPixelLoader(SelneNo.FileFormats.Tga.TgaImage image, SelneNo.LoadOptions loadOptions) {
        this.image = image;
        this.loadOptions = loadOptions;
    }
    public bool IsRawDataAvailable {
        get {
            return false;
        }
    }
    public SelneNo.RawDataSettings RawDataSettings {
        get {
            return rawDataSettings;
        }
    }
    public void LoadRawData(SelneNo.Rectangle rectangle, SelneNo.RawDataSettings settings, SelneNo.IPartialRawDataLoader loader) {
        throw new System.NotSupportedException();
    }
    /// <summary>
    /// Packs this loader, the rectangle and the target loader into an argument array and runs a
    /// named entry of the shared engine with them.
    /// </summary>
    public void LoadPartialArgb32Pixels(SelneNo.Rectangle rectangle, SelneNo.IPartialArgb32PixelLoader loader) {
        object[] arguments = new object[3];
        arguments[0] = this;
        arguments[1] = rectangle;
        arguments[2] = loader;
        ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), StringTable.GetString(1522936231), arguments);
    }
    /// <summary>
    /// Gives nested loaders access to the owner's image for reading ARGB pixels.
    /// </summary>
    private class ImagePixelLoaderBase : StateHolder2 {
        protected readonly TgaPixelLoader owner;
        protected ImagePixelLoaderBase(TgaPixelLoader owner) {
            this.owner = owner;
        }
        protected int[] LoadPixels(SelneNo.Rectangle rectangle) {
            return TgaPixelReader.ReadPixels(owner.image, rectangle);
        }
    }
    private sealed class PartialTgaPixelLoader : TgaPixelLoader.ImagePixelLoaderBase, IRectangleStatistics, IPixelSource, IDisposableRaster {
        private readonly SelneNo.IPartialArgb32PixelLoader loader;
        public PartialTgaPixelLoader(TgaPixelLoader owner, SelneNo.IPartialArgb32PixelLoader loader) : base(owner) {
            this.loader = loader;
        }
        public void ProcessRectangle(SelneNo.Rectangle rectangle) {
            int pixelCount = rectangle.Width * rectangle.Height;
            // The pixel limit applies only when MemoryLimit reports a positive maximum; a larger
            // rectangle then throws OutOfMemoryException before loading.
            if (MemoryLimit.GetMaxPixelCount() > 0 && pixelCount > MemoryLimit.GetMaxPixelCount()) {
                throw new System.OutOfMemoryException();
            }
            int[] pixels = LoadPixels(rectangle);
            // The whole rectangle is delivered in one call, with its top-left corner as start and
            // (Right, Bottom) as end.
            loader.Process(rectangle, pixels, rectangle.Location, new SelneNo.Point(rectangle.Right, rectangle.Bottom));
        }
        /// <summary>
        /// Counts the ARGB int buffer plus the raw bytes for the rectangle. For example, 10x4
        /// pixels at 3 bytes per pixel need 40 ints plus 120 bytes.
        /// </summary>
        public ulong GetRectangleSize(SelneNo.Rectangle rectangle) {
            ulong pixelBytes = SizeCalculator.SizeOf<int>(rectangle.Width * rectangle.Height);
            int bytesPerPixel = owner.image.BytesPerPixel;
            ulong rawBytes = SizeCalculator.SizeOf<byte>(rectangle.Width * rectangle.Height * bytesPerPixel);
            return pixelBytes + rawBytes;
        }
        /// <summary>
        /// The same two buffers, but for a single row of the rectangle's width.
        /// </summary>
        public ulong GetRectangleOffset(SelneNo.Rectangle rectangle) {
            ulong pixelBytes = SizeCalculator.SizeOf<int>(rectangle.Width);
            int bytesPerPixel = owner.image.BytesPerPixel;
            ulong rawBytes = SizeCalculator.SizeOf<byte>(rectangle.Width * bytesPerPixel);
            return pixelBytes + rawBytes;
        }
        /// <summary>
        /// The cost of one pixel: one int plus BytesPerPixel raw bytes.
        /// </summary>
        public ulong GetTotalSize() {
            int bytesPerPixel = owner.image.BytesPerPixel;
            return SizeCalculator.SizeOf<int>(1) + SizeCalculator.SizeOf<byte>(bytesPerPixel);
        }
    }
}
/// <summary>
/// Stores an n-by-n tridiagonal matrix as three arrays of length n. superDiagonal[i] holds A[i,
/// i+1] and subDiagonal[i] holds A[i, i-1], so subDiagonal[0] and superDiagonal[n-1] are never
/// reached through the indexer.
/// </summary>
[Label]
internal sealed class TridiagonalMatrix {
    private double[] subDiagonal;
    private double[] mainDiagonal;
    private double[] superDiagonal;
    public TridiagonalMatrix(int size) {
        subDiagonal = new double[size];
        mainDiagonal = new double[size];
        superDiagonal = new double[size];
    }
    /// <summary>
    /// GetUpperDiagonal returns subDiagonal and GetLowerDiagonal returns superDiagonal, exactly as
    /// written.
    /// </summary>
    public double[] GetUpperDiagonal() {
        return subDiagonal;
    }
    public double[] GetMainDiagonal() {
        return mainDiagonal;
    }
    public double[] GetLowerDiagonal() {
        return superDiagonal;
    }
    public int GetSize() {
        if (subDiagonal == null) {
            return 0;
        }
        return subDiagonal.Length;
    }
    /// <summary>
    /// Reading outside the three bands returns 0, but writing outside them throws
    /// ArgumentException.
    /// </summary>
    public double this[int row, int column] {
        get {
            int offset = row - column;
            if (offset == 0) {
                return mainDiagonal[row];
            }
            if (offset == -1) {
                return superDiagonal[row];
            }
            if (offset == 1) {
                return subDiagonal[row];
            }
            return 0d;
        }
        set {
            int offset = row - column;
            if (offset == 0) {
                mainDiagonal[row] = value;
            }
            else if (offset == -1) {
                superDiagonal[row] = value;
            }
            else if (offset == 1) {
                subDiagonal[row] = value;
            }
            else {
                throw new System.ArgumentException(StringTable.GetString(1522683302));
            }
        }
    }
    /// <summary>
    /// Solves A x = rightSide by a forward sweep and back substitution without pivoting. A zero
    /// denominator yields infinities or NaN rather than an exception. For example, main [2, 2],
    /// superDiagonal[0] = 1, subDiagonal[1] = 1 and right side [3, 3] give x = [1, 1].
    /// </summary>
    public double[] Solve(double[] rightSide) {
        int i;
        int size = GetSize();
        if (rightSide.Length != size) {
            throw new System.ArgumentException(StringTable.GetString(1522683000));
        }
        int j, k;
        // Forward sweep of the scaled upper band: each entry divides by the pivot left after
        // eliminating the sub-diagonal term. In the example, 1 / 2 = 0.5 and then 0 / 1.5 = 0.
        double[] modifiedUpper = new double[size];
        modifiedUpper[0] = superDiagonal[0] / mainDiagonal[0];
        for (j = 1; j < size; j++) {
            modifiedUpper[j] = superDiagonal[j] / (mainDiagonal[j] - modifiedUpper[j - 1] * subDiagonal[j]);
        }
        // Same elimination for the right side. In the example, 3 / 2 = 1.5 and then (3 - 1.5) /
        // 1.5 = 1.
        double[] modifiedRight = new double[size];
        modifiedRight[0] = rightSide[0] / mainDiagonal[0];
        for (i = 1; i < size; i++) {
            modifiedRight[i] = (rightSide[i] - modifiedRight[i - 1] * subDiagonal[i]) / (mainDiagonal[i] - modifiedUpper[i - 1] * subDiagonal[i]);
        }
        // Back substitution from the last row. In the example, x1 = 1 and x0 = 1.5 - 0.5 * 1 = 1.
        double[] solution = new double[size];
        solution[size - 1] = modifiedRight[size - 1];
        for (k = size - 2; k >= 0; k--) {
            solution[k] = modifiedRight[k] - modifiedUpper[k] * solution[k + 1];
        }
        return solution;
    }
    /// <summary>
    /// numberFormat is spliced into a composite format for each cell. Cells are separated only
    /// between columns, and each row starts with indent and ends with a line break.
    /// </summary>
    public string Format(string numberFormat, string indent) {
        if (GetSize() > 0) {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            string cellFormat = StringTable.GetString(1522682929) + numberFormat + StringTable.GetString(1522944722);
            for (int row = 0; row < GetSize(); row++) {
                builder.Append(indent);
                for (int column = 0; column < GetSize(); column++) {
                    builder.AppendFormat(cellFormat, this[row, column]);
                    if (column < GetSize() - 1) {
                        builder.Append(StringTable.GetString(1522931808));
                    }
                }
                builder.AppendLine();
            }
            return builder.ToString();
        }
        // A size-0 matrix prints only the indent followed by a fixed placeholder string.
        return indent + StringTable.GetString(1522682936);
    }
    public string Format() {
        return Format(string.Empty, string.Empty);
    }
}
/// <summary>
/// A renderer whose begin and end hooks for each CDR object do nothing.
/// </summary>
internal sealed class EmptyCdrVisitor : CdrTreeRenderer {
    public EmptyCdrVisitor() {}
    internal override void BeginObject(CdrRasterizer rasterizer, SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject) {}
    internal override void EndObject(CdrRasterizer rasterizer, SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject) {}
}
