/*
 * Gathers several small helpers from an image and CAD pipeline, each working on its own: color
 * value holders with value equality, a normalized convolution kernel builder, pixel decoders for
 * 16-bit channel data, bit-packed header fields, record serializers and a PNG IEND chunk reader.
 * The largest piece walks the figures of a graphic group and replays each segment as drawing calls
 * on a metafile recorder. While doing so it collects the bounds of the rectangles, quads and
 * polygons it draws. One instance field tracks whether the next segment must start a new figure,
 * and each drawing helper updates it as it finishes.
 */
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Tiff.Enums;

/// <summary>
/// Holds four 8-bit CMYK components; the byte type keeps each one in the range 0-255.
/// </summary>
internal sealed class CmykColor3 : ChangeNotifier3
{
    private byte cyan;
    private byte magenta;
    private byte yellow;
    private byte black;

    internal CmykColor3(byte cyan, byte magenta, byte yellow, byte black)
    {
        this.cyan = cyan;
        this.magenta = magenta;
        this.yellow = yellow;
        this.black = black;
    }

    /// <summary>
    /// Each component comes from a separate accessor on the source color.
    /// </summary>
    internal CmykColor3(Color2 color)
    {
        cyan = color.fgmu();
        magenta = color.fgmx();
        yellow = color.fgmw();
        black = color.fgmv();
    }

    public byte GetCyan()
    {
        return cyan;
    }

    public void SetCyan(byte value)
    {
        cyan = value;
    }

    public byte GetMagenta()
    {
        return magenta;
    }

    public void SetMagenta(byte value)
    {
        magenta = value;
    }

    public byte GetYellow()
    {
        return yellow;
    }

    public void SetYellow(byte value)
    {
        yellow = value;
    }

    public byte GetBlack()
    {
        return black;
    }

    public void SetBlack(byte value)
    {
        black = value;
    }

    public Color2 ToRgba()
    {
        return Color2.fgne(GetCyan(), GetBlack(), GetYellow(), GetMagenta());
    }

    internal override int GetKind()
    {
        return 4;
    }

    public override string ToString()
    {
        // The resource string is filled with the components in the order cyan, magenta, yellow,
        // black.
        return string.Format(ResourceStrings2.GetString(-923731901), cyan, magenta, yellow, black);
    }

    /// <summary>
    /// Two colors are equal only when all four bytes match; state held by the base class is not
    /// compared.
    /// </summary>
    private bool EqualsCore(CmykColor3 other)
    {
        return cyan == other.cyan
            && magenta == other.magenta
            && yellow == other.yellow
            && black == other.black;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        // Because the class is sealed, the is-check accepts only this exact type, so a base-class
        // instance never compares equal.
        return obj is CmykColor3 && EqualsCore((CmykColor3)obj);
    }

    public override int GetHashCode()
    {
        // Multiply-xor mixing over the same four fields that EqualsCore compares, so equal colors
        // hash alike. For example, cyan 1, magenta 2, yellow 3, black 4: 397, then (397^2)*397 =
        // 158403, then (158403^3)*397 = 62884800, then ^4 gives 62884804. Larger values can
        // overflow and wrap in the default unchecked context.
        int hash = cyan.GetHashCode() * 397;
        hash = (hash ^ magenta.GetHashCode()) * 397;
        return (hash ^ yellow.GetHashCode()) * 397 ^ black.GetHashCode();
    }
}

internal sealed partial class GraphicBlock : EmfCommentRecord
{
    private EmfCommentRecord.EmfCommentType handle;
    private GraphicBlock.FillStyle style;
    private ColorStop[] stops;

    /// <summary>
    /// The base is built from the source's cache key, and the comment identifier is copied over
    /// separately.
    /// </summary>
    internal GraphicBlock(EmfCommentRecord source) : base((FileCacheKey)source)
    {
        SetCommentIdentifier(source.GetCommentIdentifier());
    }

    internal EmfCommentRecord.EmfCommentType GetHandle()
    {
        return handle;
    }

    internal void SetHandle(EmfCommentRecord.EmfCommentType value)
    {
        handle = value;
    }

    internal GraphicBlock.FillStyle GetStyle()
    {
        return style;
    }

