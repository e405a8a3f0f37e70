/*
 * Provides small internal helpers with no shared state between the types. One type does arithmetic
 * on inclusive integer ranges, and another forwards log text to a path holder fetched from a
 * service locator. A hatch-pattern renderer caches PNG bytes per style and colour pair, and a
 * partial loader buffers ARGB pixel chunks until the last one arrives. A Canny edge filter runs in
 * a fixed order: blur, gradients with quantized orientations, non-maximum suppression, then
 * hysteresis. The rest are a format-code parser, a CSS cue binder, path-operation factories, a
 * font description builder, a WMF record handler, a raw PSD resource and a channel configuration
 * holder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Newtonsoft.Json;

/// <summary>
/// Closed integer range in which both Start and End are inclusive, plus a separate emptiness flag
/// that callers cannot set, so every interval built with an object initializer counts as non-empty.
/// </summary>
internal struct IntInterval {

    /// <summary>
    /// The only instance whose empty flag is set, so IsEmpty returns true only for copies of this
    /// value.
    /// </summary>
    internal static IntInterval Empty;

    internal int Start;

    internal int End;

    private bool isEmpty;

    /// <summary>
    /// Builds the shared empty value once, since the private setter is the only way to raise the
    /// flag.
    /// </summary>
    static IntInterval() {
        var empty = default(IntInterval);
        empty.SetEmpty(true);
        Empty = empty;
    }

    internal readonly bool IsEmpty() {
        return this.isEmpty;
    }

    private void SetEmpty(bool value) {
        this.isEmpty = value;
    }

    /// <summary>
    /// Returns the overlap with inclusive ends; for example, [1,5] and [3,8] give [3,5], and [1,3]
    /// and [3,5] give the single point [3,3].
    /// </summary>
    internal IntInterval Intersect(IntInterval other) {
        if (this.IsEmpty() || other.IsEmpty()) {
            return Empty;
        }
        // No shared point, so the result is Empty and not an interval with Start greater than End.
        if (this.Start > other.End || this.End < other.Start) {
            return Empty;
        }
        // The larger start and the smaller end bound the overlap.
        int start = this.Start > other.Start ? this.Start : other.Start;
        int end = this.End < other.End ? this.End : other.End;
        return new IntInterval { Start = start, End = end };
    }

    /// <summary>
    /// Combines two intervals: overlapping or nested ones merge into one covering interval, and
    /// disjoint ones come back as two, ordered by Start.
    /// </summary>
    internal IntInterval[] Exclude(IntInterval other) {
        // An empty receiver yields the other interval unchanged, even when that one is empty too.
        if (this.IsEmpty()) {
            return new IntInterval[] { other };
        }
        if (other.IsEmpty()) {
            return new IntInterval[] { this };
        }
        // The receiver starts first and overlaps the other's start; for example, [1,5] with [3,8]
        // merges to [1,8].
        if (this.Start < other.Start && other.Start <= this.End && this.End <= other.End) {
            return new IntInterval[] { new IntInterval { Start = this.Start, End = other.End } };
        }
        // The other starts first or at the same point and ends inside the receiver; for example,
        // [3,8] with [1,5] gives [1,8].
        if (other.Start <= this.Start && this.Start <= other.End && other.End < this.End) {
            return new IntInterval[] { new IntInterval { Start = other.Start, End = this.End } };
        }
        // The other lies wholly inside the receiver, so the receiver already covers both.
        if (this.Start <= other.Start && other.End <= this.End) {
            return new IntInterval[] { this };
        }
        if (other.Start <= this.Start && this.End <= other.End) {
            return new IntInterval[] { other };
        }
        // No overlap remains, and the earlier-starting interval is placed first.
        if (other.Start < this.Start) {
            return new IntInterval[] { other, this };
        }
        return new IntInterval[] { this, other };
    }

    /// <summary>
    /// Removes the other interval's points from this one and returns an array of length one or two;
    /// a length-one array holding Empty means nothing is left.
    /// </summary>
    internal IntInterval[] Subtract(IntInterval other) {
        if (this.IsEmpty()) {
            return new IntInterval[] { Empty };
        }
        if (other.IsEmpty()) {
            return new IntInterval[] { this };
        }
        // The other covers the receiver's tail; for example, [1,5] minus [3,8] gives [1,2].
        if (this.Start < other.Start && other.Start <= this.End && this.End <= other.End) {
            return new IntInterval[] { new IntInterval { Start = this.Start, End = other.Start - 1 } };
        }
        // The other covers the receiver's head; for example, [3,8] minus [1,5] gives [6,8].
        if (other.Start <= this.Start && this.Start <= other.End && other.End < this.End) {
            return new IntInterval[] { new IntInterval { Start = other.End + 1, End = this.End } };
        }
        // Full cover leaves nothing.
        if (other.Start <= this.Start && this.End <= other.End) {
            return new IntInterval[] { Empty };
        }
        // The other sits strictly inside the receiver and splits it in two; for example, [1,10]
        // minus [4,6] gives [1,3] and [7,10].
        if (this.Start < other.Start && other.End < this.End) {
            var result = new IntInterval[2];
            result[0] = new IntInterval { Start = this.Start, End = other.Start - 1 };
            result[1] = new IntInterval { Start = other.End + 1, End = this.End };
            return result;
        }
        // Only disjoint intervals reach this point, so the receiver is returned whole.
        return new IntInterval[] { this };
    }
}

/// <summary>
/// Logger that resolves its target through the service locator on each call and writes only when
/// the target's state check passes.
/// </summary>
internal sealed class ApplicationLogger : ILogger {

    /// <summary>
    /// Not cached, so each logging call performs two lookups, one for the check and one for the
    /// write.
    /// </summary>
    private IPathHolder GetTarget() {
        return ServiceLocator.GetInstance().GetSecondProvider().GetPathHolder();
    }

    /// <summary>
    /// Logs a message when the target is writable.
    /// </summary>
    /// <param name="message">The message to log.</param>
    public void LogMessage(string message) {
        // Only this method writes through WriteMessage; the others pass their formatted text to
        // SetSourcePath.
        if (this.GetTarget().IsWritable()) {
            this.GetTarget().WriteMessage(string.Format(StringDecoder.DecodeString(312653350), message));
        }
    }

    /// <summary>
    /// Logs a message and an exception when the target is writable.
    /// </summary>
    /// <param name="message">The message to log.</param>
    /// <param name="exception">The exception to log.</param>
    public void LogMessageAndException(string message, System.Exception exception) {
        if (this.GetTarget().IsWritable()) {
            this.GetTarget().SetSourcePath(string.Format(StringDecoder.DecodeString(312654279), message, exception.ToString()));
        }
    }

    /// <summary>
    /// Logs an exception when the target is writable.
    /// </summary>
    /// <param name="exception">The exception to log.</param>
    public void LogException(System.Exception exception) {
        if (this.GetTarget().IsWritable()) {
            this.GetTarget().SetSourcePath(string.Format(StringDecoder.DecodeString(312654322), exception.ToString()));
        }
    }

    /// <summary>
    /// Passes the text unformatted and is gated on IsReadable, not IsWritable.
    /// </summary>
    public void LogVerbatim(string message) {
        if (this.GetTarget().IsReadable()) {
            this.GetTarget().SetSourcePath(message);
        }
    }
}

/// <summary>
/// Collects pixel chunks in the order they arrive and hands them all to the subclass once the chunk
/// that reaches the bottom-right corner of the bounds has been received.
/// </summary>
internal abstract class PartialArgb32Loader3 : SelneNo.IPartialArgb32PixelLoader {

    private readonly SelneNo.Rectangle bounds;

    /// <summary>
    /// Never cleared, so every chunk received stays buffered for ProcessRows and FlushRows.
    /// </summary>
    private readonly List<PixelRow> rows = new List<PixelRow>();

    private readonly SelneNo.RasterImage image;

    /// <summary>
    /// Set only through SetFlushed; FlushRows does not set it, so Finish writes the rows again
    /// unless a caller raised it.
    /// </summary>
    private bool flushed;

    protected PartialArgb32Loader3(SelneNo.RasterImage image, SelneNo.Rectangle bounds) {
        this.bounds = bounds;
        this.image = image;
    }

    public bool IsFlushed() {
        return this.flushed;
    }

    public void SetFlushed(bool value) {
        this.flushed = value;
    }

    protected SelneNo.Rectangle GetBounds() {
        return this.bounds;
    }

    /// <summary>
    /// Each call stores one chunk; start and end are not recorded.
    /// </summary>
    public void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end) {
        var row = default(PixelRow);
        row.SetRectangle(pixelsRectangle);
        row.SetPixels(pixels);
        this.rows.Add(row);
        // The chunk whose right and bottom edges match the bounds counts as the last one, so
        // chunks must arrive with that one at the end, or processing runs early or never runs.
        if (pixelsRectangle.Right == this.bounds.Right && pixelsRectangle.Bottom == this.bounds.Bottom) {
            this.ProcessRows(this.image, this.rows);
        }
    }

    /// <summary>
    /// Writes every buffered chunk back to the image at its own rectangle, in arrival order.
    /// </summary>
    public void FlushRows() {
        foreach (var row in this.rows) {
            this.image.SaveArgb32Pixels(row.GetRectangle(), row.GetPixels());
        }
    }

    /// <summary>
    /// Meant for subclasses to call after processing, so the image receives the rows unless a flush
    /// was already marked.
    /// </summary>
    protected void Finish() {
        if (!this.IsFlushed()) {
            this.FlushRows();
        }
    }

    protected abstract void ProcessRows(SelneNo.RasterImage image, List<PixelRow> rows);
}

internal sealed class PatternRenderer {

    private static readonly object syncRoot;

    private static readonly byte[] patternData;

    private static readonly Hashtable cache;

    /// <summary>
    /// Loads the whole embedded pattern table once, before first use; the table holds 8 bytes per
    /// hatch style.
    /// </summary>
    static PatternRenderer() {
        cache = new Hashtable();
        syncRoot = new object();
        using (var stream = EnvironmentHelper.GetEmbeddedResource(StringDecoder.DecodeString(312491447))) {
            patternData = new byte[(int) stream.Length];
            stream.Read(patternData, 0, patternData.Length);
        }
    }

    /// <summary>
    /// Gets the encoded pattern bitmap.
    /// </summary>
    /// <param name="pattern">The hatch pattern.</param>
    /// <returns>Encoded bitmap bytes.</returns>
    public static byte[] GetPattern(HatchPattern pattern) {
        // The key includes both colours, so the same style in different colours gets separate
        // cache entries.
        string key = CreateKey(pattern);
        byte[] bitmap;
        lock (syncRoot) {
            bitmap = (byte[]) cache[key];
        }
        // Double-checked lookup: a miss is checked again under the lock, so two threads that miss
        // at the same time store only one bitmap for a key.
        if (bitmap == null) {
            lock (syncRoot) {
                bitmap = (byte[]) cache[key];
                if (bitmap == null) {
                    bitmap = CreatePattern(pattern);
                    cache[key] = bitmap;
                }
            }
        }
        return bitmap;
    }

    /// <summary>
    /// Creates a pattern bitmap.
    /// </summary>
    /// <param name="pattern">The hatch pattern.</param>
    /// <returns>Encoded bitmap bytes.</returns>
    private static byte[] CreatePattern(HatchPattern pattern) {
        var rowBits = new byte[8];
        // Takes the style's 8 row bytes; for example, style 3 reads table bytes 24 to 31.
        Array.Copy(patternData, ((int) pattern.GetHatchStyle()) * 8, rowBits, 0, 8);
        using (var bitmap = new BitmapWrapper(8, 8)) {
            int row, column;
            ArgbColor color;
            for (row = 0; row < 8; row++) {
                for (column = 0; column < 8; column++) {
                    // Bit 7 (mask 128) maps to column 0 and bit 0 to column 7; for example, a row
                    // byte of 129 paints the foreground colour at columns 0 and 7 and the
                    // background elsewhere.
                    color = (rowBits[row] & (128 >> column)) > 0 ? pattern.GetForegroundColor() : pattern.GetBackgroundColor();
                    // Row 0 of the table is drawn at y = 7, so the pattern is flipped vertically
                    // in the bitmap.
                    bitmap.SetPixel(column, 7 - row, color);
                }
            }
            var stream = new MemoryStream();
            // The 8-by-8 bitmap is encoded as PNG, and those bytes are what the cache holds and
            // callers receive.
            bitmap.Save5(stream, ImageFormat6.Png);
            return DataHelper.ToByteArray(stream);
        }
    }

    /// <summary>
    /// Creates a unique identifier string to identify the pattern.
    /// </summary>
    /// <param name="pattern">The hatch pattern.</param>
    /// <returns>Unique identifier string.</returns>
    private static string CreateKey(HatchPattern pattern) {
        // Cache key formatted from the style and the ARGB integers of the background and
        // foreground colours.
        return string.Format(StringDecoder.DecodeString(312491345), pattern.GetHatchStyle(), pattern.GetBackgroundColor().ToArgb(), pattern.GetForegroundColor().ToArgb());
    }
}

internal static class FormatCodeParser {
    /// <summary>
    /// Maps three accepted codes to 1 and five others to 3, using exact, case-sensitive string
    /// equality.
    /// </summary>
    public static int ParseFormatCode(string code) {
        if (code == StringDecoder.DecodeString(312610390)
            || code == StringDecoder.DecodeString(312610404)
            || code == StringDecoder.DecodeString(312610418)) {
            return 1;
        }
        if (code == StringDecoder.DecodeString(312610334)
            || code == StringDecoder.DecodeString(312610324)
            || code == StringDecoder.DecodeString(312610343)
            || code == StringDecoder.DecodeString(312610354)
            || code == StringDecoder.DecodeString(312611292)) {
            return 3;
        }
        // Any other input, including null, ends in an ArgumentException that includes the code in
        // its message.
        throw new System.ArgumentException(string.Format(StringDecoder.DecodeString(312611302), code));
    }
}

internal sealed class CueArgumentWriter : PropertyBinderBase {
    public override string GetName() {
        return StringDecoder.DecodeString(312701490);
    }

    public override CssProperty GetKind() {
        return CssProperty.Cue;
    }

    public override bool IsEmptyAllowed() {
        return false;
    }

    /// <summary>
    /// Splits the value into at most two parts and writes them as two separate properties, first
    /// and second, with the same importance flag.
    /// </summary>
    public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool important) {
        IList<Context2> values = ExpressionNode.Detach(value);
        // A third part is rejected, and the error carries that part's text.
        if (values.Count > 2) {
            throw ErrorFactory.CreateTypeError(values[2].ToString());
        }
        // A single value is repeated so that both written properties receive it.
        if (values.Count == 1) {
            values.Add(values[0]);
        }
        writer.WriteProperty(StringDecoder.DecodeString(312702424), values[0], important);
        writer.WriteProperty(StringDecoder.DecodeString(312702408), values[1], important);
    }
}

internal sealed partial class PathOperation : ResultEventArgs {

    private int secondaryCode;

    private string text;

    /// <summary>
    /// The flag picks between only two content kinds, Tagged or Inlined; the other kinds come from
    /// the factory methods below.
    /// </summary>
    internal PathOperation(string name, bool isTagged, int code, int secondaryCode, ArchiveEntry payload, string text) : base(name, isTagged ? ContentKind.Tagged : ContentKind.Inlined) {
        SetCode(code);
        SetPayload(payload);
        this.secondaryCode = secondaryCode;
        this.text = text;
    }

    internal static PathOperation CreateTagged(string name, ArchiveEntry payload, string text) {
        var operation = new PathOperation(name, ContentKind.Tagged);
        operation.SetPayload(payload);
        operation.text = text;
        return operation;
    }

    internal static PathOperation CreateBracketed(string name, ArchiveEntry payload, string text) {
        var operation = new PathOperation(name, ContentKind.Bracketed);
        operation.SetPayload(payload);
        operation.text = text;
        return operation;
    }

    internal static PathOperation CreateInlined(string name, ArchiveEntry payload, string text) {
        var operation = new PathOperation(name, ContentKind.Inlined);
        operation.SetPayload(payload);
        operation.text = text;
        return operation;
    }

    internal static PathOperation CreateLabel(string name, string text) {
        var operation = new PathOperation(name, ContentKind.Label);
        operation.text = text;
        return operation;
    }

    internal static PathOperation CreateComment(string name, string text) {
        var operation = new PathOperation(name, ContentKind.Comment);
        operation.text = text;
        return operation;
    }

    /// <summary>
    /// Unlike the other factories, this one stores no text; it uses the name as the label and
    /// records the start and end positions.
    /// </summary>
    internal static PathOperation CreateRanged(string name, ArchiveEntry payload, long started, long ended) {
        var operation = new PathOperation(name, ContentKind.Ranged);
        operation.SetLabel(name);
        operation.SetPayload(payload);
        operation.SetStarted(started);
        operation.SetEnded(ended);
        return operation;
    }

    public int GetCode4() {
        return this.secondaryCode;
    }

    public string GetText() {
        return this.text;
    }
}

internal sealed class DescriptionFormatter {
    /// <summary>
    /// Builds a description from the family name and format, then, for each table, its name, its
    /// culture and one of two texts chosen by whether its scope is a GroupItem.
    /// </summary>
    public static string BuildDescription(FontFile font) {
        var builder = new StringBuilder();
        builder.AppendFormat(StringDecoder.DecodeString(312653505), font.GetFamilyNameText());
        builder.AppendFormat(StringDecoder.DecodeString(312653546), font.GetFormat());
        // A null or empty table array both lead to the single fallback text in the else branch.
        if (font.GetTables() != null && font.GetTables().Length != 0) {
            builder.AppendFormat(StringDecoder.DecodeString(312653559));
            foreach (LookupKey table in font.GetTables()) {
                builder.AppendFormat(StringDecoder.DecodeString(312653464), table.GetName());
                builder.AppendFormat(StringDecoder.DecodeString(312653477), table.GetCulture());
                builder.AppendFormat(StringDecoder.DecodeString(312653387), table.GetScope() is GroupItem ? StringDecoder.DecodeString(312653434) : StringDecoder.DecodeString(312653421));
            }
        }
        else {
            builder.AppendFormat(StringDecoder.DecodeString(312653425));
        }
        return builder.ToString();
    }
}

internal sealed class CannyEdgeFilter {

    private ByteGaussianBlurOptions options;

    /// <summary>
    /// Accepts only ByteGaussianBlurOptions, because the blur settings and the two hysteresis
    /// thresholds are read from that type.
    /// </summary>
    public CannyEdgeFilter(SelneNo.ImageFilters.FilterOptions.FilterOptionsBase filterOptions) {
        this.options = filterOptions as ByteGaussianBlurOptions;
        if (this.options == null) {
            throw new System.ArgumentException(StringDecoder.DecodeString(312912880));
        }
    }

    /// <summary>
    /// Reads the red channel of the blurred source and writes grey edge strengths to the
    /// destination at the same rectangle.
    /// </summary>
    public void ApplyCannyEdgeDetection(SelneNo.RasterImage source, SelneNo.RasterImage destination, SelneNo.Rectangle rectangle) {
        // skip border pixels
        const int startX = 1;

        const int startY = 1;
        // The loops cover x and y from 1 to size - 2, leaving a one-pixel frame so that every
        // 3-by-3 neighbour index stays inside the rectangle.
        int stopX = startX + rectangle.Width - 2;
        int stopY = startY + rectangle.Height - 2;
        int innerWidth = rectangle.Width - 2;
        int innerHeight = rectangle.Height - 2;
        int dstStride = rectangle.Width;
        // Both strides equal the rectangle width, because the loaded pixel array covers exactly
        // that rectangle.
        int srcStride = rectangle.Width;
        // Each row's loop advances index by width - 2, and adding 2 lands on column 1 of the next
        // row; for a width of 10, index runs 11 to 18, then 19 + 2 gives 21.
        const int dstOffset = 2;
        // The blur is applied to the source within the rectangle before the pixels are loaded, so
        // gradients are measured on smoothed values.
        source.Filter(rectangle, new SelneNo.ImageFilters.FilterOptions.GaussianBlurFilterOptions(this.options.Size, this.options.Sigma));
        var orientations = new byte[innerWidth * innerHeight];
        // Indexed as [x, y] over the full rectangle; the frame entries stay 0.
        var gradients = new float[rectangle.Width, rectangle.Height];
        float maxGradient = float.NegativeInfinity;

        var pixels = source.LoadPixels(rectangle);
        // Must run first, since it fills the gradients, the orientations and the maximum that
        // suppression needs.
        this.CalculateGradients(pixels, srcStride, 2, startY, startX, stopY, stopX, gradients, orientations, ref maxGradient);
        SelneNo.Color[] edges;
        this.SuppressNonMaxima(pixels, dstStride, startY, startX, stopY, stopX, orientations, 0, gradients, 0, maxGradient, dstOffset, out edges);
        this.ApplyHysteresis(dstStride, startY, startX, stopY, stopX, edges, dstOffset);
        destination.SavePixels(rectangle, edges);
    }

    /// <summary>
    /// Applies Sobel kernels to the red channel, storing each inner pixel's magnitude and quantized
    /// direction and raising maxGradient to the largest magnitude seen.
    /// </summary>
    private void CalculateGradients(SelneNo.Color[] pixels, int stride, int offset, int startY, int startX, int stopY, int stopX, float[,] gradients, byte[] orientations, ref float maxGradient) {
        double orientation;
        int index, y, x;
        double gx, gy;
        int orientationIndex = 0;

        // init working variables
        index = (stride * startY) + startX;
        for (y = startY; y < stopY; y++) {
            x = startX;
            while (x < stopX) {
                double div;

                // gx is (topRight + 2*right + bottomRight) minus the left column, and gy is
                // (topLeft + 2*top + topRight) minus the bottom row, so gy is positive when the
                // top is brighter.
                byte topRight = pixels[index - stride + 1].R;
                byte bottomRight = pixels[index + stride + 1].R;
                byte topLeft = pixels[index - stride - 1].R;
                byte bottomLeft = pixels[index + stride - 1].R;
                byte right = pixels[index + 1].R;
                byte left = pixels[index - 1].R;

                // approximate gradient
                gx = topRight + bottomRight - topLeft - bottomLeft + (2 * (right - left));

                // approximate gradient
                byte top = pixels[index - stride].R;
                byte bottom = pixels[index + stride].R;
                gy = topLeft + topRight - bottomLeft - bottomRight + (2 * (top - bottom));
                // Magnitude is the Euclidean length; for example, gx = 3 and gy = 4 give 5.
                gradients[x, y] = (float) Math.Sqrt((gx * gx) + (gy * gy));
                if (gradients[x, y] > maxGradient) {
                    maxGradient = gradients[x, y];
                }

                // special case
                if (gx == 0) {
                    // A vertical gradient with no horizontal part is reported as 90 degrees, while
                    // a flat one is reported as 0.
                    if (gy == 0) {
                        // gradient is completely flat
                        orientation = 0;
                    }
                    else {
                        orientation = 90;
                    }
                }
                else {
                    // in degrees
                    div = gy / gx;
                    // Folds the angle into [0, 180) degrees, with the constant converting radians
                    // to degrees; for example, gx = 10 and gy = 10 give 45, while gx = -10 and gy
                    // = 10 give 180 - 45 = 135.
                    if (div < 0) {
                        orientation = (180.0d) - (Math.Atan(-div) * 57.29577951308232d);
                    }
                    else {
                        orientation = Math.Atan(div) * 57.29577951308232d;
                    }

                    // fit angle to closed by angle set
                    if (orientation < 22.5) {
                        // Quantizes to the nearest of 0, 45, 90 or 135; for example, gx = 10 and
                        // gy = 1 give about 5.7 degrees, which becomes 0.
                        orientation = 0;
                    }
                    else if (orientation < 67.5) {
                        orientation = 45;
                    }
                    else if (orientation < 112.5) {
                        orientation = 90;
                    }
                    else if (orientation < 157.5) {
                        orientation = 135;
                    }
                    else {
                        // Angles of 157.5 or more lie near 180, which is the same axis as 0.
                        orientation = 0;
                    }
                }

                // Orientations are packed row by row for the inner area only, so suppression must
                // walk pixels in the same order to read them back.
                orientations[orientationIndex] = (byte) orientation;
                x++;
                index++;
                orientationIndex++;
            }

            // Moves index past the right border pixel and the next row's left border pixel.
            index += offset;
        }
    }

    /// <summary>
    /// Keeps a pixel's strength only where it is at least as large as both neighbours along its
    /// quantized direction, scaling survivors to 0 to 255 by maxGradient.
    /// </summary>
    private void SuppressNonMaxima(SelneNo.Color[] pixels, int stride, int startY, int startX, int stopY, int stopX, byte[] orientations, float leftPixel, float[,] gradients, float rightPixel, float maxGradient, int offset, out SelneNo.Color[] edges) {
        // Sized like the source, so frame entries are never written and keep the default Color
        // value.
        edges = new SelneNo.Color[pixels.Length];

        // init working variables
        int y, x;
        int index = (stride * startY) + startX;
        byte orientation;
        int orientationIndex = 0;

        // now - suppression
        for (y = startY; y < stopY; y++) {
            x = startX;
            while (x < stopX) {
                orientation = orientations[orientationIndex];

                // nearest pixels along the gradient direction
                switch (orientation) {
                    // Each orientation produced above is one of 0, 45, 90 or 135, so one case
                    // always runs and both neighbour values are set before the comparison.
                    case 0:
                        leftPixel = gradients[(x - 1), y];
                        rightPixel = gradients[(x + 1), y];
                        break;
                    case 45:
                        leftPixel = gradients[(x - 1), y + 1];
                        rightPixel = gradients[(x + 1), y - 1];
                        break;
                    case 90:
                        leftPixel = gradients[x, y + 1];
                        rightPixel = gradients[x, y - 1];
                        break;
                    case 135:
                        leftPixel = gradients[(x + 1), y + 1];
                        rightPixel = gradients[(x - 1), y - 1];
                        break;
                }

                // if pixel's brightness is not local maximum the remove this pixel
                float gradient = gradients[x, y];
                // A tie with a neighbour keeps the pixel, so plateaus of equal strength survive.
                if ((gradient < leftPixel) || (gradient < rightPixel)) {
                    edges[index] = SelneNo.Color.Black;
                }
                else {
                    // Scaled relative to the strongest gradient; for example, 50 with a maximum of
                    // 200 gives 63. A maximum of 0 means a flat image and yields black.
                    int brightness = maxGradient > 0 ? (int) (gradient / maxGradient * 255f) : 0;
                    edges[index] = SelneNo.Color.FromArgb(brightness, brightness, brightness);
                }

                x++;
                index++;
                orientationIndex++;
            }

            index += offset;
        }
    }

    /// <summary>
    /// Works in place on the suppressed image: values at or above the upper threshold stay as they
    /// are, values below the lower threshold become black, and values in between survive only next
    /// to a strong pixel.
    /// </summary>
    private void ApplyHysteresis(int stride, int startY, int startX, int stopY, int stopX, SelneNo.Color[] edges, int offset) {
        // start at the first inner pixel to skip the border pixels
        int index = (stride * startY) + startX;

        // for each pixel
        for (int y = startY; y < stopY; y++) {
            // In-place order matters, since the left and upper neighbours were already processed
            // in this pass and may have been blackened.
            for (int x = startX; x < stopX; x++, index++) {
                // if pixel is below the upper threshold
                if (edges[index].R < this.options.GetHeightParameter()) {
                    // if current pixel value is below lower threshold then mark pixel as black
                    if (edges[index].R < this.options.GetWidthParameter()) {
                        // mark background pixel as black
                        edges[index] = SelneNo.Color.Black;
                    }
                    else {
                        // now check set of neighboring pixels
                        byte left = edges[index - 1].R;
                        byte right = edges[index + 1].R;
                        byte topLeft = edges[(index - stride - 1)].R;
                        byte top = edges[(index - stride)].R;
                        byte topRight = edges[(index - stride) + 1].R;
                        byte bottomLeft = edges[(index + stride) - 1].R;
                        byte bottom = edges[(index + stride)].R;
                        byte bottomRight = edges[index + stride + 1].R;

                        // pixel is left to current one
                        if (left >= this.options.GetHeightParameter()) {
                            // In a for loop, continue still runs x++ and index++, so the index
                            // stays aligned; a strong left neighbour keeps the pixel.
                            continue;
                        }

                        // The left neighbour is already known to be weak, so the pixel is cleared
                        // only when the other seven neighbours are all below the upper threshold.
                        if ((right < this.options.GetHeightParameter()) && (topLeft < this.options.GetHeightParameter()) && (top < this.options.GetHeightParameter()) &&
                            (topRight < this.options.GetHeightParameter()) && (bottomLeft < this.options.GetHeightParameter()) && (bottom < this.options.GetHeightParameter()) && bottomRight < this.options.GetHeightParameter()) {
                            // all neighboring pixels are black, so mark pixel as black too
                            edges[index] = SelneNo.Color.Black;
                        }
                    }
                }
            }

            // The same border skip as in the other passes, needed because the inner loop visits
            // only width - 2 pixels.
            index += offset;
        }
    }
}

internal sealed class WmfRestoreDcHandler2 : WmfRecordHandler2 {
    /// <summary>
    /// Reads the record's saved-DC value as a signed 16-bit integer; the record passed in must be a
    /// WmfRestoreDc.
    /// </summary>
    public override void SaveDc(SelneNo.FileFormats.Wmf.Objects.WmfObject record, WmfReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord rawRecord) {
        var restoreDc = record as SelneNo.FileFormats.Wmf.Objects.WmfRestoreDc;
        if (restoreDc == null) {
            // The message includes the handler's type name and the received record's type name, to
            // identify the mismatch.
            throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + record.GetType().Name);
        }

        restoreDc.NSavedDc = reader.ReadInt16();
    }

    /// <summary>
    /// Writes the same 16-bit field back, mirroring the read above.
    /// </summary>
    public override void RestoreDc(SelneNo.FileFormats.Wmf.Objects.WmfObject record, BinaryStreamWriter writer) {
        var restoreDc = record as SelneNo.FileFormats.Wmf.Objects.WmfRestoreDc;
        if (restoreDc == null) {
            throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + record.GetType().Name);
        }

        writer.WriteShort(restoreDc.NSavedDc);
    }
}

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class RawDataBlock : PsdResource {
    /// <summary>
    /// Json.NET calls this constructor on deserialization, so a missing or null data value is
    /// rejected there as well.
    /// </summary>
    [JsonConstructor]
    internal RawDataBlock(byte[] data) {
        if (data == null) {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312872502));
        }

        this.data = data;
    }

    public byte[] GetData() {
        return this.data;
    }

    /// <summary>
    /// There is no header, so the size reported is just the payload length.
    /// </summary>
    public override int GetDataSize() {
        return this.data.Length;
    }

    public override int GetHeaderSize() {
        return 0;
    }

    /// <summary>
    /// Writes the bytes as they are, with nothing before or after them.
    /// </summary>
    protected override void WriteContent(SelneNo.StreamContainer stream) {
        stream.Write(this.data);
    }

    [JsonProperty]
    private readonly byte[] data;
}

internal sealed class OpenDocumentNodeReader : OdObjectImporter {
    /// <summary>
    /// Elements routed to this importer are read but leave the object unchanged.
    /// </summary>
    protected override void ImportElement(OdContentLoader loader, SelneNo.FileFormats.OpenDocument.OdObject odObject, XmlNode node) {
        // no operations
    }
}

/// <summary>
/// Holds a label, index, level and a value array that always has exactly 12 entries after
/// SetValues.
/// </summary>
internal sealed class ChannelConfig {
    private string label;

    private int index;

    private int level;

    /// <summary>
    /// Replaced in the constructor by SetValues, so this initial array is not kept.
    /// </summary>
    private int[] values = new int[12];

    public ChannelConfig(string label, int index, int level, int[] values) {
        this.SetLabel(label);
        this.SetIndex(index);
        this.SetLevel(level);
        this.SetValues(values);
    }

    public string GetLabel() {
        return this.label;
    }

    public void SetLabel(string value) {
        this.label = value;
    }

    public int GetIndex() {
        return this.index;
    }

    public void SetIndex(int value) {
        this.index = value;
    }

    public int GetLevel() {
        return this.level;
    }

    public void SetLevel(int value) {
        this.level = value;
    }

    public int[] GetValues() {
        return this.values;
    }

    /// <summary>
    /// Keeps the array length at 12 whatever the input length.
    /// </summary>
    public void SetValues(int[] value) {
        // Null becomes 12 zeros.
        if (value == null) {
            this.values = new int[12];
        }
        else {
            // An array of exactly 12 is stored by reference, so later changes by the caller show
            // through GetValues.
            if (value.Length == 12) {
                this.values = value;
            }
            else {
                // Other lengths are copied into a fresh zeroed array; for example, 5 values fill
                // positions 0 to 4 and leave 5 to 11 as 0, while 15 values keep only the first 12.
                this.values = new int[12];
                for (int i = 0; i < value.Length && i < this.values.Length; i++) {
                    this.values[i] = value[i];
                }
            }
        }
    }
}
