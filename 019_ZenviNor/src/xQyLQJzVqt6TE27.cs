/*
 * Converts pixel and record data for an image and drawing pipeline. A header reader, a
 * colour-space table, raster filter helpers, fill builders and little-endian binary helpers sit
 * beside several plain holder classes and a visitor base whose methods do nothing by default.
 * ColorConverter6 builds one shared fixed-point table, and both of its conversion methods read
 * from it. FilterApplier turns 8-bit gray data into opaque ARGB, runs the visible filters in array
 * order, and folds the result back to gray. Paired read and write methods keep the same field
 * order, so data they write reads back with the matching reader.
 */
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using System;
using System.IO;
using System.Text;

internal abstract class FrameReader
{
    internal abstract bool TryReadFrame(ref FileCacheKey key, Stream stream);

    /// <summary>
    /// Records the stream position first, then reads two little-endian 32-bit values: the record
    /// type and the revision. The reader is not disposed, so the caller's stream stays open.
    /// </summary>
    internal static bool TryReadHeader(FileCacheKey key, Stream stream)
    {
        BinaryReader reader;
        uint recordType, revision;
        try
        {
            var newReader = new BinaryReader(stream);
            reader = newReader;
            key.SetTimestamp(reader.BaseStream.Position);
            uint typeValue = reader.ReadUInt32();
            recordType = typeValue;
            uint revisionValue = reader.ReadUInt32();
            revision = revisionValue;
            // Runs only after both reads succeed. If the second read hits the end, the key has its
            // timestamp but no bounds or revision, and the stream has moved 4 bytes.
            key.SetBounds((EmfRecordType)recordType);
            key.SetRevision((int)revision);
        }
        catch (EndOfStreamException)
        {
            return false;
        }

        return true;
    }
}

internal abstract class RecordWriterBase3 : DelegatingRecordVisitor
{
    protected abstract void WriteBody(FillPolygonRecord record, RenderState11 state);

    /// <summary>
    /// Casts without a check, so a header that is not a FillPolygonRecord throws
    /// InvalidCastException. The brush is loaded into the state before WriteBody runs, so the body
    /// is written with the brush already in place.
    /// </summary>
    public override void Process(PacketHeader3 header, RenderState11 state)
    {
        var record = (FillPolygonRecord)header;
        state.LoadBrush(record.GetKey(), record.IsActive());
        WriteBody(record, state);
    }
}

/// <summary>
/// Has no members of its own and does only what ForwardingHandler does.
/// </summary>
internal sealed class NullRecordHandler : ForwardingHandler
{
}

/// <summary>
/// Visitor-style base class whose hooks all do nothing. Subclasses override only the node kinds
/// they handle. By default ShouldVisit lets every node through and IsLeaf reports false.
/// </summary>
internal class VisualNode
{
    private ParentNode parentNode;

    protected ParentNode GetParentNode()
    {
        return parentNode;
    }

    protected void SetParentNode(ParentNode node)
    {
        parentNode = node;
    }

    [Portable(true)]
    public virtual void Add5(ToleranceValue value)
    {
    }

    [Portable(true)]
    public virtual void Remove5(ToleranceValue value)
    {
    }

    [Portable(true)]
    public virtual void Add4(VisitableNode2 node)
    {
    }

    [Portable(true)]
    public virtual void Remove4(VisitableNode2 node)
    {
    }

    [Portable(true)]
    public virtual void VisitTextShape(TextShape shape)
    {
    }

    [Portable(true)]
    public virtual void Add2(ShapeGroup group)
    {
    }

    [Portable(true)]
    public virtual void Remove2(ShapeGroup group)
    {
    }

    [Portable(true)]
    public virtual void Add3(PathGeometry3 geometry)
    {
    }

    [Portable(true)]
    public virtual void Remove3(PathGeometry3 geometry)
    {
    }

    [Portable(true)]
    public virtual void SetTarget(PointSequence3 sequence)
    {
    }

