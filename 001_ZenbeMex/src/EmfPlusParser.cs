/*
 * Decodes EMF+ object data from a stream into brush, pen, font, region, path and image objects.
 * One BinaryRecordReader wraps the stream and is shared with the image and path readers built in
 * the constructor, so every read advances one position. Callers must call the read methods in the
 * order the data is laid out. Pen and region data nest: ReadPenRecord reads pen fields and then a
 * whole brush record through ReadRecord, and ReadRegionNode recurses for combined regions. Array
 * counts are checked against the remaining bytes, and linear gradients may be resampled and
 * gamma-encoded.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Linq.Expressions;

/// <summary>
/// Reads EMF+ object records such as brushes, pens, fonts, regions and images.
/// </summary>
internal sealed partial class EmfPlusParser
{
    public EmfPlusParser(Stream stream, FontContext context)
    {
        this.fontContext = context;
        this.reader = new BinaryRecordReader(stream);
        this.imageReader = new ImageDataReader(this.reader, this.fontContext);
        this.pathReader = new PathDataReader(this.reader, this.fontContext);
        // The whole stream's length is captured once here and later passed to image and texture
        // reads. It is not the length of the current record.
        this.dataLength = stream.Length;
    }

    public AnchorResult ReadRecord()
    {
        // The size is read only to step past it. The next Int32 selects which brush reader runs.
        this.reader.ReadInt32(); // size.

        switch ((RecordType2)this.reader.ReadInt32())
        {
            case RecordType2.SolidColor:
                return this.ReadSolidBrush();
            case RecordType2.HatchFill:
                return this.ReadHatchBrush();
            case RecordType2.TextureFill:
                return this.ReadTextureBrush(this.dataLength);
            case RecordType2.PathGradient:
                return this.ReadPathGradientBrush();
            case RecordType2.LinearGradient:
                return this.ReadLinearGradientBrush();
            default:
                // An unlisted type throws, so an unknown brush stops reading instead of being
                // skipped.
                throw new ArgumentOutOfRangeException();
        }
    }

    public ItemScope ReadPenRecord()
    {
        this.reader.ReadInt32(); // size.
        this.reader.ReadInt32(); // dataType.

        var pen = this.ReadPen();
        // A full brush record follows the pen data, with its own size and type fields, and is
        // handed to the pen's target.
        pen.Target().eiae(this.ReadRecord());
        return pen;
    }

    public Brush4 ReadBrush()
    {
        // Returns the path read by pathReader.ReadFilledPath. Region path nodes and custom line
        // caps reuse it.
        return this.pathReader.ReadFilledPath();
    }

    public LazyValueBase ReadImage()
    {
        return this.imageReader.cozi(this.dataLength);
    }

    public ShapeLayout4 ReadImageObject()
    {
        return ShapeLayout4.Read(this.reader);
    }

    public FontSelection ReadFont()
    {
        // Fields are read in this order: version, em size, unit, style, a reserved Int32, and then
        // a length that is passed to clyf for the name.
        this.reader.ReadInt32(); // version.
        var emSize = this.reader.ReadSingle();
        var unit = this.reader.epba();
        var style = (FontStyle)this.reader.ReadInt32();
        this.reader.ReadInt32();// reserved1;
        int length = this.reader.ReadInt32();
        string name = this.reader.clyf(length);
        name = CharAppender.bncm(name);
        return new FontSelection(emSize, unit, style, name, this.fontContext);
    }

    public Region3 ReadRegion()
    {
        this.reader.ReadInt32(); // size.
        // Only the root node has this size and data-type header. Nested nodes start directly with
        // their type.
        this.reader.ReadInt32(); // dataType.

        return this.ReadRegionNode();
    }

    private Region3 ReadRegionNode()
    {
        switch ((RegionType)this.reader.ReadInt32())
        {
            case RegionType.Empty:
                return Region3.agqu();
            case RegionType.Infinite:
                return Region3.agqt();
            case RegionType.Path:
                // A path node carries its own size field, which is skipped before the path is
                // read.
                this.reader.ReadInt32(); // size.
                return new NodeCopyVisitor(this.ReadBrush());
            case RegionType.Rect:
                return new RectRegion(this.reader.clyi());
            case RegionType.Xor:
                Region3 firstFormat;
                // The first node read is the left operand and receives the combining call. Child
                // nodes are stored one after the other, so swapping the two reads would pair the
                // operands wrongly.
                var nextFormat = this.ReadRegionNode();
                firstFormat = this.ReadRegionNode();
                return nextFormat.agqm(firstFormat);
            case RegionType.Exclude:
                Region3 stringFormat1;
                var stringFormat = this.ReadRegionNode();
                stringFormat1 = this.ReadRegionNode();
                return stringFormat.agqn(stringFormat1);
            case RegionType.And:
                Region3 stringFormat2;
                var charmapStringFormat = this.ReadRegionNode();
                stringFormat2 = this.ReadRegionNode();
                return charmapStringFormat.agqk(stringFormat2);
            case RegionType.Or:
                Region3 stringFormat3;
                var wrapLineBreakStringFormat = this.ReadRegionNode();
                stringFormat3 = this.ReadRegionNode();
                return wrapLineBreakStringFormat.agql(stringFormat3);
            case RegionType.Complement:
                Region3 stringFormat4;
                var indentReparationFormat = this.ReadRegionNode();
                stringFormat4 = this.ReadRegionNode();
                return indentReparationFormat.agqo(stringFormat4);
            default:
                // An unrecognized type yields the same value as the Infinite case and reads no
                // further bytes.
                return Region3.agqt();
        }
    }

    private ItemScope ReadPen()
    {
        // Each set bit announces one optional field. Fields are read in ascending bit order, so
        // testing a bit out of turn would misalign every later read.
        int penInfoFlags = this.reader.ReadInt32();
        var unit = this.reader.epba();
        var emSize = this.reader.ReadSingle();
        var pen = new StrokeStyle();
        // The width is read with its unit and converted through fontContext.ecmo().ciff before it
        // is stored on the pen.
        pen.eiae((float)this.fontContext.ecmo().ciff(emSize, unit));

        if ((penInfoFlags & 1) != 0)
        {
            // The matrix for bit 1 is read only to advance the stream. Its value is dropped.
            this.reader.clyp();
        }

        if ((penInfoFlags & 2) != 0)
        {
            // Bits 2 and 4 both pass the width to dsle before applying their cap. The flag is true
            // for the bit 2 cap and false for the bit 4 cap.
            pen.eiag().dsle(emSize);
            LineCapConfigurator.ApplyLineCap(pen, (LineCap)this.reader.ReadInt32(), true);
        }

        if ((penInfoFlags & 4) != 0)
        {
            pen.eiag().dsle(emSize);
            LineCapConfigurator.ApplyLineCap(pen, (LineCap)this.reader.ReadInt32(), false);
        }

        if ((penInfoFlags & 8) != 0)
        {
            pen.eiae((LineJoin)this.reader.ReadInt32());
        }

        if ((penInfoFlags & 16) != 0)
        {
            pen.eiaf(this.reader.ReadSingle());
        }

        if ((penInfoFlags & 32) != 0)
        {
            pen.eiae((DashStyle)this.reader.ReadInt32());
        }

        if ((penInfoFlags & 64) != 0)
        {
            pen.eiae((DashCap)this.reader.ReadInt32());
        }

        if ((penInfoFlags & 128) != 0)
        {
            pen.eiag(this.reader.ReadSingle());
        }

        if ((penInfoFlags & 256) != 0)
        {
            pen.eiae(this.ReadDashPattern());
            // After a custom dash pattern is stored, the style falls back to Solid when
            // StrokeStyle.eiag rejects the pattern returned by eias.
            if (!StrokeStyle.eiag(pen.eias()))
                pen.eiae(DashStyle.Solid);
        }

        if ((penInfoFlags & 512) != 0)
        {
            pen.eiae((PenAlignment)this.reader.ReadInt32());
        }

        if ((penInfoFlags & 1024) != 0)
        {
            pen.eiaf(this.ReadCompoundArray());
        }

        bool hasTransform = false;
        if ((penInfoFlags & 2048) != 0)
        {
            // ReadCustomLineCap returns false for an adjustable arrow cap, so hasTransform ends up
            // true if either custom cap (bit 2048 or 4096) is of that kind.
            hasTransform = !this.ReadCustomLineCap(pen.eiag().dslf());
        }

        if ((penInfoFlags & 4096) != 0)
        {
            hasTransform |= !this.ReadCustomLineCap(pen.eiag().dslg());
        }

        return new ItemScope(pen, hasTransform);
    }

    private bool ReadCustomLineCap(GraphicsContext cap)
    {
        int size = this.reader.ReadInt32();
        // The position just after the size field marks where the cap data starts.
        long offset = this.reader.BaseStream.Position;

        this.reader.ReadInt32(); // version.
        var type = (BlockKind)this.reader.ReadInt32();
        bool result;
        switch (type)
        {
            case BlockKind.Default:
                this.ReadCustomLineCapData(cap);
                result = true;
                break;
            case BlockKind.AdjustableArrow:
                result = false;
                break;
            default:
                throw new InvalidOperationException(StringTable.cgza(1247098089));
        }
        // Seeking to offset + size skips whatever the cap reader left unread, including the whole
        // body of an adjustable arrow cap. The next pen field is then read from the right place.
        this.reader.BaseStream.Position = offset + size;
        return result;
    }

    private void ReadCustomLineCapData(GraphicsContext cap)
    {
        // This first Int32 is used below as a flag set. Bit 1 means a start path follows and bit 2
        // an end path, each preceded by an Int32 that is skipped.
        int size = this.reader.ReadInt32();
        this.reader.ReadInt32(); // version.

        float widthScale = this.reader.ReadSingle();
        LineCap baseCap = (LineCap)this.reader.ReadInt32();
        LineCap baseInset = (LineCap)this.reader.ReadInt32();
        LineJoin trimJoin = (LineJoin)this.reader.ReadInt32();
        float widthScale1 = this.reader.ReadSingle();
        float inset = this.reader.ReadSingle();

        // Two clyf reads advance the stream, and their results are discarded.
        this.reader.clyf();
        this.reader.clyf();

        var startCap = (Brush4)null;
        var endCap = (Brush4)null;

        if ((size & 1) != 0)
        {
            this.reader.ReadInt32();
            startCap = this.ReadBrush();
        }

        if ((size & 2) != 0)
        {
            this.reader.ReadInt32();
            endCap = this.ReadBrush();
        }

        if (endCap != null && startCap != null)
        {
            // When both paths are present, only the end path is kept. hasStart then tells
            // LinearGradientBrush which end the single path belongs to. With neither path present,
            // null is passed with hasStart false.
            startCap = null;
        }

        var hasStart = startCap != null;
        var result = new LinearGradientBrush(hasStart ? startCap : endCap, hasStart);
        result.cvbd(widthScale);
        result.cqio(inset);
        result.cvbd(baseCap);
        result.cvbe(baseInset);
        result.cvbd(trimJoin);
        result.cvbe(widthScale1);

        cap.emgf(result);
    }

    private float[] ReadCompoundArray()
    {
        // Entries are four-byte floats, so a count of 5 needs 20 remaining bytes.
        int count = this.ReadElementCount(sizeof(float));
        return this.reader.clye(count);
    }

    private float[] ReadDashPattern()
    {
        int count = this.ReadElementCount(sizeof(float));
        return this.reader.clye(count);
    }

    private int ReadElementCount(int elementSize)
    {
        int count = this.reader.ReadInt32();
        // Remaining bytes are counted to the end of the whole stream, not to the end of the
        // current record.
        long remaining = this.reader.BaseStream.Length - this.reader.BaseStream.Position;
        // The long cast keeps the product from overflowing. A count of 300000000 with 8-byte
        // elements is 2400000000, above int.MaxValue, and is still compared correctly. A negative
        // count also throws.
        if (count < 0 || (long)count * elementSize > remaining)
        {
            throw new InvalidDataException();
        }

        return count;
    }

    private AnchorResult ReadLinearGradientBrush()
    {
        // Field order is flags, wrap mode, bounding rectangle and two colors, followed by two
        // Int32 values that are skipped.
        int flags = this.reader.ReadInt32();
        WrapMode wrapMode = (WrapMode)this.reader.ReadInt32();
        RectangleF bounds = this.reader.clyi();
        ColorValue centerColor = this.reader.clyk();
        ColorValue surroundingColor = this.reader.clyk();
        this.reader.ReadInt32();
        this.reader.ReadInt32();

        var path = new FramedShape(bounds, centerColor, surroundingColor);
        this.ReadGradientOptions(flags, path);
        path.ecdp(wrapMode);

        // Bit 128 requests gamma correction. It runs after ReadGradientOptions because it works on
        // the presets or blend factors that call has stored.
        if ((flags & 128) != 0)
        {
            ApplyGammaCorrection(path);
        }

        return path;
    }

    private static void ApplyGammaCorrection(FramedShape path)
    {
        // Without preset stops, stops are built from the blend factors, or from fill and border
        // alone. The blend arrays are then cleared so only the stops remain.
        if (path.etyw() == null)
        {
            path.etyw(CreateGradientStops(path));
            path.etyx(null);
            ((FillResult)path).etyw((float[])null);
        }

        // Stops are resampled first and gamma-encoded second, so colors between stops are
        // interpolated before encoding.
        path.etyw(ExpandGradientStops(path.etyw()));

        foreach (GradientStop2 positionColor in path.etyw())
        {
            positionColor.bobv(EncodeGamma(positionColor.bobv()));
        }
    }

    private static GradientStop2[] CreateGradientStops(FramedShape path)
    {
        // With more than one blend position, each position becomes a stop whose color mixes fill
        // toward border by the matching factor from etyy.
        if (path.etyx() != null && path.etyx().Length > 1)
        {
            var gradientStops = new System.Collections.Generic.List<GradientStop2>(path.etyx().Length);
            // An extra stop at 0 is added when MathUtil.adyg returns false for the first position.
            // One at 1 is added when MathUtil.adye finds the last position not equal to 1. Each
            // extra stop reuses the color of the nearest factor.
            if (!MathUtil.adyg(path.etyx()[0]))
            {
                gradientStops.Add(new GradientStop2(ColorInterpolator.ahll(path.GetFill(), path.GetBorder(), path.etyy()[0]), 0f));
            }

            for (int i = 0; i < path.etyx().Length; i++)
            {
                gradientStops.Add(new GradientStop2(ColorInterpolator.ahll(path.GetFill(), path.GetBorder(), path.etyy()[i]), path.etyx()[i]));
            }

            if (!MathUtil.adye(path.etyx()[path.etyx().Length - 1], 1))
            {
                gradientStops.Add(new GradientStop2(ColorInterpolator.ahll(path.GetFill(), path.GetBorder(), path.etyy()[path.etyx().Length - 1]), 1));
            }

            return gradientStops.ToArray();
        }

        // With no blend positions, or only one, the gradient is a plain fill-to-border pair at
        // positions 0 and 1.
        return new GradientStop2[] { new GradientStop2(path.GetFill(), 0f), new GradientStop2(path.GetBorder(), 1) };
    }

    private static GradientStop2[] ExpandGradientStops(GradientStop2[] gradientStops)
    {
        // Create more gradient stops for smooth color transition.
        if (gradientStops.Length > 100)
        {
            // More than 100 stops are returned unchanged. Exactly 100 or fewer are resampled to
            // 100.
            return gradientStops;
        }

        var gradient = new GradientStop2[100];
        for (int i = 0; i < gradient.Length; i++)
        {
            // Positions are spread evenly from 0 to 1: i = 0 gives 0, i = 50 gives 50/99, about
            // 0.505, and i = 99 gives 1.
            float position = (float)i / (gradient.Length - 1);
            BlendSegment interval = FindInterval(gradientStops, position);
            var left = (GradientStop2)interval.aehd();
            var right = (GradientStop2)interval.aehe();
            // The color mixes the two bracketing stops by the position's fraction inside the
            // interval. With stops at 0.2 and 0.6, position 0.3 gives a fraction of 0.25.
            gradient[i] = new GradientStop2(ColorInterpolator.ahll(left.bobv(), right.bobv(), (position - left.bobw()) / (right.bobw() - left.bobw())), position);
        }

        return gradient;
    }

    private static BlendSegment FindInterval(GradientStop2[] gradientStops, float position)
    {
        // The first pair whose positions bracket the value wins, so a position on a shared
        // boundary matches the earlier interval.
        for (int i = 0; i < gradientStops.Length - 1; i++)
        {
            if (gradientStops[i].bobw() <= position && gradientStops[i + 1].bobw() >= position)
            {
                return new BlendSegment(gradientStops[i], gradientStops[i + 1]);
            }
        }

        // If no pair brackets the position, for example one before the first stop, the first two
        // stops are used and the caller's fraction falls outside 0 to 1. At least two stops are
        // needed here.
        return new BlendSegment(gradientStops[0], gradientStops[1]);
    }

    private static ColorValue EncodeGamma(ColorValue color)
    {
        // The first component, azgy, is copied unchanged. The other three each go through the int
        // overload.
        return new ColorValue(color.azgy(), EncodeGamma(color.azgz()), EncodeGamma(color.azha()), EncodeGamma(color.azhb()));
    }

    private static int EncodeGamma(int color)
    {
        // Convert from linear color space to gamma-encoded color space.
        if (color < 24) // low-intensity linear segment of the color space
            return (int)(Math.Pow(24d / 255, 1 / 2.2) * color / 24d * 255);
        // Values below 24 follow a straight line from 0 that meets the power curve at 24, where
        // both branches give about 87, so 12 maps to about 43. From 24 up, the value is raised to
        // 1/2.2 and rescaled: 128 becomes 186 and 255 stays 255. The int casts truncate.
        return (int)(Math.Pow(color / 255d, 1 / 2.2) * 255);
    }

    private void ReadGradientOptions(int flags, FillResult path)
    {
        // Transform.
        if ((flags & 2) != 0)
        {
            // Bit 2 carries a transform matrix that is applied to the gradient.
            path.ecdp(this.reader.clyp());
        }

        // Preset colors.
        if ((flags & 4) != 0)
        {
            // When bit 4 is set, bits 8 and 16 are not consulted, so preset colors and blend
            // factors never both get read.
            path.etyw(this.ReadPresetColors());
        }
        else if ((flags & 8) != 0 || (flags & 16) != 0)  // Blend factors.
        {
            // Each blend entry holds a position and a factor, hence 8 bytes per element in the
            // count check.
            int count = this.ReadElementCount(2 * sizeof(float));
            path.etyx(new float[count]);
            path.etyw(new float[count]);
            // All positions are stored before all factors, so two separate loops read them.
            for (int i = 0; i < count; i++)
            {
                path.etyx()[i] = this.reader.ReadSingle();
            }

            for (int i = 0; i < count; i++)
            {
                path.etyy()[i] = this.reader.ReadSingle();
            }
        }
    }

    private GradientStop2[] ReadPresetColors()
    {
        // Each preset has a float position and a four-byte color, so the count is checked at 8
        // bytes per entry.
        int count = this.ReadElementCount(2 * sizeof(float));
        var gradient = new GradientStop2[count];
        for (int i = 0; i < count; i++)
        {
            gradient[i] = new GradientStop2();
        }

        // All positions come before all colors, so the stops are created first and then filled in
        // two passes.
        for (int i = 0; i < count; i++)
        {
            gradient[i].bobv(this.reader.ReadSingle());
        }

        for (int i = 0; i < count; i++)
        {
            gradient[i].bobv(this.reader.clyk());
        }

        return gradient;
    }

    private TextureBrush ReadTextureBrush(long length)
    {
        var flags = this.reader.ReadInt32();
        var wrapMode = (WrapMode)this.reader.ReadInt32();
        // optional.
        AffineMatrix imageAttributes = null;
        // Bit 2 marks an optional transform that comes before the image data.
        bool hasImageAttributes = (flags & 2) != 0;
        if (hasImageAttributes)
        {
            imageAttributes = this.reader.clyp();
        }

        // The image is read using the total stream length captured at construction.
        var brush = new TextureBrush(this.imageReader.cozi(length).GetData(), wrapMode);
        brush.ecdp(imageAttributes);
        return brush;
    }

    private HatchBrush ReadHatchBrush()
    {
        // Hatch style comes first, then the foreground and background colors.
        int hatchStyle = this.reader.ReadInt32();
        ColorValue foregroundColor = this.reader.clyk();
        ColorValue backgroundColor = this.reader.clyk();
        return new HatchBrush((HatchStyle)hatchStyle, foregroundColor, backgroundColor);
    }

    private ShadingEffect ReadSolidBrush()
    {
        return new ShadingEffect(this.reader.clyk());
    }

    private readonly BinaryRecordReader reader;
    private readonly ImageDataReader imageReader;
    private readonly PathDataReader pathReader;
    private readonly FontContext fontContext;
    private readonly long dataLength;
}