    internal void SetStyle(GraphicBlock.FillStyle value)
    {
        style = value;
    }

    internal ColorStop[] GetStops()
    {
        return stops;
    }

    internal void SetStops(ColorStop[] value)
    {
        stops = value;
    }

    protected bool ContentEquals(GraphicBlock other)
    {
        // Stops are compared by element, and GetHashCode also hashes them by element, so equal
        // blocks holding different stop arrays hash alike.
        return IsEqualTo(other)
            && handle == other.handle
            && style == other.style
            && TextLayout2.ArraysEqual<ColorStop>(stops, other.stops);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        // Requires the exact runtime type, not just compatibility, so the comparison stays
        // symmetric.
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return ContentEquals((GraphicBlock)obj);
    }

    public override int GetHashCode()
    {
        // Folds in the base hash, then the handle and style enum values, then an element-wise hash
        // of the stops, each step multiplied by 397.
        int hash = base.GetHashCode() * 397;
        hash = (hash ^ (int)handle) * 397;
        hash = (hash ^ (int)style) * 397;
        return hash ^ ArrayHelper.GetArrayHashCode(stops);
    }
}

internal sealed class ConvolutionFilter : ImageFilterBase2
{
    /// <summary>
    /// Builds a square kernel whose entries are divided by their total, so a nonzero kernel sums to
    /// 1 and filtering keeps overall brightness.
    /// </summary>
    protected override Complex3[,] CreateKernel()
    {
        int size;
        double[,] kernel;
        double sum;
        IntDoublePair parameters = (IntDoublePair)amab;
        // With no parameters, a predefined kernel is used and its own size and sum are taken.
        if (parameters.Count() == 0)
        {
            kernel = GaussianKernel.csti;
            sum = GaussianKernel.SumKernel(kernel);
            size = kernel.GetLength(0);
        }
        else
        {
            // Otherwise the size is always odd and centred, so a count of 2 gives a 5x5 kernel;
            // the weight shapes the Gaussian, and the sum comes back through the out parameter.
            size = parameters.Count() * 2 + 1;
            kernel = GaussianKernel.CreateGaussianKernel(size, parameters.Weight(), out sum);
        }
        // A zero sum would make every division infinite or NaN, so it is treated as 1 and the
        // kernel is left unscaled.
        sum = sum == 0d ? 1d : sum;
        Complex3[,] result = new Complex3[size, size];
        for (int y = 0; y < size; y++)
        {
            for (int x = 0; x < size; x++)
            {
                // Only the eswl member of each element is written; the other members keep their
                // default values.
                result[x, y].eswl = kernel[x, y] / sum;
            }
        }
        return result;
    }
}

[StringValue]
internal sealed class BitPlaneDecoder : ArgbPixelConverter, IPixelWriter
{
    /// <summary>
    /// Writes one inverted 8-bit channel into packed int pixels, reading one big-endian 16-bit
    /// sample per pixel.
    /// </summary>
    public void CopyPixels(int channel, int[] destination, int destinationIndex, int count, byte[] source, int sourceIndex, int sourceLength)
    {
        // A channel outside the map writes nothing and leaves the destination untouched.
        if (channel >= 0 && channel < ArgbPixelConverter.ChannelMap.Length)
        {
            int shift = ArgbPixelConverter.ChannelMap[channel];
            for (int i = 0; i < count; i++)
            {
                ushort value = BigEndianConverter.ReadUInt16BigEndian(source, sourceIndex);
                // Dividing by 257 with rounding maps 0-65535 onto 0-255, and subtracting from 255
                // inverts the result. For example, 32896 / 257 = 128, which inverts to 127; 65535
                // gives 0.
                byte inverted = (byte)(255 - (byte)(value / 257d + 0.5));
                int pixel = destination[destinationIndex];
                // OR merges this channel into what the pixel already holds, so bits written
                // earlier for other channels survive. The channel's target bits must be clear
                // beforehand.
                pixel |= inverted << shift;
                destination[destinationIndex++] = pixel;
                // Each sample takes two source bytes.
                sourceIndex += 2;
            }
        }
    }
}