    [Portable(true)]
    public virtual void VisitFfj(MaterialSettings settings)
    {
    }

    [Portable(true)]
    public virtual void VisitGre(Polyline2 polyline)
    {
    }

    [Portable(true)]
    public virtual void SetSource(BezierSegment segment)
    {
    }

    [Portable(true)]
    public virtual void SetParent(BitmapTexture texture)
    {
    }

    [Portable(true)]
    public virtual void VisitIxs(LayerReference reference)
    {
    }

    [Portable(true)]
    public virtual void VisitBab(ModedLabel label)
    {
    }

    [Portable(true)]
    public virtual void VisitBuf(TextBlock block)
    {
    }

    [Portable(true)]
    public virtual void VisitTbs(ScaledItem2 item)
    {
    }

    [Portable(true)]
    public virtual void VisitAbll(AxisLabelBlock block)
    {
    }

    [Portable(true)]
    public virtual void VisitOju(VisitableObject item)
    {
    }

    [Portable(true)]
    public virtual void VisitIgr(FontLabel label)
    {
    }

    [Portable(true)]
    public virtual bool ShouldVisit(VisitableNode3 node)
    {
        return true;
    }

    [Portable(true)]
    public virtual void AfterVisit(VisitableNode3 node)
    {
    }

    [Portable(true)]
    public virtual void VisitKlr(DrawingGroup group)
    {
    }

    [Portable(true)]
    public virtual bool IsLeaf()
    {
        return false;
    }
}

/// <summary>
/// Maps each byte triplet to one luma value and two chroma values, using 16.16 fixed-point lookups
/// instead of floating-point math for each pixel.
/// </summary>
internal sealed class ColorConverter6 : ColorConverterBase
{
    /// <summary>
    /// Nine blocks of 256 entries, one block for each (channel, coefficient) pair. Each entry holds
    /// the coefficient times the channel value, in 16.16 fixed point.
    /// </summary>
    protected static readonly int[] Table;

    public ColorConverter6(IRenderOptions2 options)
    {
        Options = options;
        YcbcrDefault = ColorValue.GetYcbcrDefault();
    }

    static ColorConverter6()
    {
        Table = BuildTable();
    }

    /// <summary>
    /// Layout of the blocks: 0, 256 and 512 give the luma terms for R, G and B; 1536, 1792 and 2048
    /// give the first chroma terms; 768, 1024 and 1280 give the second. The last block of each
    /// chroma row adds 0x800000 (128 &lt;&lt; 16), so a neutral input lands at 128 after the shift.
    /// </summary>
    private static int[] BuildTable()
    {
        int[] table;
        double cbRed = 0.16873589164785552;
        double cbGreen = 0.3312641083521444;
        double cbBlue = 0.5;
        double crRed = 0.5;
        double crGreen = 0.41868758915834514;
        double crBlue = 0.08131241084165478;
        table = new int[0x900];
        for (int index = 0; index < 256; index++)
        {
            table[index] = ToFixed(0.299) * index;
            table[index + 256] = ToFixed(0.587) * index;
            table[index + 512] = ToFixed(0.114) * index;
            table[index + 1536] = -ToFixed(cbRed) * index;
            table[index + 1792] = -ToFixed(cbGreen) * index;
            // Gray inputs give exactly 128. The first chroma coefficients round to -11058, -21710
            // and 32768, which add up to 0.
            table[index + 2048] = ToFixed(cbBlue) * index + 0x800000;
            table[index + 768] = ToFixed(crRed) * index;
            table[index + 1024] = -ToFixed(crGreen) * index;
            table[index + 1280] = -ToFixed(crBlue) * index + 0x800000;
        }

        return table;
    }

    /// <summary>
    /// Rounds to the nearest step of 1/65536. Example: 0.299 gives 19595, 0.587 gives 38470 and
    /// 0.114 gives 7471. These add up to exactly 65536, so white (255, 255, 255) gives a luma of
    /// exactly 255.
    /// </summary>
    private static int ToFixed(double value)
    {
        double scaled = value;
        return (int)((scaled * 65536.0) + 0.5);
    }

