/*
 * Gathers helpers for image decoding and rendering: turning quadratic point contours into line and
 * cubic curve segments, reading and writing big-endian integers over a wrapped stream, undoing
 * per-channel byte deltas into ARGB pixels, and building border edges around a layout element.
 * PartialRawDataWindow receives row bands from an image's partial load and forwards them to an
 * inner loader. In cycle mode it also pads skipped rows and narrow bands with zero bytes and
 * requires bands to arrive top to bottom. BitmapScanner turns runs of pixel counts into a
 * one-bit-per-pixel mask, keeping its row, column and written-bit position between calls. The
 * remaining types hold values or decide whether a wrapped image is disposed with its wrapper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.CoreExceptions.ImageFormats;
using PointF = System.Drawing.PointF;
using RectangleF = System.Drawing.RectangleF;

#pragma warning disable 1591

/// <summary>
/// Holds point contours in parallel arrays indexed by point and converts them into a LayerSet of
/// path segments.
/// </summary>
internal sealed class PathData : ResultFactory, ICloneable
{
    public int Capacity;
    /// <summary>
    /// Each entry is the inclusive index of a contour's last point; contours follow one another, so
    /// a contour starts one past the previous entry and the first starts at index 0.
    /// </summary>
    public ushort[] ContourEnds;

    /// <summary>
    /// Bit 0 set marks an on-curve point; CreateResult clears every other bit of the first
    /// PointCount entries in place.
    /// </summary>
    public byte[] PointFlags;

    public int PointCount;
    public double[] XCoords;
    public double[] YCoords;
    public bool[] SmoothFlags;
    public bool[] ClosedFlags;
    public byte[] Tags;
    private PathData()
    {
    }
    /// <summary>
    /// All arrays are zero-length but non-null, so Clone works and CreateResult produces only the
    /// base result with no segments.
    /// </summary>
    public static PathData Create()
    {
        var pathData = new PathData();
        pathData.Capacity = 0;
        pathData.ContourEnds = new ushort[pathData.Capacity];
        pathData.PointFlags = new byte[pathData.Capacity];
        pathData.PointCount = 0;
        pathData.XCoords = new double[pathData.Capacity];
        pathData.YCoords = new double[pathData.Capacity];
        pathData.SmoothFlags = new bool[pathData.Capacity];
        pathData.ClosedFlags = new bool[pathData.Capacity];
        pathData.Tags = new byte[pathData.Capacity];
        return pathData;
    }

    /// <summary>
    /// Leaves every array null; Clone dereferences all of them except Tags, and CreateResult reads
    /// ContourEnds, so the arrays must be assigned before either is called.
    /// </summary>
    public static PathData CreateEmpty()
    {
        var pathData = new PathData();
        return pathData;
    }

    /// <summary>
    /// Makes a deep copy: each array is reallocated at the same length and copied, so changing the
    /// clone never touches this instance.
    /// </summary>
    public object Clone()
    {
        var pathData = new PathData();
        pathData.ContourEnds = new ushort[ContourEnds.Length];
        pathData.PointFlags = new byte[PointFlags.Length];
        pathData.XCoords = new double[XCoords.Length];
        pathData.YCoords = new double[YCoords.Length];
        if (Tags != null)
        {
            pathData.Tags = new byte[Tags.Length];
            Buffer.BlockCopy(Tags, 0, pathData.Tags, 0, Tags.Length);
        }

        pathData.SmoothFlags = new bool[SmoothFlags.Length];
        pathData.ClosedFlags = new bool[ClosedFlags.Length];
        // Buffer.BlockCopy counts bytes, not elements: ushort takes 2 bytes and double 8, while
        // bool and byte take 1; for example, 3 contour ends copy 6 bytes.
        Buffer.BlockCopy(ContourEnds, 0, pathData.ContourEnds, 0, ContourEnds.Length * 2);
        Buffer.BlockCopy(PointFlags, 0, pathData.PointFlags, 0, PointFlags.Length);
        Buffer.BlockCopy(XCoords, 0, pathData.XCoords, 0, XCoords.Length * 8);
        Buffer.BlockCopy(YCoords, 0, pathData.YCoords, 0, YCoords.Length * 8);
        Buffer.BlockCopy(SmoothFlags, 0, pathData.SmoothFlags, 0, SmoothFlags.Length);
        Buffer.BlockCopy(ClosedFlags, 0, pathData.ClosedFlags, 0, ClosedFlags.Length);
        pathData.PointCount = PointCount;
        pathData.Capacity = Capacity;
        return pathData;
    }

    /// <summary>
    /// Walks each contour from its first point to its end index. It emits an ArcSegment at the
    /// start point, a LineSegment for each on-curve point, and a TriangleShape (two control points
    /// then an end point) for each cubic section over off-curve points. After each contour it adds
    /// a PointShape at the contour's starting coordinates.
    /// </summary>
    public override LayerSet CreateResult()
    {
        int previous, next, i;
        int j;
        var result = base.CreateResult();
        var x = 0.0;
        var y = 0.0;
        int contour, before, last;
        // Starting at -1 makes the first contour begin at index 0.
        var lastEnd = -1;
        for (var pointIndex = 0; pointIndex < PointCount; pointIndex++)
        {
            // Only the on-curve bit is kept, so the tests below see a value of 0 or 1.
            PointFlags[pointIndex] &= 1;
        }

        for (contour = 0; contour < ContourEnds.Length; contour++)
        {
            int offCount;
            double startX = 0;
            double startY = 0;
            var started = false;
            for (i = lastEnd + 1; i <= ContourEnds[contour]; i++)
            {
                if (i == (lastEnd + 1) && !started)
                {
                    // When the first point is off-curve and the last is on-curve, the curve starts
                    // at the last point. i-- makes the first point be visited again as an
                    // off-curve point, now that started is set.
                    if ((PointFlags[i] & 1) == 0 && (PointFlags[ContourEnds[contour]] & 1) != 0)
                    {
                        x = XCoords[ContourEnds[contour]];
                        y = YCoords[ContourEnds[contour]];
                        startX = x;
                        startY = y;

                        result.Layers().Add(new ArcSegment(x, y));
                        i--;
                    }
                    else
                    {
                        x = XCoords[i];
                        y = YCoords[i];
                        startX = x;
                        startY = y;
                        result.Layers().Add(new ArcSegment(x, y));
                    }

                    started = true;
                }
                else if ((PointFlags[i] & 1) != 0)
                {
                    x = XCoords[i];
                    y = YCoords[i];
                    result.Layers().Add(new LineSegment(x, y));
                }
                else
                {
                    previous = i - 1;
                    // before is the on-curve point the curve starts from; previous equals lastEnd
                    // only after the i-- start case, and then the start is the contour's last
                    // point.
                    before = previous == lastEnd ? ContourEnds[contour] : previous;
                    next = 0;
                    offCount = 0;
                    // Scans forward over consecutive off-curve points, counting them in offCount.
                    // It stops on the next on-curve point, or wraps to the contour's first point
                    // once past the end index. On wrap, i is end+1, so the outer loop finishes;
                    // otherwise the outer loop's increment skips next, which has been used as the
                    // curve end.
                    while (true)
                    {
                        if (i == ContourEnds[contour] + 1)
                        {
                            next = lastEnd + 1;
                            break;
                        }

                        if ((PointFlags[i] & 1) != 0)
                        {
                            next = i;
                            break;
                        }

                        i++;
                        offCount++;
                    }

                    // Control points come from raising a quadratic curve to cubic: start P0,
                    // control C and end P2 give controls (P0+2C)/3 and (2C+P2)/3. For example,
                    // P0=(0,0), C=(3,6), P2=(6,0) gives (2,4) and (4,4).
                    switch (offCount)
                    {
                        // No off-curve points were found: draw a straight line to next.
                        case 0:
                            x = XCoords[next];
                            y = YCoords[next];
                            result.Layers().Add(new LineSegment(x, y));
                            continue;
                        case 1:
                            x = XCoords[next];
                            y = YCoords[next];
                            result.Layers().Add(new TriangleShape((XCoords[before] + (2 * XCoords[previous + 1])) / 3,
                                (YCoords[before] + (2 * YCoords[previous + 1])) / 3, ((2 * XCoords[previous + 1]) + XCoords[next]) / 3,
                                ((2 * YCoords[previous + 1]) + YCoords[next]) / 3, x, y));
                            continue;
                        // With two off-curve points the controls are (4·first − before)/3 and
                        // (4·second − next)/3; for example, before=(0,0) and first=(3,3) give a
                        // first control of (4,4).
                        case 2:
                            x = XCoords[next];
                            y = YCoords[next];
                            result.Layers().Add(new TriangleShape((-XCoords[before] + (4 * XCoords[previous + 1])) / 3,
                                (-YCoords[before] + (4 * YCoords[previous + 1])) / 3, ((4 * XCoords[previous + 2]) - XCoords[next]) / 3,
                                ((4 * YCoords[previous + 2]) - YCoords[next]) / 3, XCoords[next], YCoords[next]));
                            continue;
                        // Three off-curve points are split at the implied midpoints between
                        // neighbours into three sections, ending at midpoint(1,2), midpoint(2,3)
                        // and next; (5·C1+C2)/6 equals (2·C1 + midpoint(C1,C2))/3.
                        case 3:
                            result.Layers().Add(new TriangleShape((XCoords[before] + (2 * XCoords[previous + 1])) / 3,
                                (YCoords[before] + (2 * YCoords[previous + 1])) / 3, ((5 * XCoords[previous + 1]) + XCoords[previous + 2]) / 6,
                                ((5 * YCoords[previous + 1]) + YCoords[previous + 2]) / 6, (XCoords[previous + 1] + XCoords[previous + 2]) / 2,
                                (YCoords[previous + 1] + YCoords[previous + 2]) / 2));
                            result.Layers().Add(new TriangleShape((XCoords[previous + 1] + (5 * XCoords[previous + 2])) / 6,
                                (YCoords[previous + 1] + (5 * YCoords[previous + 2])) / 6, ((5 * XCoords[previous + 2]) + XCoords[previous + 3]) / 6,
                                ((5 * YCoords[previous + 2]) + YCoords[previous + 3]) / 6, (XCoords[previous + 3] + XCoords[previous + 2]) / 2,
                                (YCoords[previous + 3] + YCoords[previous + 2]) / 2));
                            x = XCoords[next];
                            y = YCoords[next];
                            result.Layers().Add(new TriangleShape((XCoords[previous + 2] + (5 * XCoords[previous + 3])) / 6,
                                (YCoords[previous + 2] + (5 * YCoords[previous + 3])) / 6, ((2 * XCoords[previous + 3]) + XCoords[next]) / 3,
                                ((2 * YCoords[previous + 3]) + YCoords[next]) / 3, x, y));
                            continue;
                    }

                    // For four or more off-curve points the same split is applied; last is the
                    // index of the final off-curve point, and the loop below emits every section
                    // between the first and the last.
                    last = previous + offCount;
                    result.Layers().Add(new TriangleShape((XCoords[before] + (2 * XCoords[previous + 1])) / 3,
                        (YCoords[before] + (2 * YCoords[previous + 1])) / 3, ((5 * XCoords[previous + 1]) + XCoords[previous + 2]) / 6,
                        ((5 * YCoords[previous + 1]) + YCoords[previous + 2]) / 6, (XCoords[previous + 1] + XCoords[previous + 2]) / 2,
                        (YCoords[previous + 1] + YCoords[previous + 2]) / 2));
                    // Each middle section runs from midpoint(Cj−1,Cj) to midpoint(Cj,Cj+1) with
                    // control Cj. Its first control (Cj−1+5·Cj)/6 equals (midpoint+2·Cj)/3; for
                    // example, Cj−1=(0,0) and Cj=(6,0) give (5,0).
                    for (j = previous + 2; j <= last - 1; j++)
                    {
                        result.Layers().Add(new TriangleShape((XCoords[j - 1] + (5 * XCoords[j])) / 6,
                            (YCoords[j - 1] + (5 * YCoords[j])) / 6, ((5 * XCoords[j]) + XCoords[j + 1]) / 6,
                            ((5 * YCoords[j]) + YCoords[j + 1]) / 6, (XCoords[j] + XCoords[j + 1]) / 2,
                            (YCoords[j] + YCoords[j + 1]) / 2));
                    }

                    x = XCoords[next];
                    y = YCoords[next];
                    result.Layers().Add(new TriangleShape((XCoords[last - 1] + (5 * XCoords[last])) / 6,
                        (YCoords[last - 1] + (5 * YCoords[last])) / 6, ((2 * XCoords[last]) + XCoords[next]) / 3,
                        ((2 * YCoords[last]) + YCoords[next]) / 3, x, y));
                }
            }

            // Advancing lastEnd makes the next contour begin right after this one.
            lastEnd = ContourEnds[contour];
            result.Layers().Add(new PointShape(startX, startY));
        }

        return result;
    }
}

/// <summary>
/// Wraps an image together with a flag that decides whether Dispose also disposes the image.
/// </summary>
internal sealed class OwnedImage : IDisposable
{
    private Image image;
    private bool owned;
    private OwnedImage(Image image, bool owned)
    {
        this.image = image;
        this.SetOwned(owned);
    }

    /// <summary>
    /// The caller keeps the image; disposing the wrapper leaves it alone.
    /// </summary>
    public static OwnedImage Borrow(Image image)
    {
        return new OwnedImage(image, false);
    }

    /// <summary>
    /// The wrapper takes the image; disposing the wrapper disposes it.
    /// </summary>
    public static OwnedImage Own(Image image)
    {
        return new OwnedImage(image, true);
    }

    public bool IsOwned()
    {
        return owned;
    }
    /// <summary>
    /// Changing the flag after construction decides whether a later Dispose releases the image.
    /// </summary>
    public void SetOwned(bool value)
    {
        owned = value;
    }
    public Image GetImage()
    {
        return this.image;
    }
    public void Dispose()
    {
        if (this.IsOwned() && this.image != null)
        {
            this.image.Dispose();
        }
    }

}

/// <summary>
/// Mutable holder for a source chunk type and a target handler; both stay at their default (null
/// for references) until set.
/// </summary>
internal sealed class RenderContext
{
    public RenderContext()
    {
    }

    private ChunkType source;
    public ChunkType GetSource()
    {
        return source;
    }
    public void SetSource(ChunkType value)
    {
        source = value;
    }

    private ByteBlockHandler target;
    public ByteBlockHandler GetTarget()
    {
        return target;
    }
    public void SetTarget(ByteBlockHandler value)
    {
        target = value;
    }

}

/// <summary>
/// Pair of start and end modifier specs, fixed at construction.
/// </summary>
internal sealed
    class Endpoints
{
    private ModifierSpec start;
    private ModifierSpec end;
    internal Endpoints(ModifierSpec start, ModifierSpec end)
    {
        this.start = start;
        this.end = end;
    }

    public ModifierSpec GetStart()
    {
        return this.start;
    }

    public ModifierSpec GetEnd()
    {
        return this.end;
    }
}

/// <summary>
/// Reverses horizontal delta coding: each channel byte of a pixel is added to the same channel of
/// the previous pixel in the row, wrapping at 256. Reads four channel bytes per pixel, so
/// bytesPerPixel must be at least 4.
/// </summary>
internal sealed class RgbaUnfilter : ArgbPixelReader
{
    /// <summary>
    /// Running channel values carried between calls within one row.
    /// </summary>
    private byte red;
    private byte green;
    private byte blue;
    private byte alpha;

    public RgbaUnfilter(
        int width,
        int bitsPerPixel,
        int channelsCount,
        Rectangle rectangle)
        : base(width, bitsPerPixel, channelsCount, rectangle) {}

    /// <summary>
    /// Accumulates each channel, packs the result as ARGB into the int array and advances index.
    /// For example, red deltas 10 then 250 give 10 and then (10+250) mod 256 = 4.
    /// </summary>
    protected override void EmitRun(object pixels, ref int index, IList<byte> data, int offset, int length, int count)
    {
        var pixelsAsInt32 = (int[]) pixels;
        // Works on locals and writes them back at the end, so the next call for the same row
        // continues from the last pixel.
        var red1 = red;
        var green1 = green;
        var blue1 = blue;
        var alpha1 = alpha;
        for (var pixel = 0; pixel < count; ++pixel)
        {
            red1 = (byte) (data[offset] + red1);
            green1 = (byte) (data[offset + 1] + green1);
            blue1 = (byte) (data[offset + 2] + blue1);
            alpha1 = (byte) (data[offset + 3] + alpha1);
            // Alpha takes the top byte; alpha of 128 or more makes the int negative but keeps the
            // bit pattern.
            var argb = (alpha1 << 24) | (red1 << 16) | (green1 << 8) | blue1;
            pixelsAsInt32[index++] = argb;
            offset += bytesPerPixel;
        }

        red = red1;
        green = green1;
        blue = blue1;
        alpha = alpha1;
    }

    /// <summary>
    /// Resetting to zero at each row start makes the first pixel's bytes absolute values.
    /// </summary>
    protected override void BeginRow()
    {
        red = 0;
        green = 0;
        blue = 0;
        alpha = 0;
    }

    /// <summary>
    /// Runs the same accumulation without writing pixels, so the running values stay correct for
    /// pixels that are not emitted.
    /// </summary>
    protected override void EmitRowBytes(IList<byte> data, int offset, int length, int count)
    {
        var red1 = red;
        var green1 = green;
        var blue1 = blue;
        var alpha1 = alpha;
        for (var pixel = 0; pixel < count; ++pixel)
        {
            red1 = (byte) (data[offset] + red1);
            green1 = (byte) (data[offset + 1] + green1);
            blue1 = (byte) (data[offset + 2] + blue1);
            alpha1 = (byte) (data[offset + 3] + alpha1);
            offset += bytesPerPixel;
        }

        red = red1;
        green = green1;
        blue = blue1;
        alpha = alpha1;
    }
}

/// <summary>
/// Two separate zero-length byte arrays; the fields are not readonly and can be reassigned.
/// </summary>
internal static class EmptyBuffers
{
    public static byte[] EmptyBytesFirst = { };
    public static byte[] EmptyBytesSecond = { };
}

/// <summary>
/// Reads and writes integers with the most significant byte first.
/// </summary>
internal sealed class BigEndianStream : StreamContainer
{
    internal BigEndianStream(Stream stream) : base(stream)
    {
    }

    internal BigEndianStream(Stream stream, bool leaveOpen) : base(stream, leaveOpen)
    {
    }

    /// <summary>
    /// Uses a single Read call and throws PngImageException if it returns fewer than 2 bytes; bytes
    /// 0x01 0x02 give 258.
    /// </summary>
    public ushort ReadUInt16()
    {
        var buffer = new byte[2];
        var bytesRead = Read(buffer, 0, buffer.Length);
        if (bytesRead < buffer.Length)
        {
            throw new PngImageException(StringTable.DecodeString(2109620073));
        }

        return (ushort) ((buffer[0] << 8) | buffer[1]);
    }

    /// <summary>
    /// Same short-read rule with 4 bytes; the top byte lands in the sign bit, so FF FF FF FE gives
    /// -2.
    /// </summary>
    public int ReadInt32()
    {
        var array = new byte[4];
        var bytesRead = Read(array, 0, array.Length);
        if (bytesRead < array.Length)
        {
            throw new PngImageException(StringTable.DecodeString(2109620073));
        }

        return (array[0] << 24) | (array[1] << 16) | (array[2] << 8) | array[3];
    }

    /// <summary>
    /// High byte first: 0x1234 is written as 0x12 then 0x34.
    /// </summary>
    public void WriteUInt16(ushort value)
    {
        var array = new byte[2];
        array[0] = (byte) (value >> 8);
        array[1] = (byte) value;
        Write(array, 0, array.Length);
    }

    public void WriteUInt32(uint value)
    {
        var array = new byte[4];
        array[0] = (byte) (value >> 24);
        array[1] = (byte) (value >> 16);
        array[2] = (byte) (value >> 8);
        array[3] = (byte) value;
        Write(array, 0, array.Length);
    }

}

/// <summary>
/// Keeps four edge builders that together outline an element's bounds.
/// </summary>
internal
    sealed
    class BorderEdges
{
    private PathNodeBuilder[] edges;
    private RgbColor style;
    private float width;

    /// <summary>
    /// All four edges start from a fixed default style and a width of 1.
    /// </summary>
    public BorderEdges()
    {
        edges = new PathNodeBuilder[4];
        style = RgbColor.ahap;
        width = 1f;
        for (var i = 0; i < 4; i++)
        {
            edges[i] = new PathNodeBuilder(GetStyle(), GetWidth());
        }
    }

    public BorderEdges(RgbColor style, float width)
    {
        edges = new PathNodeBuilder[4];
        this.style = style;
        this.width = width;
        for (var i = 0; i < 4; i++)
        {
            edges[i] = new PathNodeBuilder(GetStyle(), GetWidth());
        }
    }

    public RgbColor GetStyle()
    {
        return this.style;
    }

    public float GetWidth()
    {
        return this.width;
    }

    /// <summary>
    /// Replaces one edge with a new builder of its own color and width; (int)side is the array
    /// index, so it must be 0 to 3.
    /// </summary>
    public void SetEdge(EdgeSide side, RgbColor color, float edgeWidth)
    {
        var builder = new PathNodeBuilder(color, edgeWidth);
        var index = (int) side;
        this.edges[index] = builder;
    }

    /// <summary>
    /// Builds the edges in index order: left from bottom to top, top from left to right, right from
    /// top to bottom, then bottom from right to left. Each starts where the previous one ended,
    /// closing a loop around the bounds.
    /// </summary>
    public Aspose.Rendering.GarmenixNode[] BuildNodes(LayoutElement element)
    {
        var list = new List<Aspose.Rendering.GarmenixNode>();
        var bounds = new RectangleF(element.GetLocation(), element.GetSize());
        if (edges[0] != null)
        {
            list.AddRange(edges[0].BuildNodes(new PointF(bounds.Left, bounds.Bottom), new PointF(bounds.Left, bounds.Top)));
        }

        if (edges[1] != null)
        {
            list.AddRange(edges[1].BuildNodes(new PointF(bounds.Left, bounds.Top), new PointF(bounds.Right, bounds.Top)));
        }

        if (edges[2] != null)
        {
            list.AddRange(edges[2].BuildNodes(new PointF(bounds.Right, bounds.Top), new PointF(bounds.Right, bounds.Bottom)));
        }

        if (edges[3] != null)
        {
            list.AddRange(edges[3].BuildNodes(new PointF(bounds.Right, bounds.Bottom), new PointF(bounds.Left, bounds.Bottom)));
        }

        return list.ToArray();
    }
}

/// <summary>
/// Represents class for
/// partial raw data loading parsing.
/// </summary>
internal sealed class PartialRawDataWindow : DisposableObject, IPartialRawDataLoader
{
    /// <summary>
    /// Source bounds for loading.
    /// </summary>
    private readonly Rectangle sourceBounds;

    /// <summary>
    /// Translate point to new image bounds
    /// </summary>
    private readonly Point offset;

    /// <summary>
    /// Flag whether should it process image in cycle or in one pass.
    /// </summary>
    private readonly bool enumerateInCycle;

    /// <summary>
    /// Channels count
    /// </summary>
    private int channelsCount;

    /// <summary>
    /// Y position of last processed row.
    /// </summary>
    private int lastRow;

    /// <summary>
    /// Encapsulated loader
    /// </summary>
    private IPartialRawDataLoader loader;

    /// <summary>
    /// Width of processed data.
    /// </summary>
    private int processedWidth = -1;

    /// <summary>
    /// Initializes a new instance of the <see cref="PartialRawDataWindow"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="settings">The settings.</param>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="loader">Encapsulated loader</param>
    /// <param name="enumerateInCycleFlag">
    ///     Flag whether should it process image in cycle or in one pass
    /// </param>
    public PartialRawDataWindow(
        RasterImage image,
        RawDataSettings settings,
        Rectangle rectangle,
        IPartialRawDataLoader loader,
        bool enumerateInCycleFlag)
    {
        // offset, sourceBounds and enumerateInCycle are set before Initialize because the partial
        // load started there calls Process on this object before the constructor returns.
        var bounds = image.Bounds;
        var offsetX = bounds.X - rectangle.X;
        var offsetY = bounds.Y - rectangle.Y;
        offset = new Point(offsetX, offsetY);
        sourceBounds = rectangle;
        // Cycle mode is used only when asked for and the requested rectangle differs from the
        // image bounds; otherwise each band goes straight to the inner loader.
        enumerateInCycle = !bounds.Equals(rectangle) && enumerateInCycleFlag;
        Initialize(image, rectangle, loader, settings);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PartialRawDataWindow"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="settings">The settings.</param>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="loader">Encapsulated loader</param>
    public PartialRawDataWindow(RasterImage image, RawDataSettings settings, Rectangle rectangle, IPartialRawDataLoader loader)
        : this(image, settings, rectangle, loader, false)
    {
    }

    /// <summary>
    /// Processes loaded data.
    /// </summary>
    /// <param name="rectangle">Source rectangle.</param>
    /// <param name="bs">Data bytes.</param>
    /// <param name="startPoint">Start point to write.</param>
    /// <param name="endPoint">End point to write.</param>
    public void Process(Rectangle rectangle, byte[] bs, Point startPoint, Point endPoint)
    {
        // Shifts the band by the image origin minus the requested origin; with the image at (0,0)
        // this makes rows relative to the requested rectangle, which is how lastRow counts from 0.
        rectangle.X = rectangle.X + offset.X;
        rectangle.Y = rectangle.Y + offset.Y;
        if (enumerateInCycle)
        {
            // Bytes per pixel are derived from the band size: a 40×2 band with 320 bytes gives 4.
            // A zero-area band throws DivideByZeroException.
            channelsCount = bs.Length / (rectangle.Width * rectangle.Height);
            ProcessMissedRows(rectangle);
            ProcessRows(rectangle, bs, startPoint, endPoint);
        }
        else
        {
            loader.Process(rectangle, bs, startPoint, endPoint);
        }
    }

    /// <summary>
    /// Process source data.
    /// </summary>
    /// <param name="rectangle">Source rectangle.</param>
    /// <param name="bs">Data bytes.</param>
    /// <param name="startPoint">Start point to write.</param>
    /// <param name="endPoint">End point to write.</param>
    /// <param name="loadOptions">
    /// The load options.
    /// </param>
    public void Process(Rectangle rectangle, byte[] bs, Point startPoint, Point endPoint, LoadOptions loadOptions)
    {
        Process(rectangle, bs, startPoint, endPoint);
    }

    /// <summary>
    /// Process engine.
    /// </summary>
    public void FlushRemainingRows()
    {
        // In cycle mode, delivers zero-filled rows for everything below the last row received up
        // to the requested height; in one-pass mode it does nothing.
        if (enumerateInCycle)
        {
            if (lastRow < sourceBounds.Height)
            {
                var rectangle = new Rectangle(0, lastRow, sourceBounds.Width, sourceBounds.Height - lastRow);
                LoadEmptyRows(rectangle);
            }
        }
    }

    protected override void ReleaseManagedResources()
    {
        EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "&#36;ofs2", new object[] { this });
    }

    /// <summary>
    /// Processes missed pixels before bounds.
    /// </summary>
    /// <param name="rectangle">The processing rectangle</param>
    private void ProcessMissedRows(Rectangle rectangle)
    {
        // The first band fixes the expected width; a later band of another width throws.
        if (processedWidth < 0)
        {
            processedWidth = rectangle.Width;
        }
        else if (processedWidth != rectangle.Width)
        {
            throw new FrameworkException(StringTable.DecodeString(2109675623));
        }

        // Fills any gap before this band with zero rows; for example, lastRow 0 and a band at Y=5
        // first sends rows 0 to 4 as zeros, leaving lastRow at 5.
        if (lastRow < rectangle.Y)
        {
            var rectangleToLoad = new Rectangle(0, lastRow, sourceBounds.Width, rectangle.Y - lastRow);
            LoadEmptyRows(rectangleToLoad);
        }
    }

    /// <summary>
    /// Processes raw data range loading.
    /// </summary>
    /// <param name="rectangle">The data rectangle</param>
    /// <param name="bs">The data pixels</param>
    /// <param name="startPoint">Parameter for caching</param>
    /// <param name="endPoint">Parameter for caching</param>
    private void ProcessRows(Rectangle rectangle, byte[] bs, Point startPoint, Point endPoint)
    {
        // Bands must be contiguous: after the gap fill, a band must start exactly at lastRow, or
        // it throws.
        if (lastRow != rectangle.Y)
        {
            throw new FrameworkException(StringTable.DecodeString(2109677453));
        }

        // A narrower band is padded to full rows with zero bytes on both sides. For example, a
        // 10-wide source at the origin, a band at X=2 with width 5 and 4 channels give 8 bytes
        // left, 20 copied and 12 right, which makes 40 bytes per row.
        if (rectangle.Width < sourceBounds.Width)
        {
            var fullRows = new Rectangle(0, lastRow, sourceBounds.Width, rectangle.Height);
            var array = new byte[fullRows.Width * fullRows.Height * channelsCount];
            var leftPadding = rectangle.X * channelsCount;
            var rowLength = rectangle.Width * channelsCount;
            var rightPadding = (sourceBounds.Right - (rectangle.Right - offset.X)) * channelsCount;
            int source;
            var target = source = 0;
            for (var row = 0; row < rectangle.Height; row++)
            {
                target += leftPadding;
                Array.Copy(bs, source, array, target, rowLength);
                target = target + rowLength + rightPadding;
                source += rowLength;
            }

            // The padded rows are sent at X=0 with the full source width, so the inner loader
            // always receives whole rows in cycle mode.
            loader.Process(fullRows, array, fullRows.Location, new Point(fullRows.Right, fullRows.Bottom));
        }
        else
        {
            loader.Process(rectangle, bs, startPoint, endPoint);
        }

        // Counts the band's rows so the next band must follow directly below it.
        lastRow += rectangle.Height;
    }

    /// <summary>
    /// Processes empty rows.
    /// </summary>
    /// <param name="rectangle">The rows to load.</param>
    private void LoadEmptyRows(Rectangle rectangle)
    {
        // Zero bytes stand for rows that were not delivered. channelsCount comes from the latest
        // band, so before any band arrives it is 0 and the array is empty.
        var bs = new byte[rectangle.Width * rectangle.Height * channelsCount];
        loader.Process(rectangle, bs, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
        lastRow += rectangle.Height;
    }

    private void Initialize(RasterImage image, Rectangle rectangle, IPartialRawDataLoader loader, RawDataSettings settings)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image");
        }

        if (loader == null)
        {
            throw new ArgumentNullException("loader");
        }

        if (settings == null)
        {
            throw new ArgumentNullException("settings");
        }

        // Stored before the load begins, because Process forwards bands to it during that load.
        this.loader = loader;

        // Starts the partial load, which drives all Process calls on this object.
        image.LoadBitmapPartially(this, rectangle);
    }
}

/// <summary>
/// Writes a bit mask from runs of pixels: each run is clipped to the horizontal range [left, right)
/// and the remaining pixel budget, and sets bits at the processed position. Rows advance through
/// Phase, and SetRange fills whole rows with one color.
/// </summary>
internal sealed class BitmapScanner : AlternatingCounter, IRangeSetter
{
    #region Fields and properties
    /// <summary>
    /// Image top Y coordinate
    /// </summary>
    private readonly int top;
    /// <summary>
    /// Image left X coordinate
    /// </summary>
    private readonly int left;
    /// <summary>
    /// Image right X coordinate
    /// </summary>
    private readonly int right;
    /// <summary>
    /// Image width in pixels
    /// </summary>
    private readonly int width;
    /// <summary>
    /// Invert flag
    /// </summary>
    private readonly bool invert;
    /// <summary>
    /// Row number
    /// </summary>
    private int row;
    /// <summary>
    /// Current pixel X coordinate
    /// </summary>
    private int column;
    /// <summary>
    /// Current color
    /// </summary>
    private int color;
    /// <summary>
    /// Pixels mask
    /// </summary>
    private byte[] mask;
    /// <summary>
    /// Area covered by the mask
    /// </summary>
    private Rectangle area;
    /// <summary>
    /// Processed pixels count
    /// </summary>
    private int processed;
    /// <summary>
    /// Pixels count for processing
    /// </summary>
    private int total;
    /// <summary>
    /// Row up to which pixels are filled
    /// </summary>
    private int targetRow;
    /// <summary>
    /// Gets whether a new line is started
    /// </summary>
    public bool IsLineStart => this.column == 0;
    /// <summary>
    /// Gets whether line is over
    /// </summary>
    public bool IsLineEnd => this.column >= this.width;
    /// <summary>
    /// Gets row number
    /// </summary>
    public int RowNumber => this.row;
    /// <summary>
    /// Gets a value indicating whether pixels remain to be processed
    /// </summary>
    public bool IsSet => this.processed < this.total;

    #endregion

    #region Constructors, Deconstructors, Destructors, etc.
    /// <summary>
    /// Creates an instance of the class
    /// </summary>
    /// <param name="bounds">Source bounds</param>
    /// <param name="width">Image width to encode</param>
    /// <param name="rowNumber">Image row number</param>
    /// <param name="powerInvert">Power invert flag</param>
    public BitmapScanner(Rectangle bounds, int width, int rowNumber, bool powerInvert) : base(width, powerInvert)
    {
        // Bounds give the column window that receives bits; rows before bounds.Top are counted but
        // write nothing.
        this.width = width;
        this.top = bounds.Top;
        this.left = bounds.Left;
        this.right = bounds.Right;
        this.row = rowNumber;
        this.invert = powerInvert;
        this.color = 0;
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Starts a new line
    /// </summary>
    public void Phase()
    {
        // Moves to the next row with column 0 and clears the base class's per-row counters,
        // replacing sampleCounts with a fresh zeroed array of the same length.
        this.row++;
        this.column = 0;
        this.abqu = 0;
        this.sampleCounts = new int[this.sampleCounts.Length];
        this.stepCount = 0;
    }

    /// <summary>
    /// Encodes the rest of the last processed line
    /// </summary>
    /// <param name="rowLimit">Row up to which pixels are filled</param>
    /// <param name="pixelColor">First pixel color</param>
    public void SetRange(int rowLimit, int pixelColor)
    {
        // Counts the unencoded rest of the current row before jumping ahead.
        this.sampleCounts[this.stepCount] += (this.width - this.column);
        // The fill color is 0 when the pixel color equals the first primary limit, and 1
        // otherwise.
        this.color = pixelColor == this.primaryLimits[0] ? 0 : 1;
        this.targetRow = rowLimit;
        this.FillToTargetRow();
    }

    /// <summary>
    /// Encodes specified pixels count
    /// </summary>
    /// <param name="pixelsCount">Pixels count to encoding</param>
    public void SetValue(int pixelsCount)
    {
        // Records at most the pixels left in the row, even when the run is longer.
        this.sampleCounts[this.stepCount] += Math.Min(pixelsCount, (this.width - this.column));
        if (pixelsCount > 0)
        {
            // Bits are written only from the bounds' top row downward.
            if (this.row >= this.top)
            {
                // Clips the run to the window and the remaining budget. For example, column 0,
                // left 2, right 8 and a run of 5 give end min(5,8)=5 and 5−max(0,2)=3 bits.
                var aggregatePixelsCount = pixelsCount;
                var index = aggregatePixelsCount + this.column;
                index = Math.Min(index, this.right);
                aggregatePixelsCount = index - Math.Max(this.column, this.left);
                aggregatePixelsCount = Math.Min(this.total - this.processed, aggregatePixelsCount);
                if (aggregatePixelsCount > 0)
                {
                    int end = this.processed + aggregatePixelsCount;
                    // fill the mask for the next pixels
                    while (this.processed < end)
                    {
                        this.SetBit(this.abqu);
                        this.NextPixel();
                    }
                }
            }

            // The column advances by the full run length, clipped or not.
            this.column += pixelsCount;
        }
    }
    #endregion

    #region Private methods

    /// <summary>
    /// Fills the mask with the current color up to the target row.
    /// </summary>
    private void FillToTargetRow()
    {
        // Fills the mask with the current color until (targetRow − area.Top) × window width pixels
        // are done, capped by the total, and then recomputes row and column from the processed
        // count.
        if (this.row < this.targetRow)
        {
            var areaTop = this.area.Top;
            var delta = (this.targetRow - areaTop) * (this.right - this.left);
            var end = Math.Min(delta - this.processed, this.total - this.processed);

            for (var p = 0; p < end; p++)
            {
                this.SetBit(this.color);
                this.NextPixel();
            }

            this.row = this.processed / (this.right - this.left) + areaTop;
            this.column = this.processed % (this.right - this.left) + this.area.Left;
            // When the fill stops exactly at the start of targetRow, the scanner is placed at the
            // end of the previous row, so the next Phase brings row to targetRow with column 0.
            if (this.column == this.area.Left && this.targetRow == this.row)
            {
                this.row--;
                this.column = this.width;
                this.color = 0;
            }
        }
    }

    /// <summary>
    /// Encodes next pixel
    /// </summary>
    private void NextPixel()
    {
        // A mask row holds mask.Length / area.Height × 8 bits, which can exceed area.Width. On
        // reaching the width, the position jumps to the next row's first bit: with 2 bytes per row
        // (16 bits) and width 10, position 10 becomes 16.
        this.processed++;
        var line = this.mask.Length / this.area.Height * 8;
        if (this.processed % line >= this.area.Width)
        {
            this.processed = (this.processed / line + 1) * line;
        }
    }

    /// <summary>
    /// Sets the bit of the current pixel
    /// </summary>
    /// <param name="value">Pixel value</param>
    private void SetBit(int value)
    {
        // Invert mode sets the bit for value 0; otherwise any positive value sets it. Within a
        // byte, bit 0 is the earliest pixel.
        var inc = this.invert ? value == 0 : value > 0;
        var byteIndex = this.processed / 8;
        var bitOffset = this.processed % 8;
        if (inc)
        {
            this.mask[byteIndex] |= (byte)(1 << bitOffset);
            return;
        }

        // Clears the bit by ANDing with a mask that has only that bit off.
        this.mask[byteIndex] &= (byte)(255 ^ (1 << bitOffset));
    }
    #endregion
}