/// <summary>
/// The getters hand out the shared static arrays themselves, so writing to a returned array changes
/// it for every caller.
/// </summary>
internal static class LookupTables4
{
    private static readonly int[] intTable;
    private static readonly byte[] byteTable;

    public static int[] GetIntTable()
    {
        return intTable;
    }

    public static byte[] GetByteTable()
    {
        return byteTable;
    }
}

internal sealed class RgbColor4
{
    private byte red;
    private byte green;
    private byte blue;

    public byte GetRed()
    {
        return red;
    }

    public void SetRed(byte value)
    {
        red = value;
    }

    public byte GetGreen()
    {
        return green;
    }

    public void SetGreen(byte value)
    {
        green = value;
    }

    public byte GetBlue()
    {
        return blue;
    }

    public void SetBlue(byte value)
    {
        blue = value;
    }
}

internal sealed class CxiSerializer : HeaderCodec
{
    /// <summary>
    /// Wraps the incoming entity in a ByteIndexHolder and passes it one 32-bit value read from the
    /// stream. The ref parameter is replaced with the wrapper, and the method returns true whatever
    /// value is read.
    /// </summary>
    public override bool Read(ref CadEntityFlags entity, BinaryReader reader, DecoderTables3 tables)
    {
        ByteIndexHolder holder = new ByteIndexHolder(entity);
        holder.axpu(reader.ReadInt32());
        entity = holder;
        return true;
    }

    /// <summary>
    /// Mirrors Read by writing the 32-bit value returned from axpt. The entity must be a
    /// ByteIndexHolder, because the as-cast gives null for any other type.
    /// </summary>
    public override void Write(CadEntityFlags entity, BinaryWriter writer, ResourceHolder7 resources)
    {
        ByteIndexHolder holder = entity as ByteIndexHolder;
        writer.Write(holder.axpt());
    }
}

internal sealed class PathTranslator
{
    private bool isNewFigure;
    private List<RectangleF> bounds = new List<RectangleF>();

    /// <summary>
    /// Replays the whole group into the recorder on a fresh translator, so bounds from earlier
    /// calls never carry over, and returns the union of the collected rectangles. Only rectangles,
    /// quads and polygons add bounds; Bezier and tension-curve segments are drawn but do not widen
    /// the result.
    /// </summary>
    public static void ComputeBounds(GraphicGroup group, MetafileRecorder recorder, out RectangleF bounds)
    {
        PathTranslator translator = new PathTranslator();
        translator.Translate(group, recorder);
        bounds = GeometryHelper2.UnionBounds(translator.bounds.ToArray());
    }