    /// <summary>
    /// Input and output buffers must be the same length. The loop steps in whole triplets, so the
    /// length is expected to be a multiple of three.
    /// </summary>
    protected override void ConvertYcbcrToRgb(byte[] source, byte[] target)
    {
        if (source.Length != target.Length)
        {
            throw new JpegException(ResourceStrings2.GetString(-923677235));
        }

        for (int offset = 0; offset < source.Length; offset += 3)
        {
            int first, second, third;
            int red = source[offset];
            int green = source[offset + 1];
            int blue = source[offset + 2];
            // Addition binds tighter than the shift, so the three fixed-point terms are summed
            // before >> 16 drops the fraction. The arithmetic shift rounds negative sums down.
            first = Table[red] + Table[green + 256] + Table[blue + 512] >> 16;
            second = Table[red + 1536] + Table[green + 1792] + Table[blue + 2048] >> 16;
            third = Table[red + 768] + Table[green + 1024] + Table[blue + 1280] >> 16;
            // Rounding can push results just outside the byte range, so each channel is clamped to
            // 0..255 before it is stored.
            first = first < 0 ? 0 : (first > 255 ? 255 : first);
            second = second < 0 ? 0 : (second > 255 ? 255 : second);
            third = third < 0 ? 0 : (third > 255 ? 255 : third);
            target[offset] = (byte)first;
            target[offset + 1] = (byte)second;
            target[offset + 2] = (byte)third;
        }
    }

    /// <summary>
    /// Uses bits 16-23 as red, 8-15 as green and 0-7 as blue, and ignores alpha. The same transform
    /// as ConvertYcbcrToRgb writes three bytes per pixel.
    /// </summary>
    protected override byte[] PackArgbToRgb(int[] pixels)
    {
        int[] table;
        int position, first, second, third;
        byte[] result = new byte[pixels.Length * 3];
        position = 0;
        table = Table;
        for (int index = 0; index < pixels.Length; index++)
        {
            int pixel = pixels[index];
            int red = (byte)(pixel >> 16), green = (byte)(pixel >> 8), blue = (byte)pixel;
            first = table[red] + table[green + 256] + table[blue + 512] >> 16;
            second = table[red + 1536] + table[green + 1792] + table[blue + 2048] >> 16;
            third = table[red + 768] + table[green + 1024] + table[blue + 1280] >> 16;
            first = first < 0 ? 0 : (first > 255 ? 255 : first);
            second = second < 0 ? 0 : (second > 255 ? 255 : second);
            third = third < 0 ? 0 : (third > 255 ? 255 : third);
            result[position++] = (byte)first;
            result[position++] = (byte)second;
            result[position++] = (byte)third;
        }

        return result;
    }
}

internal sealed class DefinitionApplier : ProcessorBase2
{
    /// <summary>
    /// Accepts only DefinitionNode elements and throws ArgumentException naming both types
    /// otherwise. The node's fill rule is mapped to the native enum and set on the current brush's
    /// path.
    /// </summary>
    public override void Process(Element5 element, bool flag, IRenderState state)
    {
        var definition = element as DefinitionNode;
        if (definition == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
        }

        state.GetBrush().GetPath().SetFillRule(NativeEnumMapper.ToFillRule((OptionKind2)definition.GetFillRule()));
    }
}

internal sealed class SettingsHolder3 : CountSource
{
    private PointMarker settings;

    /// <summary>
    /// Starts with a fresh PointMarker, so GetSettings returns non-null unless null is set later.
    /// </summary>
    public SettingsHolder3()
    {
        SetSettings(new PointMarker());
    }

    public PointMarker GetSettings()
    {
        return settings;
    }

    public void SetSettings(PointMarker value)
    {
        settings = value;
    }
}

