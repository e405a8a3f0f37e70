/*
 * Holds several small internal types used around image and drawing data. PngSaveSettings copies
 * values from PngOptions into plain fields and derives channel, row and pixel byte counts from the
 * color type and bit depth. PaletteRecord and the two node serializers read and write fixed field
 * sequences, with each writer emitting the fields in the same order its reader consumes them.
 * PlaneFitter checks that 3D polyline points lie on one plane, moves them onto a Z-constant plane,
 * triangulates them, and maps the result back into the original space. The remaining types hold
 * flag bits, raw bytes, integer rounding helpers, range-checked settings and constant scale
 * factors.
 */
using System;

using System.Collections.Generic;

using ZenviNor;

using ZenviNor.FileFormats.Png;

internal sealed class PngSaveSettings
{
    private ZenviNor.Color transparentColor;

    private byte bitDepth;

    private PngColorType colorType;

    private bool interlaced;

    private uint pixelWidth;

    private double horizontalResolution;

    private byte sRgbFlag;

    private IColorPalette palette;

    private ZenviNor.Color backgroundColor;

    private double verticalResolution;

    private uint gamma;

    private bool hasPhysicalDimensions;

    private bool useAdaptiveFilter;

    private PngFilterType filterType;

    private ReportDocument deflateOptions;

    /// <summary>
    /// Keeps 6 unless the options constructor or SetCompressionLevel replaces it; the parameterless
    /// constructor leaves it at 6.
    /// </summary>
    private int compressionLevel = 6;

    /// <summary>
    /// Starts empty rather than null, so callers reading metadata from a fresh instance get a
    /// usable string.
    /// </summary>
    private string metadata = string.Empty;

    public PngSaveSettings()
    {
    }

    /// <summary>
    /// Copies color type, compression level, resolution, palette, filter type, bit depth and the
    /// XMP packet from the options. Fields not touched here (transparent and background colors,
    /// gamma, interlaced, pixel width, adaptive filter) keep their defaults.
    /// </summary>
    public PngSaveSettings(PngOptions options)
    {
        this.SetColorType(options.GetColorType());

        this.compressionLevel = options.GetCompressionLevel();

        // The physical-dimensions flag and the two resolutions come from the same physical
        // resolution object, so the flag is true exactly when the resolutions were copied.
        this.SetHasPhysicalDimensions(options.GetPhysicalResolution() != null);

        if (options.GetPhysicalResolution() != null)
        {
            this.verticalResolution = options.GetPhysicalResolution().VerticalResolution;

            this.horizontalResolution = options.GetPhysicalResolution().HorizontalResolution;
        }

        this.sRgbFlag = (byte)(options.GetInterlaced() ? 1 : 0);

        this.palette = options.GetColorPalette();

        this.filterType = options.GetFilterType();

        this.SetBitDepth(options.GetBitDepth());

        // Without a packet the field stays null; otherwise a clone of the packet is stored instead
        // of the options' own instance.
        if (options.GetXmpPacket() != null)
        {
            this.deflateOptions = options.GetXmpPacket().Clone();
        }
    }

    public ReportDocument GetDeflateOptions()
    {
        return deflateOptions;
    }

    public void SetDeflateOptions(ReportDocument value)
    {
        deflateOptions = value;
    }

    public ZenviNor.Color GetTransparentColor()
    {
        return transparentColor;
    }

    public void SetTransparentColor(ZenviNor.Color value)
    {
        transparentColor = value;
    }

    public byte GetBitDepth()
    {
        return bitDepth;
    }

    public void SetBitDepth(byte value)
    {
        bitDepth = value;
    }

    public PngColorType GetColorType()
    {
        return colorType;
    }

    public void SetColorType(PngColorType value)
    {
        colorType = value;
    }