    /// <summary>
    /// Derives an affine matrix from three corners of the shape. Null means the identity, and
    /// callers use it to skip wrapping the drawing in a transformed group.
    /// </summary>
    private static AffineMatrix7 GetTransform(CornerQuadBase shape)
    {
        AffineMatrix8 matrix = AngleSweepBuilder.BuildSweep(shape.GetTopLeft(), shape.GetTopRight(), shape.GetBottomLeft());
        if (!matrix.IsIdentity())
        {
            float[] elements = matrix.ToArray();
            // The six matrix elements are passed in array order.
            return new AffineMatrix7(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
        }
        return null;
    }

    private void Translate(GraphicGroup group, MetafileRecorder recorder)
    {
        // Every figure in the group sits between one begin record and one end record.
        recorder.AddRecord(new BeginFigureOp());
        List<Point[]> polygons = new List<Point[]>();
        foreach (CompositeShape figure in group.GetChildren())
        {
            // Each figure starts fresh, so its first curve begins with a move rather than a line
            // joined to the previous figure.
            isNewFigure = true;
            foreach (PathSegment2 segment in figure.GetItems())
            {
                // Consecutive polylines are batched into a single polygon draw. Any other segment
                // flushes the batch first, even one without area or a labeled segment that is
                // otherwise skipped, so drawing order is kept.
                if (!(segment is PolylineShape) && polygons.Count > 0)
                {
                    FlushPolygons(polygons, recorder);
                }
                if (segment.HasArea())
                {
                    if (segment is TensionCurve)
                    {
                        AddTensionCurve(segment as TensionCurve, recorder, isNewFigure);
                    }
                    else if (segment is BezierPathShape)
                    {
                        AddBezierPath(segment as BezierPathShape, recorder, isNewFigure);
                    }
                    else if (segment is PolylineShape)
                    {
                        PolylineShape polyline = segment as PolylineShape;
                        polygons.Add(PointConverter2.ToPoint(polyline.GetPoints()));
                    }
                    else if (!(segment is LabeledShape))
                    {
                        if (segment is BoundedRectangle)
                        {
                            BoundedRectangle rounded = segment as BoundedRectangle;
                            bounds.Add(rounded.GetBounds());
                            AddRoundedRectangle(rounded, recorder, isNewFigure);
                        }
                        else if (segment is ScaledRectangle)
                        {
                            ScaledRectangle filled = segment as ScaledRectangle;
                            bounds.Add(filled.GetBounds());
                            AddFilledRectangle(filled, recorder);
                        }
                        else if (segment is UnimplementedNodeList)
                        {
                            UnimplementedNodeList outlined = segment as UnimplementedNodeList;
                            bounds.Add(outlined.GetBounds());
                            AddRectangle(outlined, recorder);
                        }
                        else if (segment is RectangleEdgeBuilder)
                        {
                            RectangleEdgeBuilder quad = segment as RectangleEdgeBuilder;
                            bounds.Add(quad.GetBounds());
                            AddQuad(quad, recorder);
                        }
                    }
                }
            }
            // Polylines that end the figure would otherwise remain in the batch, so they are
            // flushed here.
            if (polygons.Count > 0)
            {
                FlushPolygons(polygons, recorder);
            }
            if (figure.IsClosed())
            {
                // Closing the path also resets the figure state for the next child.
                recorder.RecordEndPath();
                polygons.Clear();
                isNewFigure = true;
            }
        }
        recorder.AddRecord(new EndFigureOp());
    }

    /// <summary>
    /// Draws the batched polylines and records their joint bounds. The list must be non-empty, and
    /// both callers check this first.
    /// </summary>
    private void FlushPolygons(List<Point[]> polygons, MetafileRecorder recorder)
    {
        Rectangle area = GeometryHelper2.GetBounds(polygons);
        bounds.Add((RectangleF)area);
        // A single polygon goes through the single-polygon call, several through the multi-polygon
        // call. The list is then cleared for reuse by the next run.
        if (polygons.Count > 1)
        {
            recorder.DrawPolygons(polygons.ToArray(), area);
        }
        else
        {
            recorder.DrawPolygon(polygons[0], area);
        }
        polygons.Clear();
    }

    private void AddTensionCurve(TensionCurve curve, MetafileRecorder recorder, bool newFigure)
    {
        // Converts the tension curve's points into cubic Bezier control points. The result is then
        // drawn exactly like an ordinary Bezier path, keeping the curve's captured flag.
        PointF[] points = GeometryConverter3.ToAspose(BezierSpline.BuildBezierSegments(PointExtensions.ToVectorArray(curve.GetPoints()), false, curve.GetTension()));
        BezierPathShape path = new BezierPathShape();
        path.SetPoints(points);
        path.SetCaptured(curve.IsCaptured());
        AddBezierPath(path, recorder, newFigure);
    }

    private void AddBezierPath(BezierPathShape path, MetafileRecorder recorder, bool newFigure)
    {
        PointF[] points = path.GetPoints();
        // Fewer than four points cannot form even one cubic segment (a start point plus three), so
        // nothing is drawn and the figure state is left unchanged.
        if (points.Length < 4)
        {
            return;
        }
        // A captured path or a new figure starts with a move. Otherwise a line joins this path to
        // the previous segment's end, so the figure continues.
        if (path.IsCaptured() | newFigure)
        {
            recorder.MoveTo(points[0].X, points[0].Y);
        }
        else
        {
            recorder.LineTo(points[0].X, points[0].Y);
        }
        // Takes control-point triples after the start point: with 7 points, i = 1 uses 1-3 and i =
        // 4 uses 4-6, then stops at 7. With 6 points, points 4 and 5 are ignored, since i + 2 must
        // stay in range.
        for (int i = 1; i < points.Length - 2; i += 3)
        {
            recorder.FillCurve(new Point[] { PointConverter2.ToPoint(points[i]), PointConverter2.ToPoint(points[i + 1]), PointConverter2.ToPoint(points[i + 2]) });
        }
        // A captured path ends its figure, so the next segment starts with a move. An open path
        // leaves the figure running for a following segment.
        if (path.IsCaptured())
        {
            recorder.RecordEndPath();
            isNewFigure = true;
            return;
        }
        isNewFigure = false;
    }

    private void AddRoundedRectangle(BoundedRectangle shape, MetafileRecorder recorder, bool newFigure)
    {
        // A captured rectangle always begins a new figure, whatever the caller's flag says.
        if (shape.IsCaptured())
        {
            newFigure = true;
        }
        AffineMatrix7 transform = GetTransform(shape);
        if (transform != null)
        {
            recorder.BeginGroup();
            recorder.DrawItemWithStyle(transform, InsertMode.Append);
        }
        // Coordinates and size are cast to int, which truncates toward zero.
        Rectangle area = new Rectangle((int)shape.GetTopLeft().X, (int)shape.GetTopLeft().Y, (int)shape.GetWidth(), (int)shape.GetHeight());
        // The scale callback receives the vertical scale before the rectangle is drawn.
        recorder.GetScaleCallback().Invoke(shape.GetScaleY());
        if (newFigure)
        {
            recorder.BeginRoundedRectangle(area, shape.GetScaleX(), shape.GetScaleY());
        }
        else
        {
            recorder.DrawRoundedRectangle(area, shape.GetScaleX(), shape.GetScaleY());
        }
        if (shape.IsCaptured())
        {
            recorder.RecordEndPath();
            isNewFigure = true;
        }
        else
        {
            isNewFigure = false;
        }
        if (transform != null)
        {
            recorder.EndGroup();
        }
    }

    /// <summary>
    /// Unlike the rounded rectangle, this path always begins a new figure afterwards and never ends
    /// the path itself.
    /// </summary>
    private void AddFilledRectangle(ScaledRectangle shape, MetafileRecorder recorder)
    {
        Rectangle area = new Rectangle((int)shape.GetTopLeft().X, (int)shape.GetTopLeft().Y, (int)shape.GetWidth(), (int)shape.GetHeight());
        AffineMatrix7 transform = GetTransform(shape);
        if (transform != null)
        {
            recorder.BeginGroup();
            recorder.DrawItemWithStyle(transform, InsertMode.Append);
        }
        recorder.GetScaleCallback().Invoke(shape.GetScaleY());
        recorder.FillRectangle(area, shape.GetScaleX(), shape.GetScaleY());
        if (transform != null)
        {
            recorder.EndGroup();
        }
        isNewFigure = true;
    }

    /// <summary>
    /// Draws only an outline with the same optional transform group, then forces the next segment
    /// to start a new figure.
    /// </summary>
    private void AddRectangle(UnimplementedNodeList shape, MetafileRecorder recorder)
    {
        AffineMatrix7 transform = GetTransform(shape);
        if (transform != null)
        {
            recorder.BeginGroup();
            recorder.DrawItemWithStyle(transform, InsertMode.Append);
        }
        Rectangle area = new Rectangle((int)shape.GetTopLeft().X, (int)shape.GetTopLeft().Y, (int)shape.GetWidth(), (int)shape.GetHeight());
        recorder.DrawRectangle(area);
        if (transform != null)
        {
            recorder.EndGroup();
        }
        isNewFigure = true;
    }

    private void AddQuad(RectangleEdgeBuilder shape, MetafileRecorder recorder)
    {
        // The fifth point repeats the first so the polygon ring is closed. Corner coordinates are
        // truncated to int, while the bounds are rounded.
        Point[] points = new Point[5];
        points[0] = new Point((int)shape.GetTopLeft().X, (int)shape.GetTopLeft().Y);
        points[1] = new Point((int)shape.GetTopRight().X, (int)shape.GetTopRight().Y);
        points[2] = new Point((int)shape.GetBottomRight().X, (int)shape.GetBottomRight().Y);
        points[3] = new Point((int)shape.GetBottomLeft().X, (int)shape.GetBottomLeft().Y);
        points[4] = points[0];
        recorder.FillPolygon(points, Rectangle.Round(shape.GetBounds()));
        isNewFigure = true;
    }
}

/// <summary>
/// Several byte-sized values are stored as 4-bit halves of PackedPair and of packed. Each getter
/// masks or shifts out its own nibble.
/// </summary>
internal sealed class PngHeader3
{
    public int Revision;
    public byte PackedPair;
    private int packed;
    private int width;
    private byte bitDepth;
    private int height;
    private int left;
    private int top;
    private int bottom;
    private int length;
    private byte interlace;
    private int dpiX;
    private int dpiY;
    private int gamma;
    private IBufferTransform palette;