internal sealed class ArrayFiller
{
    /// <summary>
    /// Walks both dimensions of the rectangular array. An array with either dimension of zero is
    /// left as it is.
    /// </summary>
    public static void Fill(int[,] array, int value)
    {
        for (int row = 0; row < array.GetLength(0); row++)
        {
            for (int column = 0; column < array.GetLength(1); column++)
            {
                array[row, column] = value;
            }
        }
    }

    public static void Fill(double[][] array, double value)
    {
        // Each row is filled to its own length. An empty outer array does nothing.
        for (int row = 0; row < array.GetLength(0); row++)
        {
            for (int column = 0; column < array[row].Length; column++)
            {
                array[row][column] = value;
            }
        }
    }

    public static void Fill(double[] array, double value)
    {
        for (int index = 0; index < array.Length; index++)
        {
            array[index] = value;
        }
    }

    /// <summary>
    /// Each row is filled to its own length, and a null row throws NullReferenceException. For a
    /// jagged array, GetLength(0) is the outer length.
    /// </summary>
    public static void Fill(int[][] array, int value)
    {
        for (int row = 0; row < array.GetLength(0); row++)
        {
            for (int column = 0; column < array[row].Length; column++)
            {
                array[row][column] = value;
            }
        }
    }
}

internal static class FilterApplier
{
    /// <summary>
    /// Does nothing for null or empty filters, even before the canvas type is checked, so types
    /// that ValidateTarget rejects pass silently when there is nothing to apply.
    /// </summary>
    public static void ApplyFilters(RasterCanvas canvas, BaseLayer[] filters)
    {
        if (filters == null || filters.Length == 0)
        {
            return;
        }

        ValidateTarget(canvas);
        // PSD images get copies of the filters appended as layers, so their pixels are left
        // unchanged here. Other canvases are read in full, filtered and laid back out.
        if (canvas is PsdImage)
        {
            var psdImage = (PsdImage)canvas;
            foreach (var filter in filters)
            {
                psdImage.GetCachedWrapper().GetLayers().Add(filter.Duplicate());
            }

            return;
        }

        {
            var region = new RasterRegion(canvas.ReadPixels(canvas.GetBounds()), canvas.GetBounds());
            ApplyFilters(region, filters);
            canvas.Layout(region.GetBounds(), region.GetValues());
        }
    }

    /// <summary>
    /// Skips hidden filters, and filters whose builder is null. Each transform receives the region
    /// returned by the one before it.
    /// </summary>
    internal static void ApplyFilters(RasterRegion region, BaseLayer[] filters)
    {
        if (filters == null || filters.Length == 0)
        {
            return;
        }

        foreach (var filter in filters)
        {
            if (filter.IsVisible())
            {
                var transformer = BuilderFactory.CreateNullBuilder(filter);
                if (transformer != null)
                {
                    region = transformer.Transform(region);
                }
            }
        }
    }

    /// <summary>
    /// The main image data and the channels with id -2 or -3 are each filtered on their own. The
    /// main data's bounds are overwritten by each matching channel's result, so the last channel
    /// processed sets the final bounds.
    /// </summary>
    internal static void ApplyFiltersToImage(ImageSource image, BaseLayer[] filters)
    {
        if (filters == null || filters.Length == 0)
        {
            return;
        }

        var imageData = image.GetImageData();
        var region = new RasterRegion(ToArgbGray(imageData.GetData()), imageData.GetBounds());
        ApplyFilters(region, filters);
        imageData.SetData(ToLuminance(region.GetValues()));
        imageData.SetBounds(region.GetBounds());
        foreach (var channel in image.GetChannels())
        {
            if (channel.GetChannelId() == -2 || channel.GetChannelId() == -3)
            {
                var channelRegion = new RasterRegion(ToArgbGray(channel.GetExtraData()), imageData.GetBounds());
                ApplyFilters(channelRegion, filters);
                channel.SetExtraData(ToLuminance(channelRegion.GetValues()));
                // Copies the filtered bytes into the channel's data too and marks the channel Raw,
                // since the stored bytes are now plain uncompressed values.
                channel.SetData(channel.GetExtraData());
                channel.SetCompression(CompressionType3.Raw);
                imageData.SetBounds(channelRegion.GetBounds());
            }
        }
    }