    /// <summary>
    /// Maps the PNG color type to samples per pixel, which GetRowByteCount and GetPixelByteCount
    /// multiply by bit depth. Indexed color counts as one channel because each pixel is a single
    /// palette index. Any other enum value throws ArgumentOutOfRangeException, and so do both
    /// byte-count methods.
    /// </summary>
    public int GetChannelCount()
    {
        switch (GetColorType())
        {
            case PngColorType.Grayscale:
            case PngColorType.IndexedColor:
                return 1;
            case PngColorType.Truecolor:
                return 3;
            case PngColorType.GrayscaleWithAlpha:
                return 2;
            case PngColorType.TruecolorWithAlpha:
                return 4;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public bool GetInterlaced()
    {
        return interlaced;
    }

    public void SetInterlaced(bool value)
    {
        interlaced = value;
    }

    public uint GetPixelWidth()
    {
        return pixelWidth;
    }

    public void SetPixelWidth(uint value)
    {
        pixelWidth = value;
    }

    public double GetHorizontalResolution()
    {
        return horizontalResolution;
    }

    public void SetHorizontalResolution(double value)
    {
        horizontalResolution = value;
    }

    public byte GetSRgbFlag()
    {
        return sRgbFlag;
    }

    public void SetSRgbFlag(byte value)
    {
        sRgbFlag = value;
    }

    public IColorPalette GetPalette()
    {
        return palette;
    }

    public void SetPalette(IColorPalette value)
    {
        palette = value;
    }

    public int GetCompressionLevel()
    {
        return compressionLevel;
    }

    public void SetCompressionLevel(int value)
    {
        compressionLevel = value;
    }

    public ZenviNor.Color GetBackgroundColor()
    {
        return backgroundColor;
    }

    public void SetBackgroundColor(ZenviNor.Color value)
    {
        backgroundColor = value;
    }

    public double GetVerticalResolution()
    {
        return verticalResolution;
    }

    public void SetVerticalResolution(double value)
    {
        verticalResolution = value;
    }

    public uint GetGamma()
    {
        return gamma;
    }

    public void SetGamma(uint value)
    {
        gamma = value;
    }

    public bool GetHasPhysicalDimensions()
    {
        return hasPhysicalDimensions;
    }

    public void SetHasPhysicalDimensions(bool value)
    {
        hasPhysicalDimensions = value;
    }

    public bool GetUseAdaptiveFilter()
    {
        return useAdaptiveFilter;
    }

    public void SetUseAdaptiveFilter(bool value)
    {
        useAdaptiveFilter = value;
    }

    public PngFilterType GetFilterType()
    {
        return filterType;
    }

    public void SetFilterType(PngFilterType value)
    {
        filterType = value;
    }

    /// <summary>
    /// Rounds the bit count of a row up to whole bytes, so sub-byte depths pack several pixels per
    /// byte. Example: 1-bit grayscale, width 10 gives 10 bits and (10 + 7) / 8 = 2 bytes; 8-bit
    /// truecolor with alpha, width 3 gives 96 bits and 12 bytes.
    /// </summary>
    public int GetRowByteCount(int width)
    {
        byte depth = GetBitDepth();

        int bitsPerPixel = depth * GetChannelCount();

        return (bitsPerPixel * width + 7) / 8;
    }

    /// <summary>
    /// Multiplication binds tighter than the shift, so this is (depth * channels) / 8 rounded down.
    /// A 16-bit truecolor-with-alpha pixel gives 64 &gt;&gt; 3 = 8, but a 1-bit grayscale pixel
    /// gives 0, so the result only makes sense for depths of 8 or more.
    /// </summary>
    public int GetPixelByteCount()
    {
        byte depth = GetBitDepth();

        return depth * GetChannelCount() >> 3;
    }

    internal string GetMetadata()
    {
        return metadata;
    }

    internal void SetMetadata(string value)
    {
        metadata = value;
    }

    /// <summary>
    /// MemberwiseClone copies field values only, so reference fields such as the palette and the
    /// report document end up shared between the original and the copy.
    /// </summary>
    public object CreateShallowCopy()
    {
        return MemberwiseClone();
    }
}

internal sealed class PointArrayObject : ShapeBase3
{
    private ZenviNor.PointF[] points;

    public byte GetStatusByte()
    {
        return GetStatusValue();
    }

    public void SetStatusByte(byte value)
    {
        SetStatusValue(value);
    }

    /// <summary>
    /// This and the other flag properties each read or write one fixed bit index in the base class
    /// flag set: 14 here, 11 for stroke, 13 for locked.
    /// </summary>
    public bool GetIsClosed()
    {
        return GetFlag(14);
    }

    public void SetIsClosed(bool value)
    {
        SetFlag(14, value);
    }

    public bool GetHasStroke()
    {
        return GetFlag(11);
    }

    public void SetHasStroke(bool value)
    {
        SetFlag(11, value);
    }

    public bool GetIsLocked()
    {
        return GetFlag(13);
    }

    public void SetIsLocked(bool value)
    {
        SetFlag(13, value);
    }

    public ZenviNor.PointF[] GetPoints()
    {
        return points;
    }

    public void SetPoints(ZenviNor.PointF[] value)
    {
        points = value;
    }
}

[StringValue]
internal sealed class RawDataChunk : ResourceBlock2
{
    /// <summary>
    /// Starts as an empty array, so GetHeaderSize returns 0 and WriteContent writes nothing until
    /// data is set.
    /// </summary>
    private byte[] data = new byte[0];

    public RawDataChunk()
        : base(OutputMode.FirstMode)
    {
    }

    public RawDataChunk(int length, System.Guid type, string description, string prefix, string suffix)
        : base(OutputMode.FirstMode, length, type, description, prefix, suffix)
    {
    }

    public byte[] GetData()
    {
        return data;
    }

    public void SetData(byte[] value)
    {
        data = value;
    }

    /// <summary>
    /// Reports the byte array length. WriteContent writes the same array, so the size and the
    /// written bytes stay in step as long as the data is not replaced between the two calls.
    /// </summary>
    internal override int GetHeaderSize()
    {
        return GetData().Length;
    }

    internal override void WriteContent(StreamContainer container)
    {
        container.Write(this.data);
    }
}

internal static class IntMath2
{
    /// <summary>
    /// The subtraction binds tighter than the shift, so half of the divisor (1 &lt;&lt; (shift -
    /// 1)) is added before shifting, which rounds to nearest. Example: value 5, shift 1 gives (5 +
    /// 1) &gt;&gt; 1 = 3; value 4, shift 2 gives (4 + 2) &gt;&gt; 2 = 1.
    /// </summary>
    public static int RoundShiftRight(int value, int shift)
    {
        return (value + (1 << shift - 1)) >> shift;
    }

    /// <summary>
    /// Integer ceiling division for positive inputs. Example: 7 and 3 give (7 + 2) / 3 = 3, while 6
    /// and 3 give exactly 2.
    /// </summary>
    public static int CeilDivide(int value, int divisor)
    {
        return (value + divisor - 1) / divisor;
    }

    public static int ShiftRight(int value, int shift)
    {
        return value >> shift;
    }

    /// <summary>
    /// Bumps the value up by multiple - 1, then drops the remainder. Example: 10 and 4 give 13 - 1
    /// = 12; an exact multiple stays put, since 8 and 4 give 11 - 3 = 8.
    /// </summary>
    public static int RoundUpToMultiple(int value, int multiple)
    {
        value += multiple - 1;

        return value - value % multiple;
    }
}

internal sealed class PaletteRecord
{
    private PngHeader3[] entries;

    private MarkerCode2 formatCode;

    private int alignment;

    private int padding;

    private int headerSize;

    private ushort width;

    private ushort height;

    /// <summary>
    /// Defaults to 8 for records built directly; ReadPalette overwrites it with the depth byte read
    /// from the stream.
    /// </summary>
    private byte bitDepth = 8;

    public PaletteRecord(MarkerCode2 formatCode, PngHeader3[] entries)
    {
        this.formatCode = formatCode;
        this.entries = entries;
    }

    public byte GetBitDepth()
    {
        return bitDepth;
    }

    public void SetBitDepth(byte value)
    {
        bitDepth = value;
    }

    public PngHeader3[] GetEntries()
    {
        return entries;
    }

    internal void SetEntries(PngHeader3[] value)
    {
        entries = value;
    }

    public MarkerCode2 GetFormatCode()
    {
        return formatCode;
    }

    public void SetFormatCode(MarkerCode2 value)
    {
        formatCode = value;
    }

    public int GetAlignment()
    {
        return alignment;
    }

    public void SetAlignment(int value)
    {
        alignment = value;
    }

    /// <summary>
    /// Returns true only for the four marker codes listed and false for every other format code.
    /// </summary>
    public bool HasAlphaFormat()
    {
        return formatCode == MarkerCode2.Sof2
            || formatCode == MarkerCode2.Sof6
            || formatCode == MarkerCode2.Sof10
            || formatCode == MarkerCode2.Sof14;
    }

    public int GetPadding()
    {
        return padding;
    }

    public void SetPadding(int value)
    {
        padding = value;
    }

    public int GetHeaderSize()
    {
        return headerSize;
    }

    public void SetHeaderSize(int value)
    {
        headerSize = value;
    }

    public ushort GetWidth()
    {
        return width;
    }

    public void SetWidth(ushort value)
    {
        width = value;
    }

    public ushort GetHeight()
    {
        return height;
    }

    public void SetHeight(ushort value)
    {
        height = value;
    }

    /// <summary>
    /// Expects the reader to be positioned just after the marker. The two skipped bytes are the
    /// length word, which WritePalette recomputes rather than storing. The header comes next as a
    /// depth byte, a height word, a width word and an entry count byte, followed by three bytes per
    /// entry. Alignment, padding and header size are not read and stay 0.
    /// </summary>
    internal static PaletteRecord ReadPalette(JpegSegmentReader reader, MarkerCode2 marker)
    {
        reader.Skip(2);

        int depth;
        reader.ReadByte(out depth);

        int recordHeight;
        reader.ReadWord(out recordHeight);

        int recordWidth;
        reader.ReadWord(out recordWidth);

        int count;
        reader.ReadByte(out count);

        PngHeader3[] items = new PngHeader3[count];

        for (int index = 0; index < count; index++)
        {
            PngHeader3 item = new PngHeader3();

            int first;
            reader.ReadByte(out first);

            int second;
            reader.ReadByte(out second);

            int third;
            reader.ReadByte(out third);

            // The three entry bytes go into the bit depth, the packed pair and the interlace
            // value, in the same order WritePalette writes them back.
            item.SetBitDepth((byte)first);
            item.PackedPair = (byte)second;
            item.SetInterlace((byte)third);

            items[index] = item;
        }

        PaletteRecord record = new PaletteRecord(marker, items);
        record.SetBitDepth((byte)depth);
        record.SetWidth((ushort)recordWidth);
        record.SetHeight((ushort)recordHeight);
        record.SetEntries(items);

        return record;
    }

    /// <summary>
    /// Writes a 0xFF prefix and the format code, then the same field layout ReadPalette parses.
    /// Height is written before width in both methods.
    /// </summary>
    internal static void WritePalette(ByteSink writer, PaletteRecord record)
    {
        writer.WriteByte(255);
        writer.WriteByte((byte)record.GetFormatCode());
        // The length counts itself (2) plus depth (1), height (2), width (2) and count (1), giving
        // 8, plus 3 bytes per entry. Three entries give 3 * 3 + 8 = 17.
        writer.WriteUInt16((ushort)(record.GetEntries().Length * 3 + 8));
        writer.WriteByte(record.bitDepth);
        writer.WriteUInt16(record.GetHeight());
        writer.WriteUInt16(record.GetWidth());
        // The byte cast keeps only the low 8 bits of the entry count, while the loop below still
        // writes every entry.
        writer.WriteByte((byte)record.GetEntries().Length);

        foreach (PngHeader3 item in record.GetEntries())
        {
            writer.WriteByte(item.GetBitDepth());
            writer.WriteByte(item.PackedPair);
            writer.WriteByte(item.GetInterlace());
        }
    }
}

internal sealed class OffsetPair3
{
    private int offsetX;

    private int offsetY;

    public int GetOffsetX()
    {
        return offsetX;
    }

    public void SetOffsetX(int value)
    {
        offsetX = value;
    }

    public int GetOffsetY()
    {
        return offsetY;
    }

    public void SetOffsetY(int value)
    {
        offsetY = value;
    }
}

internal sealed class UsaNodeSerializer : ChunkWriterBase
{
    /// <summary>
    /// Despite its name, this fills the element from the reader. Any element that is not a
    /// PointNode3 raises an ArgumentException naming this serializer and the element's actual type.
    /// </summary>
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        PointNode3 node = element as PointNode3;

        if (node == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }

        node.SetPoint(reader.ReadPoint());
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        PointNode3 node = element as PointNode3;

        if (node == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        // Writes the point through the writer's Y-then-X method, which is the only ordering this
        // class shows for output.
        writer.WritePointYX(node.GetPoint());
    }
}

internal sealed class ScbNodeSerializer : ChunkWriterBase
{
    /// <summary>
    /// Reads owner, version, flags and reserved in that fixed sequence; WriteHeader emits the same
    /// four fields in the same order.
    /// </summary>
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        OwnerHolder6 holder = element as OwnerHolder6;

        if (holder == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }

        // The unsigned 16-bit value is cast straight to the OwnerNode enum, so values that match
        // no defined member are kept as they are.
        holder.SetOwner((OwnerNode)reader.ReadUInt16());
        holder.SetVersion(reader.ReadInt24());
        holder.SetFlags(reader.ReadInt16());
        holder.SetReserved(reader.ReadInt16());
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        OwnerHolder6 holder = element as OwnerHolder6;

        if (holder == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        writer.WriteWord((int)holder.GetOwner());
        writer.WriteColor(holder.GetVersion());
        writer.WriteInt16(holder.GetFlags());
        writer.WriteInt16(holder.GetReserved());
    }
}

internal sealed class PlaneFitter
{
    private PolylineBuilder4 builder;

    private List<Vector3D2> points;

    private Vector3D2 normal;

    private Matrix4 toPlane;

    private Matrix4 fromPlane;

    private bool isTransformed;

    private double elevation;

    /// <summary>
    /// Walks the points and records the smallest squared distance between each point and the last
    /// distinct point instance before it. The method returns false when any such gap is 1e-05 or
    /// less, for example when two consecutive vertices coincide.
    /// </summary>
    private bool HasSeparatedPoints()
    {
        double minDistanceSquared = double.MaxValue;
        Vector3D2 previous = points[0];

        foreach (Vector3D2 point in points)
        {
            if (!ReferenceEquals(point, previous))
            {
                minDistanceSquared = Math.Min((point - previous).MagnitudeSquared(), minDistanceSquared);
                previous = point;
            }
        }

        return Math.Sqrt(minDistanceSquared) > 1e-05;
    }

    /// <summary>
    /// Computes the centroid and the six unique entries of the 3x3 covariance matrix of the points.
    /// The normal is taken as the cross product of the matrix's second and third rows, then
    /// normalized. When the determinant is exactly zero, the method returns false, and
    /// TryGetPlanarOutline falls back to the three-point cross product.
    /// </summary>
    private bool TryFitNormal(List<Vector3D2> source, out Vector3D2 fitted)
    {
        fitted = null;

        int count = source.Count;
        if (count < 3)
        {
            return false;
        }

        double centerX = 0d;
        double centerY = 0d;
        double centerZ = 0d;

        for (int index = 0; index < count; index++)
        {
            centerX += source[index].GetX();
            centerY += source[index].GetY();
            centerZ += source[index].GetZ();
        }

        centerX /= count;
        centerY /= count;
        centerZ /= count;

        double xx = 0d;
        double xy = 0d;
        double xz = 0d;
        double yy = 0d;
        double yz = 0d;
        double zz = 0d;

        for (int index = 0; index < count; index++)
        {
            double dx = source[index].GetX() - centerX;
            double dy = source[index].GetY() - centerY;
            double dz = source[index].GetZ() - centerZ;

            xx += dx * dx;
            xy += dx * dy;
            xz += dx * dz;
            yy += dy * dy;
            yz += dy * dz;
            zz += dz * dz;
        }

        double determinant = xx * (yy * zz - yz * yz) - xy * (xy * zz - yz * xz) + xz * (xy * yz - yy * xz);
        if (determinant == 0d)
        {
            return false;
        }

        fitted = new Vector3D2(yy * zz - yz * yz, xz * yz - xy * zz, xy * yz - xz * yy);
        fitted = Vector3D2.Normalize(fitted);

        return true;
    }

    /// <summary>
    /// Rejects vectors with NaN or infinite components and vectors whose length is 1e-05 or less,
    /// such as the zero cross product of three collinear points.
    /// </summary>
    private bool IsValidNormal(Vector3D2 candidate)
    {
        if (double.IsNaN(candidate.GetX()) || double.IsInfinity(candidate.GetX())
            || double.IsNaN(candidate.GetY()) || double.IsInfinity(candidate.GetY())
            || double.IsNaN(candidate.GetZ()) || double.IsInfinity(candidate.GetZ()))
        {
            return false;
        }

        return Math.Sqrt(candidate.MagnitudeSquared()) > 1e-05;
    }

    /// <summary>
    /// Builds the plane through the first point with the candidate normal (offset = -dot(p0, n))
    /// and requires every point's signed distance to be under 1e-05. Because candidates are
    /// normalized, this is a distance in model units.
    /// </summary>
    private bool IsCoplanar(Vector3D2 candidate)
    {
        if (points.Count == 2)
        {
            return true;
        }

        bool coplanar = points.Count >= 2;
        double offset = -Vector3D2.Dot(points[0], candidate);

        for (int index = 0; coplanar && index < points.Count; index++)
        {
            double distance = Vector3D2.Dot(points[index], candidate) + offset;
            coplanar = coplanar && Math.Abs(0d - distance) < 1e-05;
        }

        return coplanar;
    }

    /// <summary>
    /// For a normal of exactly +Z or -Z, no matrices are built and false is returned; the caller
    /// then keeps the points as they are and restores their shared Z afterwards. Otherwise the
    /// rotation toward +Z is combined with a matrix built from the negated first point, and its
    /// inverse is kept for mapping the triangulated vertices back.
    /// </summary>
    private bool TryBuildTransforms(out Matrix4 toPlaneMatrix, out Matrix4 fromPlaneMatrix)
    {
        if (normal.GetZ().Equals(1d) || normal.GetZ().Equals(-1d))
        {
            toPlaneMatrix = new Matrix4();
            fromPlaneMatrix = new Matrix4();
            return false;
        }

        toPlaneMatrix = Matrix4.RotationBetween(
            new ZenviNor.Primitives.Point3D(normal.GetX(), normal.GetY(), normal.GetZ()),
            new ZenviNor.Primitives.Point3D(0d, 0d, 1d));
        toPlaneMatrix = toPlaneMatrix * Matrix4.Scaling(-points[0].GetX(), -points[0].GetY(), -points[0].GetZ());
        fromPlaneMatrix = toPlaneMatrix.Inverse();

        return true;
    }

    /// <summary>
    /// Needs at least three points with separated consecutive positions. It tries the
    /// covariance-fit normal first and the cross product of the first three points second, and each
    /// candidate must pass the validity and coplanarity checks. The transform step has to run
    /// before triangulation, because the triangulator receives the points after they have been
    /// moved onto a Z-constant plane.
    /// </summary>
    internal bool TryGetPlanarOutline(PolylineBuilder4 source, out List<Vector3D2> outline)
    {
        outline = null;

        builder = source;
        points = builder.GetPoints(true);

        if (points.Count < 3)
        {
            return false;
        }

        if (!HasSeparatedPoints())
        {
            return false;
        }

        Vector3D2 candidate = null;
        bool found = false;

        for (int attempt = 0; !found && attempt < 2; attempt++)
        {
            switch (attempt)
            {
                case 0:
                    found = TryFitNormal(points, out candidate) && IsValidNormal(candidate) && IsCoplanar(candidate);
                    break;
                case 1:
                    candidate = Vector3D2.NormalizedCross(points[0] - points[1], points[0] - points[2]);
                    found = IsValidNormal(candidate) && IsCoplanar(candidate);
                    break;
            }
        }

        if (!found)
        {
            return false;
        }

        normal = candidate;

        try
        {
            // Resets the transform state first, so values from an earlier call on this instance do
            // not carry into the restore loop below.
            isTransformed = false;
            elevation = 0d;
            isTransformed = TryBuildTransforms(out toPlane, out fromPlane);

            if (isTransformed)
            {
                points = builder.GetTransformedPoints(toPlane, true);
            }
            else
            {
                // With no transform, every point already shares this Z, within the 1e-05
                // coplanarity tolerance. Recording the first point's Z lets the loop below put it
                // back on the triangulated vertices.
                elevation = points[0].GetZ();
            }

            string error;
            if (!PolygonTriangulator.TryTriangulate<Vector3D2>(
                new List<Vector3D2[]> { points.ToArray() },
                point => point.ToValue(),
                out outline,
                out error))
            {
                return false;
            }

            // A triangulation that succeeds but yields no vertices still counts as failure, so
            // callers only get true together with a non-empty outline.
            if (outline.Count == 0)
            {
                return false;
            }

            // Modifies the outline vertices in place: either it re-applies the saved elevation, or
            // it maps each vertex through the inverse matrix using homogeneous coordinates with w
            // = 1.
            for (int index = 0; index < outline.Count; index++)
            {
                if (!isTransformed)
                {
                    outline[index].SetZ(elevation);
                }
                else
                {
                    Vector3D2 vertex = outline[index];
                    double[] restored = fromPlane.Transform(new double[] { vertex.GetX(), vertex.GetY(), vertex.GetZ(), 1d });
                    outline[index].SetX(restored[0]);
                    outline[index].SetY(restored[1]);
                    outline[index].SetZ(restored[2]);
                }
            }

            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}

internal sealed class BoundedSettings
{
    private int selector;

    private int intensity;

    /// <summary>
    /// Both setters ignore out-of-range values, so new BoundedSettings(2, 300) leaves both selector
    /// and intensity at their default of 0.
    /// </summary>
    internal BoundedSettings(int selector, int intensity)
    {
        SetSelector(selector);
        SetIntensity(intensity);
    }

    internal int GetIntensity()
    {
        return intensity;
    }

    /// <summary>
    /// Accepts only 0 through 255. A value outside that range is ignored without an error, and the
    /// previous intensity is kept.
    /// </summary>
    internal void SetIntensity(int value)
    {
        if (value < 0 || value > 255)
        {
            return;
        }

        intensity = value;
    }

    internal int GetSelector()
    {
        return selector;
    }

    /// <summary>
    /// Accepts only 0 or 1. Any other value is ignored, and the previous selector is kept.
    /// </summary>
    internal void SetSelector(int value)
    {
        if (value < 0 || value > 1)
        {
            return;
        }

        selector = value;
    }
}

internal sealed class LargeScaleUnit : ItemKindBase
{
    /// <summary>
    /// Returns a constant factor of 426 for this unit.
    /// </summary>
    internal override double GetScaleFactor()
    {
        return 426d;
    }
}

internal sealed class MediumScaleUnit : RegisteredEntity
{
    /// <summary>
    /// Returns a constant factor of 73. The label comes from the resource string table rather than
    /// a literal.
    /// </summary>
    internal override double GetScaleFactor()
    {
        return 73d;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923451650);
    }
}

internal sealed class SmallScaleUnit : RegisteredEntity
{
    /// <summary>
    /// Returns a constant factor of 2. Like the medium unit, its label is looked up in the resource
    /// string table.
    /// </summary>
    internal override double GetScaleFactor()
    {
        return 2d;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923453118);
    }
}