    /// <summary>
    /// The fields start at zero, so the OR in each high-nibble setter lands on clear bits. The
    /// low-nibble setters then keep the high nibble and replace the low one.
    /// </summary>
    public PngHeader3(byte bitDepth, byte pairHigh, byte pairLow, byte interlace, byte packedHigh, byte packedLow)
    {
        this.bitDepth = bitDepth;
        SetPairHigh(pairHigh);
        SetPairLow(pairLow);
        this.interlace = interlace;
        SetPackedHigh(packedHigh);
        SetPackedLow(packedLow);
    }

    public byte GetPackedLow()
    {
        return (byte)(GetPacked() & 15);
    }

    /// <summary>
    /// Keeps the high nibble (mask 240) and ORs in the value. The value is expected to be 0-15;
    /// higher bits would also change the high nibble. For example, SetPackedHigh(3) then
    /// SetPackedLow(5) gives 53, which reads back as 3 and 5.
    /// </summary>
    public void SetPackedLow(byte value)
    {
        SetPacked((byte)(GetPacked() & 240 | value));
    }

    public byte GetPackedHigh()
    {
        return (byte)(GetPacked() >> 4);
    }

    public void SetPackedHigh(byte value)
    {
        // ORs the shifted value in without clearing the high nibble first, and the byte cast drops
        // anything above bit 7.
        SetPacked((byte)(GetPacked() | value << 4));
    }