    /// <summary>
    /// Throws ArgumentException for drawable objects, fill styles and palette images, each with a
    /// formatted message that includes the type name.
    /// </summary>
    private static void ValidateTarget(RasterCanvas canvas)
    {
        if (canvas is DrawableObject || (canvas is FillStyle3))
        {
            throw new ArgumentException(string.Format(ResourceStrings2.GetString(-923789439), canvas.GetType().Name));
        }

        if (canvas is PaletteImage)
        {
            throw new ArgumentException(string.Format(ResourceStrings2.GetString(-923789548), canvas.GetType().Name));
        }
    }

    /// <summary>
    /// Puts each gray byte into R, G and B with full alpha. Example: 0x80 becomes 0xFF808080.
    /// </summary>
    private static int[] ToArgbGray(byte[] values)
    {
        var pixels = new int[values.Length];
        for (int index = 0; index < values.Length; index++)
        {
            var gray = values[index];
            int pixel = unchecked((int)0xFF000000) | gray << 16 | gray << 8 | gray;
            pixels[index] = pixel;
        }

        return pixels;
    }

    /// <summary>
    /// Weights the channels with the BT.709 luma coefficients, which add up to 1.0. The cast drops
    /// the fraction rather than rounding. Example: 0xFF808080 gives 0.2126·128 + 0.7152·128 +
    /// 0.0722·128 = 128.
    /// </summary>
    private static byte[] ToLuminance(int[] pixels)
    {
        int index;
        double luminance;
        var values = new byte[pixels.Length];
        for (index = 0; index < pixels.Length; index++)
        {
            int pixel = pixels[index];
            byte red = (byte)(pixel >> 16), green = (byte)(pixel >> 8), blue = (byte)pixel;
            luminance = (0.2126 * red) + (0.7152 * green) + (0.0722 * blue);
            values[index] = (byte)(luminance > 255 ? 255 : luminance);
        }

        return values;
    }
}

internal sealed class SelectionHolder : CounterBase
{
    private int selectedIndex;

    public int GetSelectedIndex()
    {
        return selectedIndex;
    }

    public void SetSelectedIndex(int value)
    {
        selectedIndex = value;
    }
}

internal sealed class OwnerHolder6 : RecordHeader8
{
    private OwnerNode owner;

    public OwnerNode GetOwner()
    {
        return owner;
    }

    public void SetOwner(OwnerNode value)
    {
        owner = value;
    }
}

internal static class FillFactory2
{
    private static IColorPalette palette;

