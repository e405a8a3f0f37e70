/*
 * Groups several small, mostly independent types from an imaging and document pipeline: a
 * JSON-backed settings record, a script element that replays its tokens through a PostScript
 * interpreter, arc and ellipse point generators, a TGA exporter, a dithering row loader, a bitmap
 * info header reader and writer, and a few value holders. CurveBuilder's public methods all end in
 * GetArcPoint, which places one point on an ellipse in a plane spanned by two axes, then rotates
 * and translates it. The dithering loader receives incoming rows in Process and keeps them in two
 * padded row buffers. It spreads quantization error from the current row into the next one and
 * hands each finished row to WriteRow, which either batches rows for FlushBuffer or passes them on
 * at once in column chunks.
 */
using Newtonsoft.Json;
/// <summary>
/// With OptIn, only fields marked JsonProperty are serialized, and because these are private fields
/// Newtonsoft uses the field names themselves as JSON keys, so renaming format, keyOff, tag21a,
/// tag210 or the others changes the stored keys; the accessors below store and return values with
/// no range checks.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class ScanSettings
{
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int format;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int keyOff;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int tag21a;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int black;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int splitCol;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int blackCol;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int splitRow;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int blackRow;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private float tag210;
    public int GetFormat()
    {
        return format;
    }
    public void SetFormat(int value)
    {
        format = value;
    }
    public int GetKeyOffset()
    {
        return keyOff;
    }
    public void SetKeyOffset(int value)
    {
        keyOff = value;
    }
    public int GetStride()
    {
        return tag21a;
    }
    public void SetStride(int value)
    {
        tag21a = value;
    }
    public int GetBlackLevel()
    {
        return black;
    }
    public void SetBlackLevel(int value)
    {
        black = value;
    }
    public int GetSplitColumn()
    {
        return splitCol;
    }
    public void SetSplitColumn(int value)
    {
        splitCol = value;
    }
    public int GetBlackColumn()
    {
        return blackCol;
    }
    public void SetBlackColumn(int value)
    {
        blackCol = value;
    }
    public int GetSplitRow()
    {
        return splitRow;
    }
    public void SetSplitRow(int value)
    {
        splitRow = value;
    }
    public int GetBlackRow()
    {
        return blackRow;
    }
    public void SetBlackRow(int value)
    {
        blackRow = value;
    }
    public float GetScale()
    {
        return tag210;
    }
    public void SetScale(float value)
    {
        tag210 = value;
    }
}
/// <summary>
/// The token array is fixed at construction, may not be null, and is replayed through the context's
/// interpreter on every Visit.
/// </summary>
internal abstract class ScriptElement : BoundedText
{
    private readonly ArrayValue source;
    protected ScriptElement(ArrayValue source, string name, char delimiter = '\0') : base(name, delimiter)
    {
        if (source == null)
        {
            throw new System.ArgumentException(StringDecoder.DecodeString(312945233));
        }
        this.source = source;
    }
    public ArrayValue GetSource()
    {
        return source;
    }
    public override void Visit(PostScriptContext context)
    {
        PostScriptParser interpreter = context.Interpreter;
        // The two bgtj calls with different strings run directly before and after ProcessTokens,
        // so the source tokens are processed between them; if ProcessTokens throws, the second
        // bgtj call is skipped.
        interpreter.bgtj(StringDecoder.DecodeString(312942995));
        interpreter.ProcessTokens((System.Collections.Generic.IEnumerable<object>)GetSource(), false);
        interpreter.bgtj(StringDecoder.DecodeString(312943015));
    }
}
[TagAttribute]
internal sealed class CurveBuilder
{
    /// <summary>
    /// Uses axisX (1,0,0,1) and axisZ (0,0,1,1), so the arc lies in the plane of X and the cross
    /// product of Z and X, around center.
    /// </summary>
    public static Vector4D[] BuildArcSegments(float radiusX, float radiusY, Vector4D center, float sweepAngle, float startAngle, float rotation, RoundingMode mode)
    {
        return BuildArcSegments(radiusX, radiusY, center, new Vector4D(1d, 0d, 0d, 1d), new Vector4D(0d, 0d, 1d, 1d), sweepAngle, startAngle, rotation, mode);
    }
    /// <summary>
    /// Angles are in degrees, and a negative sweep makes the angles run downward from startAngle;
    /// points sit at startAngle plus multiples of 1/step degrees, with a final point placed exactly
    /// at startAngle + sweepAngle.
    /// </summary>
    public static Vector4D[] BuildArcSegments(float radiusX, float radiusY, Vector4D center, Vector4D axisX, Vector4D axisZ, float sweepAngle, float startAngle, float rotation, RoundingMode mode)
    {
        // A zero sweep returns an empty array, which also keeps GetArcStepSize from dividing by
        // zero.
        if (sweepAngle == 0f)
        {
            return new Vector4D[0];
        }
        Vector4D[] points;
        int i;
        int extra;
        extra = 0;
        // A sweep with a fractional part, such as 45.5, gets one point on top of the truncated
        // count.
        if (sweepAngle % 1f != 0f)
        {
            extra = 1;
        }
        float step;
        Matrix4 translation;
        Matrix4 rotationMatrix;
        int direction;
        direction = (sweepAngle < 0f) ? -1 : 1;
        step = GetArcStepSize(sweepAngle, mode);
        // The length is |sweep| times points per degree, truncated; e.g. sweep 5 in a mode other
        // than Medium or Low gives step 2 and 10 points, nine at 0, 0.5 … 4 degrees past
        // startAngle and the last at 5.
        points = new Vector4D[(int)((System.Math.Abs(sweepAngle) * step) + extra)];
        translation = Matrix4.Translation(center.GetX(), center.GetY(), center.GetZ());
        // The Z rotation is applied in GetArcPoint before the translation, so it turns the ellipse
        // about its own center rather than about the origin.
        rotationMatrix = Matrix4.RotationZ(rotation);
        // The loop stops one short, so the last slot is filled from the exact end angle rather
        // than from i / step.
        for (i = 0; i < points.Length - 1; i++)
        {
            points[i] = GetArcPoint(radiusX, radiusY, translation, axisX, axisZ, ((i / step) * direction) + startAngle, rotationMatrix);
        }
        points[points.Length - 1] = GetArcPoint(radiusX, radiusY, translation, axisX, axisZ, sweepAngle + startAngle, rotationMatrix);
        return points;
    }
    /// <summary>
    /// Returns points per degree of sweep: at least 1, or 10 / |angle| for sweeps under 10 degrees,
    /// so short arcs get about ten points; Medium divides by 4, Low by 10, and other modes keep the
    /// value. For angle 90: step 1, Medium 0.25 (22 points), Low 0.1 (9 points).
    /// </summary>
    public static float GetArcStepSize(float angle, RoundingMode mode)
    {
        float step;
        step = System.Math.Max(1f, System.Math.Abs((10f) / angle));
        if (mode == RoundingMode.Medium)
        {
            step /= 4f;
        }
        else
        {
            if (mode == RoundingMode.Low)
            {
                step /= 10f;
            }
        }
        return step;
    }
    /// <summary>
    /// Takes start and end in radians, rounds both to whole degrees and steps by a whole number of
    /// degrees (at least 1) from start while the angle stays at or below end. With 0 to π/2 and
    /// count 4: step 30, points 0, 30, 60, 90; with 0 to 100 degrees and count 4: step 33, points
    /// 0, 33, 66, 99, so end is not always reached. An end below start gives an empty array.
    /// </summary>
    public static Vector4D[] SampleRange(float radius, float aspectRatio, Vector4D center, Vector4D axisX, Vector4D axisZ, float startAngle, float endAngle, int count)
    {
        int angle;
        int start;
        int end;
        start = (int)(System.Math.Round(GeometryMath.RadiansToDegrees(startAngle), 0));
        end = (int)(System.Math.Round(GeometryMath.RadiansToDegrees(endAngle), 0));
        System.Collections.Generic.List<Vector4D> points;
        int step;
        step = (int)(System.Math.Max(System.Math.Round((double)(end - start) / (count - 1), 0), 1d));
        points = new System.Collections.Generic.List<Vector4D>();
        Matrix4 translation;
        translation = Matrix4.Translation(center.GetX(), center.GetY(), center.GetZ());
        angle = start;
        while (angle <= end)
        {
            Vector4D point;
            point = GetArcPoint(radius, radius * aspectRatio, translation, axisX, axisZ, angle);
            points.Add(point);
            angle += step;
        }
        return points.ToArray();
    }
    /// <summary>
    /// Passes a rotation of zero about Z, so only the translation moves the point.
    /// </summary>
    private static Vector4D GetArcPoint(float radiusX, float radiusY, Matrix4 translation, Vector4D axisX, Vector4D axisZ, float angle)
    {
        return GetArcPoint(radiusX, radiusY, translation, axisX, axisZ, angle, Matrix4.RotationZ(0d));
    }
    /// <summary>
    /// Computes radiusX·cos·axisX + radiusY·sin·axisY, where axisY is the cross product of axisZ
    /// and axisX; the angle is in degrees and converted here. The axes are used as given, so axes
    /// that are not unit length scale the ellipse. W is set to 1 before the rotation and then the
    /// translation are applied.
    /// </summary>
    private static Vector4D GetArcPoint(float radiusX, float radiusY, Matrix4 translation, Vector4D axisX, Vector4D axisZ, float angle, Matrix4 rotation)
    {
        Vector4D axisY;
        double sin;
        double cos;
        Vector4D point;
        point = new Vector4D();
        axisY = Vector4D.Cross(axisZ, axisX);
        sin = System.Math.Sin(angle * 3.141592653589793 / 180d);
        cos = System.Math.Cos(angle * 3.141592653589793 / 180d);
        point.SetX((float)((radiusX * cos * axisX.GetX()) + (radiusY * sin * axisY.GetX())));
        point.SetY((float)((radiusX * cos * axisX.GetY()) + (radiusY * sin * axisY.GetY())));
        point.SetZ((float)((radiusX * cos * axisX.GetZ()) + (radiusY * sin * axisY.GetZ())));
        point.SetW(1d);
        point.Transform(rotation);
        point.Transform(translation);
        return point;
    }
    /// <summary>
    /// Builds the arc between two points from a bulge, the tangent of a quarter of the included
    /// angle, so bulge 1 is a half circle and a negative bulge bends to the other side. Returns
    /// null when the points coincide within 1e-13; the center's Z is 0.
    /// </summary>
    public static Vector4D[] ArcFromPoints(Vector4D start, Vector4D end, double bulge, RoundingMode mode)
    {
        double startAngle;
        double sweepAngle;
        int direction;
        double chord;
        double radius;
        double offset;
        double sagitta;
        bool ascending;
        double epsilon;
        epsilon = 1e-13;
        // Ascending is decided by X, and by Y only when the X values are equal within epsilon; it
        // selects how the start angle and sweep are normalized below.
        ascending = start.GetX() < end.GetX();
        if (System.Math.Abs(start.GetX() - end.GetX()) < epsilon)
        {
            ascending = start.GetY() < end.GetY();
            if (System.Math.Abs(start.GetY() - end.GetY()) < epsilon)
            {
                return null;
            }
        }
        double includedAngle;
        includedAngle = 4d * System.Math.Atan(bulge);
        // Example: start (0,0), end (2,0), bulge 1 gives included angle π, chord 2, sagitta 1,
        // radius (4 + 4) / 8 = 1 and offset 0, so the center is (1,0); sagitta and radius take the
        // sign of the bulge.
        chord = Vector4D.Distance(start, end);
        sagitta = chord * System.Math.Tan(includedAngle / 4d) / 2d;
        radius = ((4d * sagitta * sagitta) + (chord * chord)) / (8d * sagitta);
        direction = 1;
        if (bulge < 0d)
        {
            direction = -1;
        }
        double unitX;
        unitX = (end.GetX() - start.GetX()) / chord;
        double unitY;
        unitY = (end.GetY() - start.GetY()) / chord;
        offset = System.Math.Sqrt((radius * radius) - ((chord * chord) / 4d));
        // When the radius is nearly half the chord, rounding can make the square root's argument
        // slightly negative; the NaN becomes 0, which puts the center at the chord's midpoint.
        if (double.IsNaN(offset))
        {
            offset = 0d;
        }
        double centerX;
        centerX = ((start.GetX() + end.GetX()) / 2d) - (direction * offset * unitY);
        double centerY;
        centerY = ((start.GetY() + end.GetY()) / 2d) + (direction * offset * unitX);
        // If |radius| < |sagitta|, the arc is more than a half circle (|bulge| > 1), so the center
        // moves to the other side of the chord; bulge 2 gives a sagitta equal to the chord and a
        // radius of 5/8 of it.
        if (System.Math.Abs(radius) < System.Math.Abs(sagitta))
        {
            centerX = ((start.GetX() + end.GetX()) / 2d) + (direction * offset * unitY);
            centerY = ((start.GetY() + end.GetY()) / 2d) - (direction * offset * unitX);
        }
        double lineAngle;
        lineAngle = GeometryMath.LineAngle(new PointD3(start.GetX(), start.GetY()), new PointD3(end.GetX(), end.GetY()));
        double sweepDegrees;
        Vector4D center;
        center = new Vector4D(centerX, centerY, 0d, 1d);
        sweepDegrees = GeometryMath.RadiansToDegrees(includedAngle);
        double complement;
        complement = 180d - sweepDegrees;
        startAngle = -lineAngle - ((direction * complement) / 2d);
        // The sweep takes the sign opposite to the bulge, and the start combines the chord angle
        // with half the complement of the included angle.
        sweepAngle = -direction * sweepDegrees;
        // For chords that are not ascending, the start is shifted by 180 degrees. Where a branch
        // adds the sweep to the start and negates the sweep, it describes the same span traversed
        // from its other end, so only the point order changes.
        if (!ascending)
        {
            if (System.Math.Abs(startAngle) < 180d)
            {
                startAngle += 180d;
                if (startAngle < 0d)
                {
                    startAngle += sweepAngle;
                    sweepAngle *= -1d;
                }
                else
                {
                    if (direction > 0)
                    {
                        startAngle += sweepAngle;
                        sweepAngle *= -1d;
                    }
                }
            }
            else
            {
                startAngle -= 180d;
            }
        }
        // For ascending chords, a negative start is moved up by 360 degrees and reversed the same
        // way; a start that is not negative is reversed only for a positive bulge.
        if (ascending && System.Math.Abs(startAngle) < 180d)
        {
            if (startAngle < 0d)
            {
                startAngle = 360d + startAngle + sweepAngle;
                sweepAngle *= -1d;
            }
            else
            {
                if (direction > 0)
                {
                    startAngle += sweepAngle;
                    sweepAngle *= -1d;
                }
            }
        }
        // The radius is negative for a negative bulge; only its magnitude is passed, since the
        // direction is already in the center and the sweep.
        radius = System.Math.Abs(radius);
        return BuildArcSegments((float)radius, (float)radius, center, (float)sweepAngle, (float)startAngle, 0f, mode);
    }
}
/// <summary>
/// Apply makes a fixed sequence of calls: bfek, then bfeo, two bfeq calls, a bfet carrying the
/// stored text, and bfep last; the second bfeq's second argument and bfet's first argument come
/// from the same string id.
/// </summary>
internal sealed class LabelBlock : SlideAction
{
    private readonly string text;
    public LabelBlock(string text)
    {
        this.text = text;
    }
    public override void Apply(ActionTarget target)
    {
        target.bfek(StringDecoder.DecodeString(312833399));
        target.bfeo();
        target.bfeq(StringDecoder.DecodeString(312833292), StringDecoder.DecodeString(312833280));
        target.bfeq(StringDecoder.DecodeString(312833298), StringDecoder.DecodeString(312833323));
        target.bfet(StringDecoder.DecodeString(312833323), text, true);
        target.bfep();
    }
}
/// <summary>
/// Immutable holder of two slices and a length; the constructor does not check that length agrees
/// with the slices.
/// </summary>
internal sealed class BoundedPair<T0>
{
    public readonly ArraySlice3<T0> Start;
    public readonly ArraySlice3<T0> End;
    public readonly long Length;
    public BoundedPair(ArraySlice3<T0> start, ArraySlice3<T0> end, long length)
    {
        Start = start;
        End = end;
        Length = length;
    }
}
internal sealed class RendererFactory
{
    public IStringList CreateRenderer(ItemTable table, IDocumentLoader2 loader)
    {
        // The cast goes through object, so a loader that is not a ParseContext throws
        // InvalidCastException here, while a null loader passes through as null.
        return new ConverterBase(table, (ParseContext)(object)loader);
    }
}
/// <summary>
/// Only RenderRaster does export work: CanExport always reports false, ShouldStopExport reports
/// true, and ExportSingleImage throws NotSupportedException.
/// </summary>
internal sealed class TgaExporter : ImageExporterBase
{
    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetFormatName()
    {
        return StringDecoder.DecodeString(312536097);
    }
    public void SaveTga(SelneNo.FileFormats.Tga.TgaImage image, System.IO.Stream stream)
    {
        // Validation runs before Save is called, so an incomplete image raises its exception
        // before Save writes anything to the stream.
        ValidateImage(image);
        image.Save(stream);
    }
    protected override bool CanExport(SelneNo.Image image, SelneNo.ImageOptionsBase options)
    {
        return false;
    }
    protected override bool ShouldStopExport()
    {
        return true;
    }
    protected override void ExportSingleImage(SelneNo.Image image, System.IO.Stream stream, SelneNo.ImageOptionsBase options, SelneNo.Rectangle bounds)
    {
        throw new System.NotSupportedException();
    }
    protected override void RenderRaster(ExporterBase.PageContext context, SelneNo.RasterImage image, System.IO.Stream stream, SelneNo.ImageOptionsBase options, SelneNo.Rectangle bounds)
    {
        SelneNo.FileFormats.Tga.TgaImage tgaImage = null;
        bool crop;
        // An existing TgaImage is reused only when the requested bounds equal the image's bounds;
        // any other raster, and every crop, goes through a new TgaImage built from the raster and
        // given its Usage value, so Crop is called only on that new instance.
        crop = !bounds.Equals(image.Bounds);
        if (!crop)
        {
            tgaImage = image as SelneNo.FileFormats.Tga.TgaImage;
        }
        if (tgaImage == null)
        {
            tgaImage = new SelneNo.FileFormats.Tga.TgaImage(image);
            tgaImage.__ne4afd754acae2b44bbbc0fdd(image.Usage);
        }
        if (crop)
        {
            tgaImage.Crop(bounds);
        }
        SaveTga(tgaImage, stream);
    }
    /// <summary>
    /// A null image throws ArgumentNullException, and missing parts throw FormatException; cvos and
    /// cvpa are always checked, while the three inner checks apply only when cvoo, cast to byte, is
    /// nonzero.
    /// </summary>
    private void ValidateImage(SelneNo.FileFormats.Tga.TgaImage image)
    {
        if (image == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312536119));
        }
        if (image.cvos() == null)
        {
            throw new System.FormatException(StringDecoder.DecodeString(312537034));
        }
        if ((byte)image.cvoo() != 0)
        {
            if (image.cvos().GetImageSpecification() == null)
            {
                throw new System.FormatException(StringDecoder.DecodeString(312537044));
            }
            if (image.cvou() == null)
            {
                throw new System.FormatException(StringDecoder.DecodeString(312537074));
            }
            if (image.cvou().GetImageData() == null)
            {
                throw new System.FormatException(StringDecoder.DecodeString(312536978));
            }
        }
        if (image.cvpa() == null)
        {
            throw new System.FormatException(StringDecoder.DecodeString(312537019));
        }
    }
}
internal sealed partial class DitheringPixelLoader2 : DitheringPixelLoader
{
    /// <summary>
    /// Receives the dithered rows through ProcessArea.
    /// </summary>
    private readonly SelneNo.IPartialArgb32PixelLoader pixelLoader;
    /// <summary>
    /// A copy of ainn's ARGB entries, indexed by the result of GetNearestColorIndex.
    /// </summary>
    private readonly int[] paletteEntries;
    /// <summary>
    /// Each row buffer has width + 2 slots, with ainl in columns 0 and width + 1, and image column
    /// x at index x + 1, so neighbour reads at c - 1 and c + 1 never leave the array.
    /// </summary>
    private int[] currentRow;
    private int[] nextRow;
    /// <summary>
    /// Rows copied into buffer and not yet passed on; FlushBuffer resets the count to 0.
    /// </summary>
    private int bufferedRows;
    private System.Collections.Generic.IList<int> buffer;
    /// <summary>
    /// The band of rows that buffer stands for; its Width decides which path WriteRow takes, and it
    /// moves down as rows are passed on.
    /// </summary>
    private SelneNo.Rectangle bufferArea;
    /// <summary>
    /// Complete input rows seen; while it is 0, the incoming row goes into currentRow instead of
    /// nextRow.
    /// </summary>
    private int rowsRead;
    private SelneNo.IColorPalette palette;
    public DitheringPixelLoader2(int width, int height, SelneNo.Rectangle bounds, int depth, SelneNo.IColorPalette palette, SelneNo.IPartialArgb32PixelLoader loader, bool hasTransparentColor, int transparentColor, int backgroundColor) : base(width, height, depth, bounds, loader, hasTransparentColor, transparentColor, backgroundColor, palette)
    {
        pixelLoader = loader;
        currentRow = new int[width + 2];
        nextRow = new int[width + 2];
        currentRow[0] = ainl;
        currentRow[width + 1] = ainl;
        nextRow[0] = ainl;
        nextRow[width + 1] = ainl;
        paletteEntries = new int[ainn.EntriesCount];
        // BlockCopy counts bytes, so EntriesCount << 2 copies EntriesCount four-byte ints.
        System.Buffer.BlockCopy(ainn.Argb32Entries, 0, paletteEntries, 0, ainn.EntriesCount << 2);
    }
    public override void Process(SelneNo.Rectangle rectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        InitializeBuffer();
        int offset;
        int i;
        int row;
        int width;
        bool padding;
        int[] target;
        width = rectangle.Width;
        int total;
        total = width * rectangle.Height;
        // A positive limit caps width × height for one call; a limit of zero or less turns the
        // check off.
        if (BitmapAllocator.GetMaxPixelCount() > 0)
        {
            if (total > BitmapAllocator.GetMaxPixelCount())
            {
                throw new System.OutOfMemoryException();
            }
        }
        int copyWidth;
        int top;
        int left;
        bool reachesRight;
        // Each input row contributes min(image width, rectangle width) pixels, written at column
        // left + 1 to skip the padding column.
        copyWidth = System.Math.Min(GetWidth(), width);
        top = rectangle.Top;
        left = rectangle.Left;
        reachesRight = rectangle.Right == GetWidth();
        padding = false;
        offset = 0;
        // The loop runs while input pixels remain or while a padding row is still due.
        while (offset < total | padding)
        {
            target = nextRow;
            if (rowsRead == 0)
            {
                target = currentRow;
            }
            // The padding row of ainl stands in for a row after the last image row, so the last
            // real row can still be diffused and written.
            if (padding)
            {
                for (i = 1; i < GetWidth(); i++)
                {
                    target[i] = ainl;
                }
            }
            else
            {
                System.Buffer.BlockCopy(pixels, offset << 2, target, left + 1 << 2, copyWidth << 2);
            }
            offset += copyWidth;
            // A copied row counts as complete only when the rectangle reaches the image's right
            // edge.
            if (reachesRight)
            {
                rowsRead++;
                if (rowsRead > 1)
                {
                    DiffuseError(currentRow, nextRow);
                    // currentRow lags two rows behind the input consumed; with top 0, after the
                    // second row offset is 2·width and row is 0.
                    row = offset / width - 2 + top;
                    WriteRow(row);
                    // Stops after the last row of ainh or of the image has been written.
                    if (row == ainh.Bottom - 1 || row == GetHeight() - 1)
                    {
                        break;
                    }
                    int[] swap;
                    // The swap turns the next row into the current one and reuses the old current
                    // buffer for the next input row.
                    swap = currentRow;
                    currentRow = nextRow;
                    nextRow = swap;
                    // After row height - 2 is written, row height - 1 is in currentRow, so the
                    // next pass fills nextRow with padding instead of input.
                    padding = row == GetHeight() - 2;
                }
            }
        }
        // Passes on the last batched rows; see FlushBuffer for how the final band is sized to fill
        // exactly.
        FlushBuffer();
    }
    protected override void ReleaseManagedResources()
    {
        // buffer is disposed only when it implements IDisposable; a plain array is simply dropped.
        if (buffer is System.IDisposable disposable)
        {
            disposable.Dispose();
        }
        base.ReleaseManagedResources();
    }
    /// <summary>
    /// Passes currentRow on as image row row, limited to ainh; rows outside ainh are dropped.
    /// </summary>
    private void WriteRow(int row)
    {
        int left;
        int count;
        int right;
        int chunkWidth;
        int offset;
        int start;
        int width;
        SelneNo.Rectangle rowRect;
        rowRect = new SelneNo.Rectangle(0, row, GetWidth(), 1);
        SelneNo.Rectangle visible;
        visible = SelneNo.Rectangle.Intersect(ainh, rowRect);
        if (visible.Width > 0)
        {
            if (visible.Height > 0)
            {
                if (bufferArea.Width == ainh.Width)
                {
                    // Flushing first processes a full batch and resets bufferedRows, so the copy
                    // offset stays within bufferArea.Height rows; with height 4, the fifth row
                    // triggers a flush and lands in slot 0.
                    FlushBuffer();
                    offset = bufferedRows * bufferArea.Width;
                    start = ainh.Left + 1;
                    width = bufferArea.Width;
                    ArrayUtils.CopyElements(currentRow, (long)start, buffer, (long)offset, (long)width);
                    bufferedRows++;
                    return;
                }
                // Otherwise the row is cut into chunks of at most bufferArea.Width, each copied to
                // the start of buffer and passed on at once; a width of 10 with chunk width 4
                // gives chunks of 4, 4 and 2.
                left = ainh.Left;
                right = ainh.Right;
                chunkWidth = bufferArea.Width;
                count = System.Math.Min(right - left, chunkWidth);
                while (count > 0)
                {
                    ArrayUtils.CopyElements(currentRow, (long)(left + 1), buffer, 0L, (long)count);
                    SelneNo.Rectangle chunk;
                    chunk = new SelneNo.Rectangle(left, bufferArea.Top, count, 1);
                    ProcessArea(chunk);
                    left += count;
                    count = System.Math.Min(right - left, chunkWidth);
                }
                // On this path the band moves down one row per written row.
                bufferArea.Offset(0, 1);
            }
        }
    }
    /// <summary>
    /// Acts only once bufferedRows reaches bufferArea.Height, then passes the whole band on, moves
    /// it down and clips its bottom to ainh.Bottom. With 10 rows and band height 4, bands 0–3 and
    /// 4–7 are followed by 8–9 of height 2, which fills after two more rows.
    /// </summary>
    private void FlushBuffer()
    {
        if (bufferedRows > bufferArea.Height - 1)
        {
            SelneNo.Rectangle area;
            area = new SelneNo.Rectangle(ainh.Left, bufferArea.Top, bufferArea.Width, bufferArea.Height);
            ProcessArea(area);
            bufferArea.Offset(0, bufferedRows);
            if (bufferArea.Bottom > ainh.Bottom)
            {
                bufferArea = SelneNo.Rectangle.FromLeftTopRightBottom(bufferArea.Left, bufferArea.Top, bufferArea.Right, ainh.Bottom);
            }
            bufferedRows = 0;
        }
    }
    /// <summary>
    /// With a chunked buffer, each tile overlapping area gets its overlap passed with the tile's
    /// own data; otherwise buffer is cast to int[] (the cast throws for any other type) and area is
    /// passed whole.
    /// </summary>
    private void ProcessArea(SelneNo.Rectangle area)
    {
        if (buffer is BufferedList<int> chunks)
        {
            foreach (ImageTile<int> tile in chunks.EnumerateChunks(true))
            {
                SelneNo.Rectangle part;
                part = SelneNo.Rectangle.Intersect(tile.bounds, area);
                if (part.IsEmpty)
                {
                    continue;
                }
                if (part.Width > 0 && part.Height > 0)
                {
                    pixelLoader.Process(part, tile.data, part.Location, new SelneNo.Point(part.Right, part.Bottom));
                }
            }
        }
        else
        {
            pixelLoader.Process(area, (int[])buffer, area.Location, new SelneNo.Point(area.Right, area.Bottom));
        }
    }
    /// <summary>
    /// Floyd–Steinberg diffusion: each pixel is replaced by its nearest palette colour after
    /// RemapIndex, and the per-channel error goes 7/16 to the right, 3/16 below-left, 5/16 below
    /// and 1/16 below-right. Working left to right, the right neighbour already carries error by
    /// its turn.
    /// </summary>
    private void DiffuseError(int[] current, int[] next)
    {
        for (int c = 1; c < GetWidth() + 1; c++)
        {
            int color;
            int pixel;
            int right;
            int bottomLeft;
            int bottom;
            int bottomRight;
            pixel = current[c];
            right = current[c + 1];
            bottomLeft = next[c - 1];
            bottom = next[c];
            bottomRight = next[c + 1];
            // Because && binds tighter than ||, when aing is set a pixel is left as it is and
            // spreads no error if it or any of its four neighbours equals ainj.
            if (!aing || pixel != ainj && right != ainj && bottomLeft != ainj && bottom != ainj && bottomRight != ainj)
            {
                color = paletteEntries[palette.GetNearestColorIndex(pixel)];
                color = RemapIndex(color);
                double errorRed;
                double errorGreen;
                double errorBlue;
                int newRed;
                int newGreen;
                int newBlue;
                int oldRed;
                int oldGreen;
                int oldBlue;
                newRed = ((color >> 16) & 255);
                newGreen = ((color >> 8) & 255);
                newBlue = ((color) & 255);
                oldRed = ((pixel >> 16) & 255);
                oldGreen = ((pixel >> 8) & 255);
                oldBlue = ((pixel) & 255);
                // Example: red 200 quantized to 184 gives error 1, so the neighbours' red rises by
                // 7, 3, 5 and 1 before clamping.
                errorRed = (oldRed - newRed) / 16d;
                errorGreen = (oldGreen - newGreen) / 16d;
                errorBlue = (oldBlue - newBlue) / 16d;
                current[c] = color;
                int red;
                int green;
                int blue;
                red = Clamp((int)(((right >> 16) & 255) + (7d * errorRed)));
                green = Clamp((int)(((right >> 8) & 255) + (7d * errorGreen)));
                blue = Clamp((int)(((right) & 255) + (7d * errorBlue)));
                // -16777216 is 0xFF000000, so every updated neighbour is opaque; at c = 1 and c =
                // width, the writes land in the padding columns.
                current[c + 1] = RemapIndex((-16777216) | (red << 16) | (green << 8) | blue);
                red = Clamp((int)(((bottomLeft >> 16) & 255) + (3d * errorRed)));
                green = Clamp((int)(((bottomLeft >> 8) & 255) + (3d * errorGreen)));
                blue = Clamp((int)(((bottomLeft) & 255) + (3d * errorBlue)));
                next[c - 1] = RemapIndex((-16777216) | (red << 16) | (green << 8) | blue);
                red = Clamp((int)(((bottom >> 16) & 255) + (5d * errorRed)));
                green = Clamp((int)(((bottom >> 8) & 255) + (5d * errorGreen)));
                blue = Clamp((int)(((bottom) & 255) + (5d * errorBlue)));
                next[c] = RemapIndex((-16777216) | (red << 16) | (green << 8) | blue);
                red = Clamp((int)(((bottomRight >> 16) & 255) + errorRed));
                green = Clamp((int)(((bottomRight >> 8) & 255) + errorGreen));
                blue = Clamp((int)(((bottomRight) & 255) + errorBlue));
                next[c + 1] = RemapIndex((-16777216) | (red << 16) | (green << 8) | blue);
            }
        }
    }
    /// <summary>
    /// Keeps a channel within 0–255 after the weighted error is added and truncated by the int
    /// cast.
    /// </summary>
    private int Clamp(int value)
    {
        if (value > 255)
        {
            return 255;
        }
        if (value < 0)
        {
            return 0;
        }
        return value;
    }
}
/// <summary>
/// Fields in BMP info header order; HeaderSize defaults to 40.
/// </summary>
internal sealed class BitmapInfoHeader2
{
    internal int Width;
    internal int Height;
    internal ushort Planes;
    internal ushort BitsPerPixel;
    internal uint Compression;
    internal uint ImageSize;
    internal int XPixelsPerMeter;
    internal int YPixelsPerMeter;
    internal uint ColorsUsed;
    internal uint ColorsImportant;
    internal int HeaderSize = 40;
    internal BitmapInfoHeader2()
    {
    }
    internal void ReadFrom(System.IO.BinaryReader reader)
    {
        HeaderSize = reader.ReadInt32();
        // A 12-byte core header has 16-bit width and height and stops after the bit depth, so the
        // later fields keep their previous values, which are zero for a new instance.
        if (HeaderSize == 12)
        {
            // Forced to 40 because WriteTo always writes the 40-byte layout.
            HeaderSize = 40;
            Width = reader.ReadUInt16();
            Height = reader.ReadUInt16();
            Planes = reader.ReadUInt16();
            BitsPerPixel = reader.ReadUInt16();
            return;
        }
        Width = reader.ReadInt32();
        Height = reader.ReadInt32();
        Planes = reader.ReadUInt16();
        BitsPerPixel = reader.ReadUInt16();
        Compression = reader.ReadUInt32();
        ImageSize = reader.ReadUInt32();
        XPixelsPerMeter = reader.ReadInt32();
        YPixelsPerMeter = reader.ReadInt32();
        ColorsUsed = reader.ReadUInt32();
        ColorsImportant = reader.ReadUInt32();
        // Extra header bytes are skipped, except with bitfields, whose masks open them and are
        // then read as the palette.
        if (HeaderSize > 40)
        {
            if (Compression != 3u)
            {
                reader.ReadBytes(HeaderSize - 40);
            }
            HeaderSize = 40;
        }
    }
    internal void WriteTo(System.IO.BinaryWriter writer)
    {
        // The writes total 4+4+4+2+2+4+4+4+4+4+4 = 40 bytes, whatever HeaderSize holds.
        writer.Write(HeaderSize);
        writer.Write(Width);
        writer.Write(Height);
        writer.Write(Planes);
        writer.Write(BitsPerPixel);
        writer.Write(Compression);
        writer.Write(ImageSize);
        writer.Write(XPixelsPerMeter);
        writer.Write(YPixelsPerMeter);
        writer.Write(ColorsUsed);
        writer.Write(ColorsImportant);
    }
    /// <summary>
    /// Palette size in bytes: at 16 or 32 bpp, 12 bytes for three masks with compression 3 and 0
    /// otherwise, and 0 at 24 bpp; other depths use 4 bytes per entry, with ColorsUsed entries or
    /// 2^bpp when it is 0. For example, 8 bpp with ColorsUsed 0 gives 1024, and 4 bpp with
    /// ColorsUsed 6 gives 24.
    /// </summary>
    internal int GetPaletteSize()
    {
        if (BitsPerPixel == 32 || BitsPerPixel == 16)
        {
            if (Compression != 3u)
            {
                return 0;
            }
            return 12;
        }
        if (BitsPerPixel == 24)
        {
            return 0;
        }
        return ((ColorsUsed != 0u ? (int)ColorsUsed : 1 << BitsPerPixel)) * 4;
    }
}
internal sealed class RasterRowCache : ResizeLoaderBase
{
    private readonly SelneNo.Rectangle bounds;
    private BufferedList<int> rowBuffer;
    private SelneNo.Rectangle bufferArea;
    private SelneNo.Rectangle requestArea;
    private int firstRow;
    private int rowCount;
    protected override void ReleaseManagedResources()
    {
        ReleaseBuffer();
        base.ReleaseManagedResources();
    }
    private void ReleaseBuffer()
    {
        if (rowBuffer != null)
        {
            rowBuffer.Dispose();
            rowBuffer = null;
        }
    }
    private sealed class RowFiller
    {
        public int Value;
        public int Count;
        /// <summary>
        /// Writes Value into the first Count ints at destination with no bounds check, so the
        /// caller must give it room for Count ints.
        /// </summary>
        internal unsafe void Fill(int* destination, int* source)
        {
            for (int c = 0; c < Count; c++)
            {
                destination[c] = Value;
            }
        }
    }
}
internal sealed class PairedDataSource : ValueNodeBase
{
    private readonly LengthValue2 primary;
    private readonly LengthValue2 secondary;
    /// <summary>
    /// The value must be an OptionList; one item sets both lengths to the same object, and with two
    /// or more items only the first two are used.
    /// </summary>
    private PairedDataSource(ValueBase value) : base(value)
    {
        OptionList options;
        options = value as OptionList;
        if (options.Count() == 1)
        {
            LengthValue2 single;
            single = LengthValue2.Create(options[0]);
            secondary = single;
            primary = single;
            return;
        }
        primary = LengthValue2.Create(options[0]);
        secondary = LengthValue2.Create(options[1]);
    }
    internal static PairedDataSource Create(ValueBase value)
    {
        return new PairedDataSource(value);
    }
    public LengthValue2 GetPrimary()
    {
        return primary;
    }
    public LengthValue2 GetSecondary()
    {
        return secondary;
    }
}