    public int GetPacked()
    {
        return packed;
    }

    public void SetPacked(int value)
    {
        packed = value;
    }

    public byte GetPairHigh()
    {
        return (byte)(PackedPair >> 4);
    }

    public void SetPairHigh(byte value)
    {
        // Like SetPackedHigh, this ORs into PackedPair without first clearing its high nibble.
        PackedPair = (byte)(PackedPair | value << 4);
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public byte GetBitDepth()
    {
        return bitDepth;
    }

    public void SetBitDepth(byte value)
    {
        bitDepth = value;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }

    public int GetLeft()
    {
        return left;
    }

    public void SetLeft(int value)
    {
        left = value;
    }

    public int GetTop()
    {
        return top;
    }

    public void SetTop(int value)
    {
        top = value;
    }

    public int GetBottom()
    {
        return bottom;
    }

    public void SetBottom(int value)
    {
        bottom = value;
    }

    /// <summary>
    /// Another name for the low nibble of PackedPair, the same value as GetPairLow.
    /// </summary>
    public byte GetLowPairNibble()
    {
        return GetPairLow();
    }

    public void SetLowPairNibble(byte value)
    {
        SetPairLow(value);
    }

    public int GetLength()
    {
        return length;
    }

    public void SetLength(int value)
    {
        length = value;
    }

    public byte GetInterlace()
    {
        return interlace;
    }

    public void SetInterlace(byte value)
    {
        interlace = value;
    }

    public byte GetPairLow()
    {
        return (byte)(PackedPair & 15);
    }

    public void SetPairLow(byte value)
    {
        // Keeps the high nibble of PackedPair and ORs in the value; values above 15 would also set
        // high-nibble bits.
        PackedPair = (byte)(PackedPair & 240 | value);
    }

    public int GetDpiX()
    {
        return dpiX;
    }

    public void SetDpiX(int value)
    {
        dpiX = value;
    }

    public int GetDpiY()
    {
        return dpiY;
    }

    public void SetDpiY(int value)
    {
        dpiY = value;
    }

    public int GetGamma()
    {
        return gamma;
    }

    public void SetGamma(int value)
    {
        gamma = value;
    }

    public IBufferTransform GetPalette()
    {
        return palette;
    }

    public void SetPalette(IBufferTransform value)
    {
        palette = value;
    }
}

internal sealed class Rgb48Decoder : RasterBitWriter
{
    private readonly bool littleEndian;
    private readonly int bytesPerPixel;