    /// <summary>
    /// Returns null for a null context, for image, gradient and the other unlisted states, and for
    /// hatch targets with no matching case. Solid colours come from the context's GetDepth value.
    /// </summary>
    public static Brush3 CreateFill(RenderContext3 context, int rightColor, int leftColor)
    {
        if (context == null)
        {
            return null;
        }

        Brush3 fill = null;
        switch (context.GetState())
        {
            case ColorValue3.Color:
                fill = new SolidFill(new ArgbColor3(context.GetDepth()));
                break;
            case ColorValue3.Image:
                fill = null;
                break;
            case ColorValue3.Hatch:
                // Hatch styles pair the GetDepth colour with rightColor. The Solid, Left and Right
                // targets use a single colour, and the gradient variants are reduced to a
                // palette-derived colour.
                switch (context.GetTarget())
                {
                    case BrushInfo.Horizontal:
                        fill = new HatchEntityAdapter(HatchStyle2.Horizontal, new ArgbColor3(context.GetDepth()), new ArgbColor3(rightColor));
                        break;
                    case BrushInfo.Vertical:
                        fill = new HatchEntityAdapter(HatchStyle2.Vertical, new ArgbColor3(context.GetDepth()), new ArgbColor3(rightColor));
                        break;
                    case BrushInfo.ForwardDiagonalHatch:
                        fill = new HatchEntityAdapter(HatchStyle2.ForwardDiagonal, new ArgbColor3(context.GetDepth()), new ArgbColor3(rightColor));
                        break;
                    case BrushInfo.BackwardDiagonalHatch:
                        fill = new HatchEntityAdapter(HatchStyle2.BackwardDiagonal, new ArgbColor3(context.GetDepth()), new ArgbColor3(rightColor));
                        break;
                    case BrushInfo.CrossHatch:
                        fill = new HatchEntityAdapter(HatchStyle2.Cross, new ArgbColor3(context.GetDepth()), new ArgbColor3(rightColor));
                        break;
                    case BrushInfo.DiagonalCrossHatch:
                        fill = new HatchEntityAdapter(HatchStyle2.DiagonalCross, new ArgbColor3(context.GetDepth()), new ArgbColor3(rightColor));
                        break;
                    case BrushInfo.Solid:
                        fill = new SolidFill(new ArgbColor3(context.GetDepth()));
                        break;
                    case BrushInfo.GradientLinear:
                        fill = new SolidFill(ToPaletteColor(context.GetDepth()));
                        break;
                    case BrushInfo.LeftSolid:
                        fill = new SolidFill(new ArgbColor3(leftColor));
                        break;
                    case BrushInfo.GradientLeftLinear:
                        fill = new SolidFill(ToPaletteColor(leftColor));
                        break;
                    case BrushInfo.RightSolid:
                        fill = new SolidFill(new ArgbColor3(rightColor));
                        break;
                    case BrushInfo.GradientRightLinear:
                        fill = new SolidFill(ToPaletteColor(rightColor));
                        break;

                }

                break;
            case ColorValue3.Gradient:
                break;
            case ColorValue3.Hologram:
                break;
            case ColorValue3.Sun:
                break;
            case ColorValue3.SkyLight:
                break;
            case ColorValue3.PerezSky:
                break;
            case ColorValue3.Groud:
                break;
            case ColorValue3.ImfPlugin:
                break;
        }

        return fill;
    }

    public static Brush3 CreateTileFill(OwnerLinkPair pair, Transform2 transform)
    {
        var texture = new TextureData(BitmapWriter.BuildBitmapBytes(pair.GetPayload()), WrapMode2.Tile);
        texture.SetTransform(transform);
        return texture;
    }

    /// <summary>
    /// Multiplies an existing non-identity transform in place. Otherwise it replaces a null or
    /// identity transform with the given one. Brushes that are not TransformedElement are left
    /// unchanged.
    /// </summary>
    public static void ApplyTransform(Brush3 brush, Transform2 transform)
    {
        if (brush is TransformedElement)
        {
            var element = (TransformedElement)brush;
            if (element.GetTransform() != null && !element.GetTransform().IsIdentity())
            {
                element.GetTransform().Multiply(transform);
                return;
            }

            element.SetTransform(transform);
        }
    }

    /// <summary>
    /// Builds the monochrome palette on first use and reuses it after that.
    /// </summary>
    private static IColorPalette GetPalette()
    {
        if (palette == null)
        {
            palette = PaletteFactory3.CreateMonochrome4Palette(false);
        }

        return palette;
    }

    /// <summary>
    /// Builds the colour from the palette's nearest-index result for the given ARGB value, not from
    /// the value itself.
    /// </summary>
    private static ArgbColor3 ToPaletteColor(int color)
    {
        var colorPalette = GetPalette();
        int argb = color;
        return new ArgbColor3(colorPalette.GetNearestColorIndex(argb));
    }
}

internal sealed class SizeSerializer3
{
    /// <summary>
    /// Reads width, then height, each as a little-endian Int32. This matches the order WriteSize
    /// uses.
    /// </summary>
    public static DimensionPair4 ReadSize(BinaryReader reader)
    {
        var size = new DimensionPair4();
        size.SetWidth(reader.ReadInt32());
        size.SetHeight(reader.ReadInt32());
        return size;
    }

    public static void WriteSize(BinaryWriter writer, DimensionPair4 size)
    {
        writer.Write(size.Width());
        writer.Write(size.Height());
    }
}

internal abstract class NamedBase : ValueFormatter
{
    private string name;

    /// <summary>
    /// Rejects null or empty names. Whitespace-only names are accepted.
    /// </summary>
    protected NamedBase(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923362971));
        }

        SetName(value);
    }

    protected string GetName()
    {
        return name;
    }

    private void SetName(string value)
    {
        name = value;
    }
}

internal static class BinaryHelpers
{
    public static short[] ReadInt16Array(int count, BinaryReader reader)
    {
        var values = new short[count];
        for (int index = 0; index < values.Length; index++)
        {
            values[index] = reader.ReadInt16();
        }

        return values;
    }

    public static void WriteInt16Array(short[] values, BinaryWriter writer)
    {
        for (int index = 0; index < values.Length; index++)
        {
            writer.Write((short)values[index]);
        }
    }

    public static int[] ReadInt32Array(int count, BinaryReader reader)
    {
        var values = new int[count];
        for (int index = 0; index < values.Length; index++)
        {
            values[index] = reader.ReadInt32();
        }

        return values;
    }

    /// <summary>
    /// Sums the lengths of all inner arrays. A null inner array throws NullReferenceException.
    /// </summary>
    public static int CountPoints(Point[][] polygons)
    {
        int total = 0;
        for (int index = 0; index < polygons.Length; index++)
        {
            total += polygons[index].Length;
        }

        return total;
    }

    public static void WritePointCounts(BinaryWriter writer, Point[][] polygons)
    {
        for (int index = 0; index < polygons.Length; index++)
        {
            writer.Write((int)polygons[index].Length);
        }
    }

    /// <summary>
    /// Skips forward to the next multiple of alignment. Example: position 13 with alignment 4 gives
    /// a remainder of 1, so the reader seeks 3 bytes to reach 16. A position that is already
    /// aligned does not move.
    /// </summary>
    public static void AlignReader(BinaryReader reader, int alignment)
    {
        int remainder = (int)(reader.BaseStream.Position % alignment);
        if (remainder > 0)
        {
            remainder = alignment - remainder;
            reader.BaseStream.Seek(remainder, SeekOrigin.Current);
        }
    }

    /// <summary>
    /// Same rule as AlignReader, but it writes zero bytes instead of seeking, so the stream grows
    /// to the boundary.
    /// </summary>
    public static void AlignWriter(BinaryWriter writer, int alignment)
    {
        int remainder = (int)(writer.BaseStream.Position % alignment);
        if (remainder > 0)
        {
            remainder = alignment - remainder;
            writer.Write(new byte[remainder]);
        }
    }

    public static void WritePadding(BinaryWriter writer, int count)
    {
        if (count > 0)
        {
            writer.Write(new byte[count]);
        }
    }

    /// <summary>
    /// Padding needed after length more bytes are written from the current position. Example:
    /// position 10, length 5 and alignment 4 give 15 % 4 = 3, so 1 byte of padding is needed.
    /// </summary>
    public static int GetPadding(BinaryWriter writer, int length, int alignment)
    {
        int padding = (int)((writer.BaseStream.Position + length) % alignment);
        if (padding != 0)
        {
            padding = alignment - padding;
        }

        return padding;
    }

    /// <summary>
    /// Same calculation, starting from zero. Example: length 6 with alignment 4 gives 2, and length
    /// 8 gives 0.
    /// </summary>
    public static int GetPadding(int length, int alignment)
    {
        int padding = length % alignment;
        if (padding != 0)
        {
            padding = alignment - padding;
        }

        return padding;
    }

    public static float[] ReadSingleArray(int count, BinaryReader reader)
    {
        var values = new float[count];
        for (int index = 0; index < values.Length; index++)
        {
            values[index] = reader.ReadSingle();
        }

        return values;
    }

    public static void WriteSingleArray(float[] values, BinaryWriter writer)
    {
        for (int index = 0; index < values.Length; index++)
        {
            writer.Write((float)values[index]);
        }
    }