    public Rgb48Decoder(int bitsPerPixel, int width, int height, Rectangle area, TiffByteOrder byteOrder) : base(bitsPerPixel, width, height, area)
    {
        // Bytes per pixel is the stride between pixels: 48 bits gives 6, and any bytes beyond the
        // first six are skipped.
        bytesPerPixel = bitsPerPixel / 8;
        littleEndian = byteOrder == TiffByteOrder.LittleEndian;
    }

    protected override void WritePixels(object destination, ref int destinationIndex, IList<byte> source, int sourceIndex, int sourceLength, int count)
    {
        long[] pixels = (long[])destination;
        bool isLittleEndian = littleEndian;
        for (int i = 0; i < count; i++)
        {
            int red, green, blue;
            if (isLittleEndian)
            {
                // Each channel is two bytes combined in the stream's byte order. For example,
                // little-endian bytes 0x34, 0x12 give 0x1234, and in big-endian the first byte is
                // the high one.
                red = source[sourceIndex + 1] << 8 | source[sourceIndex];
                green = source[sourceIndex + 3] << 8 | source[sourceIndex + 2];
                blue = source[sourceIndex + 5] << 8 | source[sourceIndex + 4];
            }
            else
            {
                red = source[sourceIndex] << 8 | source[sourceIndex + 1];
                green = source[sourceIndex + 2] << 8 | source[sourceIndex + 3];
                blue = source[sourceIndex + 4] << 8 | source[sourceIndex + 5];
            }
            // The constant is -2^48, which sets the top 16 bits to all ones. Red then fills bits
            // 32-47, green bits 16-31 and blue bits 0-15.
            long pixel = -281474976710656L | (long)red << 32 | (long)green << 16 | (long)blue;
            pixels[destinationIndex++] = pixel;
            sourceIndex += bytesPerPixel;
        }
    }
}

internal static class ObjectStreamHelper
{
    /// <summary>
    /// Replaces the ref image with a container set up with the given depth and kind, then fills it
    /// with records read at that depth. Returns true only when the container ends up with at least
    /// one record.
    /// </summary>
    public static bool ReadFromStream(ref ImageWrapper2 image, BinaryReader reader, int depth, int kind, DecoderTables3 tables)
    {
        ContainerObject container = new ContainerObject(image);
        container.SetDepth(depth);
        container.ApplyState((DepthNode.ContainerKind)kind);
        RecordStreamReader3 recordReader = new RecordStreamReader3(tables, reader);
        CadEntityFlags[] records = recordReader.ReadRecords(container.GetDepth());
        if (records == null)
        {
            // A null result becomes an empty array, so djwi never receives null and the return
            // check cannot fail on it.
            records = new CadEntityFlags[0];
        }
        container.djwi(records);
        image = container;
        return container.djwh().Length != 0;
    }

    /// <summary>
    /// The image must be a ContainerObject, as produced by ReadFromStream; its djwh result is
    /// written through a ContainerWriter.
    /// </summary>
    public static void WriteToStream(ImageWrapper2 image, BinaryWriter writer, ResourceHolder7 resources)
    {
        ContainerObject container = image as ContainerObject;
        new ContainerWriter(writer, resources).dpty(container.djwh());
    }
}

internal sealed class IendChunkFactory : PngChunkReader
{
    public override PngChunkType ReadChunkType()
    {
        return PngChunkType.IEND;
    }

    protected override Chunk ReadChunkData(BigEndianStream stream, int length)
    {
        // The PNG standard defines IEND with an empty data section, so any nonzero length is
        // rejected with an exception.
        if (length != 0)
        {
            throw new PngImageException(ResourceStrings2.GetString(-923676175));
        }
        return new SignatureWriter();
    }
}

internal sealed class SlotIndexHolder : LabeledItem
{
    private int slotIndex;

    internal int GetSlotIndex()
    {
        return slotIndex;
    }

    internal void SetSlotIndex(int value)
    {
        slotIndex = value;
    }
}