    /// <summary>
    /// The length counts UTF-16 characters, so twice as many bytes are read. If the stream ends
    /// early, ReadBytes returns fewer bytes and the string comes out shorter.
    /// </summary>
    public static string ReadUnicodeString(int length, BinaryReader reader)
    {
        var bytes = reader.ReadBytes(length << 1);
        return Encoding.Unicode.GetString(bytes);
    }

    /// <summary>
    /// Writes UTF-16LE bytes with no length prefix or terminator, so the reader must know the
    /// length some other way.
    /// </summary>
    public static void WriteUnicodeString(string text, BinaryWriter writer)
    {
        var bytes = Encoding.Unicode.GetBytes(text);
        writer.Write(bytes, 0, bytes.Length);
    }

    public static byte[] GetUnicodeBytes(string text)
    {
        byte[] bytes = Encoding.Unicode.GetBytes(text);
        return bytes;
    }

    /// <summary>
    /// Cuts at the first aligned 16-bit zero. With no terminator, the whole buffer is read, and an
    /// odd final byte is dropped.
    /// </summary>
    public static string DecodeUnicodeString(byte[] bytes)
    {
        int length = bytes.Length & ~1;
        for (int index = 0; index < bytes.Length - 1; index += 2)
        {
            // Checks only even offsets, so a zero pair that spans two characters is not taken as
            // the end. Example: 41 00 42 00 00 00 stops at 4 and decodes "AB".
            if (bytes[index] == 0 && bytes[index + 1] == 0)
            {
                length = index;
                break;
            }
        }

        return Encoding.Unicode.GetString(bytes, 0, length);
    }

    /// <summary>
    /// Encodes into a fixed 64-byte buffer, which holds 32 UTF-16 characters. Unused bytes stay
    /// zero, which DecodeUnicodeString stops at. Longer text does not fit, and GetBytes throws
    /// ArgumentException.
    /// </summary>
    public static byte[] EncodeUnicodeFixed(string text)
    {
        byte[] buffer = new byte[64], target;
        Encoding.Unicode.GetBytes(text, 0, text.Length, target = buffer, 0);
        var result = target;
        return result;
    }
}

/// <summary>
/// Plain holder for a label, count, offset and enabled flag, with no checks on any value.
/// </summary>
[StringValue]
internal sealed class StyleInfo
{
    private string label;
    private int count;
    private int offset;
    private bool enabled;

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public int GetOffset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }
}

internal sealed class OckRecordSerializer : RecordSerializer4
{
    /// <summary>
    /// Layout read in order: a rectangle, an Int32 point count, then the points. On success the ref
    /// wrapper is replaced by the new selection.
    /// </summary>
    public override bool Read(ref ImageWrapper2 wrapper, BinaryReader reader, DecoderTables3 tables)
    {
        var selection = new RegionSelection(wrapper);
        selection.set_Bounds(RectangleIO.ReadRect(reader));
        int count = reader.ReadInt32();
        Stream stream = reader.BaseStream;
        // A negative count is treated as a truncated record. On seekable streams, so is a count
        // larger than the number of bytes left. Non-seekable streams get only the sign check.
        if (count < 0 || (stream.CanSeek && count > stream.Length - stream.Position))
        {
            throw new EndOfStreamException();
        }

        selection.set_Points(ArrayIo2.ReadPoints(count, reader));
        wrapper = selection;
        return true;
    }

    /// <summary>
    /// Writes in the same order Read expects: bounds, point count, then points. The count comes
    /// from the points array itself, so the two always agree.
    /// </summary>
    public override void Write(ImageWrapper2 wrapper, BinaryWriter writer, ResourceHolder7 resources)
    {
        var selection = wrapper as RegionSelection;
        RectangleIO.WriteRect(writer, selection.get_Bounds());
        writer.Write(selection.get_Points().Length);
        ArrayIo2.WritePoints(writer, selection.get_Points());
    }
}
