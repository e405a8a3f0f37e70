/*
 * Translates pens, brushes, fonts, string formats, text and smoothing hints, compositing modes and
 * image attributes into values handed to a GraphicsState2 receiver. A pen is written by first
 * writing its brush, then its stroke values. Its dash pattern is built last from cap offsets read
 * back from the receiver, so the caps must be set before the pattern. Brushes are dispatched on
 * their runtime type; each non-solid brush writer also passes four 255 bytes, and unknown brushes
 * get a checkered texture. Values with no mapping throw ArgumentException, are logged through
 * DiagnosticLog, or fall back to a default, depending on the converter.
 */
using lB = System.Drawing;

internal static class GdiPlusEncoder
{
    public static void WritePen(lB::Pen pen, GraphicsState2 receiver)
    {
        // The brush values and the BrushMarker 0 that ends WriteBrush precede every stroke value;
        // BrushMarker 1 closes the pen at the end.
        GdiPlusEncoder.WriteBrush(pen.Brush, receiver);
        // Negative widths are clamped to 0; CreateDashPattern later treats a width of 0 or less as
        // 1.
        receiver.d(System.Math.Max(pen.Width, 0.0f));
        receiver.d(pen.CompoundArray);
        // RecordKind3 0 is always written here; it is written again below only when the dash cap
        // is not Flat.
        receiver.d((RecordKind3)0);
        // A custom AdjustableArrowCap takes priority over the cap enum, and unmapped caps give a
        // null path.
        receiver.d(GdiPlusEncoder.ConvertLineCap(pen.StartCap, pen.CustomStartCap));
        receiver.v(GdiPlusEncoder.ConvertLineCap(pen.EndCap, pen.CustomEndCap));
        receiver.d(GdiPlusEncoder.ConvertLineJoin(pen.LineJoin));
        receiver.v(pen.MiterLimit);
        receiver.d(pen.Transform.d());
        // Any alignment other than Center is not encoded. It is only reported: through
        // DiagnosticLog.ogc under StrictMode and through DiagnosticLog.v otherwise.
        if (pen.Alignment != lB::Drawing2D.PenAlignment.Center)
        {
            if (lB::DrawingSettings.StrictMode)
                DiagnosticLog.ogc(ResourceCache.Lookup(596879241));
            else
                DiagnosticLog.v(ResourceCache.Lookup(596879241));
        }
        if (pen.DashCap != lB::Drawing2D.DashCap.Flat)
        {
            // A width of exactly 1 writes RecordKind3 2 and no dash cap shape. Any other width
            // writes 0, the converted dash cap, and then passes the value read from ijv back
            // through v.
            if ((double)pen.Width == 1.0)
            {
                receiver.d((RecordKind3)2);
            }
            else
            {
                receiver.d((RecordKind3)0);
                receiver.d(GdiPlusEncoder.ConvertDashCap(pen.DashCap));
                receiver.v(receiver.ijv());
            }
        }
        // Both cap offsets are taken after the caps above were written. Each is the top of the cap
        // path's idx() times ijt, or null when that cap path is absent.
        receiver.d(GdiPlusEncoder.CreateDashPattern(pen, GdiPlusEncoder.GetCapOffset(receiver.ijv(), receiver.ijt()), GdiPlusEncoder.GetCapOffset(receiver.iki(), receiver.ijt())));
        receiver.d((BrushMarker)1);
    }

    public static void WriteBrush(lB::Brush brush, GraphicsState2 receiver)
    {
        // The type tests run in order. SolidBrush only writes its converted color and makes no
        // four-byte 255 call.
        if (brush is lB::SolidBrush)
        {
            lB::SolidBrush solidBrush = (object) brush as lB::SolidBrush;
            receiver.d(GdiPlusEncoder.ConvertColor(solidBrush.Color));
        }
        else if (brush is lB::TextureBrush)
            GdiPlusEncoder.WriteTextureBrush((object) brush as lB::TextureBrush, receiver);
        else if (brush is lB::Drawing2D.LinearGradientBrush)
            GdiPlusEncoder.WriteLinearGradientBrush((object) brush as lB::Drawing2D.LinearGradientBrush, receiver);
        else if (brush is lB::Drawing2D.PathGradientBrush)
            GdiPlusEncoder.WritePathGradientBrush((object) brush as lB::Drawing2D.PathGradientBrush, receiver);
        else if (brush is lB::Drawing2D.HatchBrush)
        {
            GdiPlusEncoder.WriteHatchBrush((object) brush as lB::Drawing2D.HatchBrush, receiver);
        }
        else
        {
            // Any other Brush subclass is logged and replaced by the checkered fallback texture.
            DiagnosticLog.v(ResourceCache.Lookup(596879327));
            GdiPlusEncoder.WriteFallbackBrush(receiver);
        }
        // Every branch, including the fallback, ends with BrushMarker 0.
        receiver.d((BrushMarker)0);
    }

    public static void WriteSmoothingMode(lB::Drawing2D.SmoothingMode mode, GraphicsState2 receiver)
    {
        receiver.d(GdiPlusEncoder.IsAntiAliased(mode));
    }

    public static bool IsAntiAliased(lB::Drawing2D.SmoothingMode mode)
    {
        // Only HighQuality and AntiAlias count as anti-aliased; any value not listed throws
        // ArgumentException.
        switch (mode)
        {
            case lB::Drawing2D.SmoothingMode.Default:
                return false;
            case lB::Drawing2D.SmoothingMode.HighSpeed:
                return false;
            case lB::Drawing2D.SmoothingMode.HighQuality:
                return true;
            case lB::Drawing2D.SmoothingMode.None:
                return false;
            case lB::Drawing2D.SmoothingMode.AntiAlias:
                return true;
            default:
                throw new System.ArgumentException(ResourceCache.Lookup(596879122));
        }
    }

    public static void WriteFont(string text, lB::Font font, lB::GraphicsUnit unit, float emSizeFactor, GraphicsState2 receiver)
    {
        lB::GraphicsUnit unit1;
        // Pixel and World sizes take the caller's unit, while other font units are kept. For
        // example, a Point font stays in points whatever unit is passed.
        if (font.Unit == lB::GraphicsUnit.Pixel || font.Unit == lB::GraphicsUnit.World)
            unit1 = unit;
        else
            unit1 = font.Unit;
        FontFlags style = (FontFlags) font.Style;
        // A null TextStyle is written before the lookups, so later steps start from no style.
        receiver.d((TextStyle) null);
        // FontFamily.d is tried first. If it gives no host, FontFamily.v is tried, and a host
        // found that way is written with true as the third CreateFromFont argument.
        DocumentHost host = font.FontFamily.d(TextStyle.ToFontStyle(style));
        if (host == null)
        {
            host = font.FontFamily.v(TextStyle.ToFontStyle(style));
            if (host != null)
                receiver.d(TextStyle.CreateFromFont(host, style, true));
        }
        // The later steps write a style only when ika() still returns null, and then always with
        // false as the third argument.
        if (receiver.ika() == null)
        {
            if (host == null)
            {
                // host is always null here, so FallbackFontResolver chooses from the text and
                // style alone.
                DocumentHost fallback = FallbackFontResolver.d(text, host, style);
                receiver.d(TextStyle.CreateFromFont(fallback, style, false));
            }
            else
                receiver.d(TextStyle.CreateFromFont(host, style, false));
        }
        // The size is converted through Font.d using the unit chosen above and emSizeFactor.
        receiver.c(lB::Font.d(font.Size, unit1, emSizeFactor));
    }

    public static void WriteStringFormat(lB::StringFormat stringFormat, lB::GraphicsUnit unit, float emSizeScale, 
        GraphicsState2 receiver)
    {
        // A null format, or one whose d() is false, gives true; the value read back through t() is
        // then also passed to n.
        receiver.t(stringFormat == null || !stringFormat.d());
        receiver.n(receiver.t());
        // A null format stops here, leaving flags, alignments and tab values unchanged on the
        // receiver.
        if (stringFormat == null)
            return;
        GdiPlusEncoder.WriteStringFormatFlags(stringFormat.FormatFlags, receiver);
        // Near, Center and Far map to 0, 1 and 2. Alignment goes through d and LineAlignment
        // through v; values not listed write nothing.
        switch (stringFormat.Alignment)
        {
            case lB::StringAlignment.Near:
                receiver.d((StringAlignmentKind)0);
                break;
            case lB::StringAlignment.Center:
                receiver.d((StringAlignmentKind)1);
                break;
            case lB::StringAlignment.Far:
                receiver.d((StringAlignmentKind)2);
                break;
        }
        switch (stringFormat.LineAlignment)
        {
            case lB::StringAlignment.Near:
                receiver.v((StringAlignmentKind)0);
                break;
            case lB::StringAlignment.Center:
                receiver.v((StringAlignmentKind)1);
                break;
            case lB::StringAlignment.Far:
                receiver.v((StringAlignmentKind)2);
                break;
        }
        float fRetTabDistance;
        // Only the first tab stop is kept, converted with the unit and emSizeScale; a null or
        // empty tab array writes 0.
        float[] tabStops = stringFormat.GetTabStops(out fRetTabDistance);
        if (tabStops != null && tabStops.Length != 0)
            receiver.d(new float?(lB::Font.d(tabStops[0], unit, emSizeScale)));
        else
            receiver.d(new float?(0.0f));
    }

    public static void WriteTextRenderingHint(lB::Text.TextRenderingHint hint, GraphicsState2 r)
    {
        // Under StrictMode any hint other than AntiAlias is logged through ogc, and the mapping
        // below still applies.
        if (lB::DrawingSettings.StrictMode && hint != lB::Text.TextRenderingHint.AntiAlias)
            DiagnosticLog.ogc(ResourceCache.Lookup(596879220));

        // Each hint sets two flags. v is true for SystemDefault, the two GridFit hints and
        // SingleBitPerPixelGridFit. d is false only for the two SingleBitPerPixel hints. For
        // example, SingleBitPerPixelGridFit gives v true and d false. Any value not listed throws.
        switch (hint)
        {
            case lB::Text.TextRenderingHint.AntiAlias:
                r.v(false);
                r.d(true);
                break;
            case lB::Text.TextRenderingHint.SystemDefault:
            case lB::Text.TextRenderingHint.AntiAliasGridFit:
            case lB::Text.TextRenderingHint.ClearTypeGridFit:
                r.v(true);
                r.d(true);
                break;
            case lB::Text.TextRenderingHint.SingleBitPerPixel:
                r.v(false);
                r.d(false);
                break;
            case lB::Text.TextRenderingHint.SingleBitPerPixelGridFit:
                r.v(true);
                r.d(false);
                break;
            default:
                throw new System.ArgumentException(ResourceCache.Lookup(596879174));
        }
    }

    public static void WriteCompositingMode(lB::Drawing2D.CompositingMode mode, GraphicsState2 receiver)
    {
        // SourceOver maps to 0 and SourceCopy to 1; any other mode throws ArgumentException.
        switch (mode)
        {
            case lB::Drawing2D.CompositingMode.SourceOver:
                receiver.d((CompositingKind)0);
                break;
            case lB::Drawing2D.CompositingMode.SourceCopy:
                receiver.d((CompositingKind)1);
                break;
            default:
                throw new System.ArgumentException(ResourceCache.Lookup(596879009));
        }
    }

    public static void WriteImageAttributes(lB::Imaging.ImageAttributes attributes, GraphicsState2 receiver)
    {
        // Only the Bitmap adjust type is read; settings made for other adjust types are never
        // examined.
        lB::Imaging.ColorAdjustType type = lB::Imaging.ColorAdjustType.Bitmap;
        // Nothing is written for null attributes or when kav reports true for Bitmap.
        if (attributes == null || attributes.kav(type))
            return;
        // At most one filter is written: the first present in the order kaq, kar, kat, kaw, kau,
        // d. The matching record is ColorKeyRecord, ColorMatrixFilter, ColorMapRecord,
        // ThresholdRecord, RecolorRecord or GammaRecord, and any later settings are dropped.
        if (attributes.kaq(type) != null)
            receiver.d((ColorFilterBase) new ColorKeyRecord(attributes.kaq(type)));
        else if (attributes.kar(type) != null)
            receiver.d((ColorFilterBase) new ColorMatrixFilter(attributes.kar(type).d(), attributes.v(type)?.d(),
                GdiPlusEncoder.ConvertColorMatrixFlag(attributes.kas(type))));
        else if (attributes.kat(type) != null)
        {
            // Each ColorMap becomes an entry with its old color through d and its new color
            // through v, both converted to packed ARGB.
            ColorMapEntry[] entries = 
                System.Array.ConvertAll<lB::Imaging.ColorMap, ColorMapEntry>(attributes.kat(type), 
                    colorMap =>
                    {
                        ColorMapEntry entry = new ColorMapEntry();
                        entry.d(GdiPlusEncoder.ConvertColor(colorMap.OldColor));
                        entry.v(GdiPlusEncoder.ConvertColor(colorMap.NewColor));
                        return entry;
                    });
            receiver.d((ColorFilterBase) new ColorMapRecord(entries));
        }
        else if (attributes.kaw(type).HasValue)
            receiver.d((ColorFilterBase) new ThresholdRecord(attributes.kaw(type).Value));
        else if (attributes.kau(type).HasValue)
            receiver.d((ColorFilterBase) new RecolorRecord(GdiPlusEncoder.ConvertColorChannel(attributes.kau(type).Value), attributes.d()));
        else if (attributes.d(type).HasValue)
            receiver.d((ColorFilterBase) new GammaRecord(attributes.d(type).Value));
    }

    public static ArgbColor2 ConvertColor(lB::Color color)
    {
        ArgbColor2 argbColor = new ArgbColor2();
        // The color is carried as its packed ToArgb integer, alpha included.
        argbColor.lqs(color.ToArgb());
        return argbColor;
    }

    public static CharRangeRecord ConvertCharacterRange(lB::CharacterRange range)
    {
        return new CharRangeRecord(range.First, range.Length);
    }

    public static CharRangeRecord[] ConvertCharacterRanges(lB::CharacterRange[] ranges)
    {
        // The output array has the same length and order as the input; an empty input gives an
        // empty array.
        CharRangeRecord[] rangeArray = new CharRangeRecord[ranges.Length];
        for (int index = 0; index < ranges.Length; ++index)
            rangeArray[index] = GdiPlusEncoder.ConvertCharacterRange(ranges[index]);
        return rangeArray;
    }

    private static void WriteTextureBrush(lB::TextureBrush brush, GraphicsState2 receiver)
    {
        // The brush image is resolved with both offset arguments at 0.
        ImageSource2 image = ImageResolver.ResolveImage(brush.Image, 0.0f, 0.0f);
        Matrix2D transform = GdiPlusEncoder.ConvertMatrix(brush.Transform);
        WrapKind u;
        WrapKind v;
        // WrapMode is split into separate u and v kinds so the flip modes can mirror one axis
        // only.
        GdiPlusEncoder.ConvertWrapMode(brush.WrapMode, out u, out v);
        receiver.d(TextureBrushFactory.d(image, u, v, transform));
        // Four 255 bytes follow this brush, as they follow each non-solid brush.
        receiver.d((byte)byte.MaxValue, (byte)byte.MaxValue, (byte)byte.MaxValue, (byte)byte.MaxValue);
        receiver.d((BrushOpKind) 1);
        // Image attributes from brush.d() are written after the brush. If they are null,
        // WriteImageAttributes writes nothing.
        GdiPlusEncoder.WriteImageAttributes(brush.d(), receiver);
    }

    private static void WriteLinearGradientBrush(lB::Drawing2D.LinearGradientBrush brush, GraphicsState2 receiver)
    {
        // The context object holds the brush so its InterpolateColor can serve as the Converter
        // for blend factors.
        LinearGradientContext ch = new LinearGradientContext();
        ch.Brush = brush;
        Arc[] pointArray = new Arc[2]
        {
            PointConverter.d(ch.Brush.kag()),
            PointConverter.d(ch.Brush.v())
        };
        ArgbColor2[] colors;
        float[] numArray;
        // The colors come from the first source available. If d() is true, InterpolationColors is
        // used with cloned positions. Otherwise Blend factors become colors between the two
        // LinearColors. Failing both, only the two LinearColors are used, with null positions.
        if (ch.Brush.d())
        {
            colors = GdiPlusEncoder.ConvertColors(ch.Brush.InterpolationColors.Colors);
            // The positions are cloned, so the gradient keeps its own array separate from the
            // brush's.
            numArray = (float[]) ch.Brush.InterpolationColors.Positions.Clone();
        }
        else if (ch.Brush.Blend != null)
        {
            // Each Blend factor is passed with LinearColors[0] and LinearColors[1] to
            // LinearGradientBrush.d, and the result is converted to ARGB.
            colors = System.Array.ConvertAll<float, ArgbColor2>(ch.Brush.Blend.Factors, 
                new System.Converter<float, ArgbColor2>(ch.InterpolateColor));
            numArray = (float[]) ch.Brush.Blend.Positions.Clone();
        }
        else
        {
            colors = new ArgbColor2[2]
            {
                GdiPlusEncoder.ConvertColor(ch.Brush.LinearColors[0]),
                GdiPlusEncoder.ConvertColor(ch.Brush.LinearColors[1])
            };
            numArray = (float[]) null;
        }
        Matrix2D transform = GdiPlusEncoder.ConvertMatrix(ch.Brush.Transform);
        // The single wrap kind merges TileFlipX, TileFlipY and TileFlipXY into Mirror, unlike the
        // u/v split used for texture and path brushes.
        receiver.d(GradientFactory.Build(pointArray, colors, numArray, GdiPlusEncoder.ConvertWrapMode(ch.Brush.WrapMode), (GradientFactory.WrapOptionKind)1, transform, false));
        receiver.d((byte)byte.MaxValue, (byte)byte.MaxValue, (byte)byte.MaxValue, (byte)byte.MaxValue);
    }

    private static void WritePathGradientBrush(lB::Drawing2D.PathGradientBrush brush, GraphicsState2 receiver)
    {
        PathGradientContext c = new PathGradientContext();
        c.PathBrush = brush;
        ArgbColor2[] defaultColors = (ArgbColor2[]) null;
        // Surround colors become the default colors only when the brush has them; otherwise null
        // is passed.
        if (c.PathBrush.SurroundColors != null)
            defaultColors = GdiPlusEncoder.ConvertColors(c.PathBrush.SurroundColors);
        ArgbColor2[] colors = (ArgbColor2[]) null;
        float[] positions = (float[]) null;
        // The interpolation colors are used when not null; otherwise Blend factors are converted,
        // and with neither, colors and positions stay null.
        if (c.PathBrush.InterpolationColors != null)
        {
            colors = GdiPlusEncoder.ConvertColors(c.PathBrush.InterpolationColors.Colors);
            positions = (float[]) c.PathBrush.InterpolationColors.Positions.Clone();
        }
        else if (c.PathBrush.Blend != null)
        {
            colors = System.Array.ConvertAll<float, ArgbColor2>(c.PathBrush.Blend.Factors, 
                new System.Converter<float, ArgbColor2>(c.InterpolateColor));
            positions = (float[]) c.PathBrush.Blend.Positions.Clone();
        }
        Matrix2D transform = GdiPlusEncoder.ConvertMatrix(c.PathBrush.Transform);
        WrapKind u;
        WrapKind v;
        GdiPlusEncoder.ConvertWrapMode(c.PathBrush.WrapMode, out u, out v);
        // The boundary points come from PathBrush.d().d(). The center point, center color, focus
        // scales and separate u/v wraps are passed as well.
        receiver.d(GradientFactory.BuildWithStops(c.PathBrush.d().d(), PointConverter.d(c.PathBrush.CenterPoint), defaultColors, colors, positions, 
            GdiPlusEncoder.ConvertColor(c.PathBrush.CenterColor), PointConverter.d(c.PathBrush.FocusScales), u, v, transform));
        receiver.d((byte)byte.MaxValue, (byte)byte.MaxValue, (byte)byte.MaxValue, (byte)byte.MaxValue);
    }

    private static void WriteHatchBrush(lB::Drawing2D.HatchBrush brush, GraphicsState2 receiver)
    {
        // The hatch style is cast straight to HatchKind, and both colors are converted to packed
        // ARGB.
        receiver.d(HatchBrushFactory.d(GdiPlusEncoder.ConvertHatchStyle(brush.HatchStyle), GdiPlusEncoder.ConvertColor(brush.ForegroundColor), 
            GdiPlusEncoder.ConvertColor(brush.BackgroundColor)));
        receiver.d((byte)byte.MaxValue, (byte)byte.MaxValue, (byte)byte.MaxValue, (byte)byte.MaxValue);
    }

    private static void WriteFallbackBrush(GraphicsState2 receiver)
    {
        // Builds a 16×16 image of four 8×8 quadrants: the top-left and bottom-right cells take the
        // constant num, and the other two take 0.
        int[] numArray = new int[256];
        uint num = 3766517888u;
        for (int index1 = 0; index1 < 16; ++index1)
        {
            for (int index2 = 0; index2 < 16; ++index2)
            {
                // index1 is the row and index2 the column. For example, cell (2,3) gets num, cell
                // (2,10) gets 0, and cell (12,12) gets num.
                if ((index1 < 8 && index2 < 8) || index1 > 7 && index2 > 7)
                    numArray[index2 + index1 * 16] = (int) num;
                else
                    numArray[index2 + index1 * 16] = 0;
            }
        }
        // The pixels are wrapped as BitmapFormat 2 and tiled with Repeat on both axes with no
        // transform.
        ImageSource2 checkeredImage = (ImageSource2) new BitmapSource2(16, 16, numArray, (BitmapFormat)2);
        receiver.d(TextureBrushFactory.d(checkeredImage, WrapKind.Repeat, WrapKind.Repeat, (Matrix2D) null));
        receiver.d((byte)byte.MaxValue, (byte)byte.MaxValue, (byte)byte.MaxValue, (byte)byte.MaxValue);
    }

    private static GraphicsPath2 ConvertLineCap(lB::Drawing2D.LineCap cap, lB::Drawing2D.CustomLineCap custom)
    {
        GraphicsPath2 cuz = new GraphicsPath2();
        lB::Drawing2D.AdjustableArrowCap adjustableArrowCap = 
            (object) custom as lB::Drawing2D.AdjustableArrowCap;
        // An AdjustableArrowCap gives a triangle with its apex at the origin and its base Height
        // below, Width wide: (0,0), (W/2,−H), (−W/2,−H).
        if (adjustableArrowCap != null)
        {
            // adjusted by Height and Width
            cuz.d(0.0f, 0.0f);
            cuz.v(adjustableArrowCap.Width / 2f, -adjustableArrowCap.Height);
            cuz.v((float) -((double) adjustableArrowCap.Width / 2.0), -adjustableArrowCap.Height);
            return cuz;
        }
        // Each listed cap becomes a fixed shape around the line end at the origin; Flat and any
        // unlisted cap return null.
        switch (cap)
        {
            case lB::Drawing2D.LineCap.Triangle:
                cuz.d(0.5f, 0.0f);
                cuz.v(0.0f, 0.5f);
                cuz.v(-0.5f, 0.0f);
                return cuz;
            case lB::Drawing2D.LineCap.ArrowAnchor:
                // The ArrowAnchor base points lie at ±1 at height −√3 ≈ −1.732, so the triangle
                // has sides of 2 and a 60-degree apex.
                float num1 = (float)System.Math.Sqrt(3.0);
                cuz.d(-0.5f, -num1);
                cuz.v(-1f, -num1);
                cuz.v(0.0f, 0.0f);
                cuz.v(1f, -num1);
                cuz.v(0.5f, -num1);
                return cuz;
            case lB::Drawing2D.LineCap.DiamondAnchor:
                cuz.d(-0.5f, -0.5f);
                cuz.v(-1f, 0.0f);
                cuz.v(0.0f, 1f);
                cuz.v(1f, 0.0f);
                cuz.v(0.5f, -0.5f);
                return cuz;
            case lB::Drawing2D.LineCap.RoundAnchor:
                // num2 comes from asin(0.5). The arc starts at 270 + num2 and sweeps 360 − 2·num2,
                // leaving a gap of 2·num2 centred on 270.
                float num2 = (float) MathUtil.v(System.Math.Asin(0.5));
                cuz.d(new FloatRect(-1f, -1f, 1f, 1f), 270f + num2, (float) (360.0 - 2.0 * (double) num2), true,
                    false);
                return cuz;
            case lB::Drawing2D.LineCap.Round:
                cuz.d(new FloatRect(-0.5f, -0.5f, 0.5f, 0.5f), 0.0f, 180f, true, false);
                return cuz;
            case lB::Drawing2D.LineCap.SquareAnchor:
                // num3 = √2 / 2 ≈ 0.707, so the square's corners sit at ±0.707 and its side is
                // about 1.414.
                float num3 = (float) System.Math.Sqrt(2.0) / 2f;
                cuz.d(-0.5f, -num3);
                cuz.v(-num3, -num3);
                cuz.v(-num3, num3);
                cuz.v(num3, num3);
                cuz.v(num3, -num3);
                cuz.v(0.5f, -num3);
                return cuz;
            case lB::Drawing2D.LineCap.Square:
                cuz.d(-0.5f, 0.0f);
                cuz.v(-0.5f, 0.5f);
                cuz.v(0.5f, 0.5f);
                cuz.v(0.5f, 0.0f);
                return cuz;
            default:
                return (GraphicsPath2) null;
        }
    }

    private static LineJoinKind ConvertLineJoin(lB::Drawing2D.LineJoin join)
    {
        // Miter and MiterClipped both map to 0, Round to 1 and Bevel to 2; any other join throws
        // ArgumentException.
        switch (join)
        {
            case lB::Drawing2D.LineJoin.Miter:
            case lB::Drawing2D.LineJoin.MiterClipped:
                return (LineJoinKind) 0;
            case lB::Drawing2D.LineJoin.Bevel:
                return (LineJoinKind) 2;
            case lB::Drawing2D.LineJoin.Round:
                return (LineJoinKind) 1;
            default:
                throw new System.ArgumentException(ResourceCache.Lookup(596878986));
        }
    }

    private static qUB CreateDashPattern(lB::Pen pen, float? v, float? v2)
    {
        // A width of 0 or less counts as 1, so segment lengths scale with a positive width. With
        // width 2, Dash becomes {6, 2, 2, 2, 2, 2}.
        float num1 = (double) pen.Width <= 0.0 ? 1f : pen.Width;
        // The dash offset is scaled by the same width; an offset of 1.5 at width 2 gives 3.
        float num2 = pen.DashOffset * num1;
        switch (pen.DashStyle)
        {
            // Dash, DashDot and DashDotDot build the same six-entry array and differ only in the
            // count passed: 2, 4 or 6.
            case lB::Drawing2D.DashStyle.Dash:
                return (qUB) 
                    new DashPatternRecord(new float[6]
                    {
                        3f * num1,
                        num1,
                        num1,
                        num1,
                        num1,
                        num1
                    }, 2, num2, v, v2);
            case lB::Drawing2D.DashStyle.Dot:
                return (qUB) new DashPatternRecord(new float[2]
                {
                    num1,
                    num1
                }, 2, num2, v, v2);
            case lB::Drawing2D.DashStyle.DashDot:
                return (qUB) new DashPatternRecord(new float[6]
                {
                    3f * num1,
                    num1,
                    num1,
                    num1,
                    num1,
                    num1
                }, 4, num2, v, v2);
            case lB::Drawing2D.DashStyle.DashDotDot:
                return (qUB) 
                    new DashPatternRecord(new float[6]
                    {
                        3f * num1,
                        num1,
                        num1,
                        num1,
                        num1,
                        num1
                    }, 6, num2, v, v2);
            case lB::Drawing2D.DashStyle.Custom:
                // A null or single-entry custom pattern gives no pattern, as Solid does.
                if (pen.DashPattern == null || pen.DashPattern.Length == 1)
                    return (qUB) null;
                // An odd length gets one extra zero entry. For example, {2, 1, 1} at width 3
                // becomes {6, 3, 3, 0} with count 4, and an empty pattern gives an empty array.
                int num3 = pen.DashPattern.Length % 2 == 0 ? pen.DashPattern.Length : 
                    pen.DashPattern.Length + 1;
                float[] f = new float[num3];
                for (int index = 0; index < pen.DashPattern.Length; ++index)
                    f[index] = (float)pen.DashPattern[index] * num1;
                return (qUB) new DashPatternRecord(f, num3, num2, v, v2);
            case lB::Drawing2D.DashStyle.Solid:
            default:
                return (qUB) null;
        }
    }

    private static GraphicsPath2 ConvertDashCap(lB::Drawing2D.DashCap cap)
    {
        GraphicsPath2 cuz = new GraphicsPath2();
        // Round gives a half-circle arc and Triangle a V meeting at the origin; Flat and unlisted
        // caps return null.
        switch (cap)
        {
            case lB::Drawing2D.DashCap.Round:
                cuz.d(new FloatRect(-0.5f, -1f, 0.5f, 0.0f), 0.0f, 180f, true, false);
                return cuz;
            case lB::Drawing2D.DashCap.Triangle:
                cuz.d(0.5f, -0.5f);
                cuz.v(0.0f, 0.0f);
                cuz.v(-0.5f, -0.5f);
                return cuz;
            default:
                return (GraphicsPath2) null;
        }
    }

    private static void ConvertWrapMode(lB::Drawing2D.WrapMode mode, out WrapKind u, out WrapKind v)
    {
        // Both axes start as Repeat, which also covers unlisted modes. TileFlipX mirrors only u,
        // TileFlipY mirrors only v, and Clamp becomes Decal on both.
        u = WrapKind.Repeat;
        v = WrapKind.Repeat;
        switch (mode)
        {
            case lB::Drawing2D.WrapMode.Tile:
                u = WrapKind.Repeat;
                v = WrapKind.Repeat;
                break;
            case lB::Drawing2D.WrapMode.TileFlipX:
                u = WrapKind.Mirror;
                v = WrapKind.Repeat;
                break;
            case lB::Drawing2D.WrapMode.TileFlipY:
                u = WrapKind.Repeat;
                v = WrapKind.Mirror;
                break;
            case lB::Drawing2D.WrapMode.TileFlipXY:
                u = WrapKind.Mirror;
                v = WrapKind.Mirror;
                break;
            case lB::Drawing2D.WrapMode.Clamp:
                u = WrapKind.Decal;
                v = WrapKind.Decal;
                break;
        }
    }

    private static WrapKind ConvertWrapMode(lB::Drawing2D.WrapMode wrapMode)
    {
        // Repeat is the default for Tile and any unlisted mode; all three flip modes collapse to
        // Mirror.
        WrapKind kind = WrapKind.Repeat;
        switch (wrapMode)
        {
            case lB::Drawing2D.WrapMode.Tile:
                kind = WrapKind.Repeat;
                break;
            case lB::Drawing2D.WrapMode.TileFlipX:
            case lB::Drawing2D.WrapMode.TileFlipY:
            case lB::Drawing2D.WrapMode.TileFlipXY:
                kind = WrapKind.Mirror;
                break;
            case lB::Drawing2D.WrapMode.Clamp:
                kind = WrapKind.Decal;
                break;
        }
        return kind;
    }

    private static ArgbColor2[] ConvertColors(lB::Color[] colors)
    {
        return System.Array.ConvertAll<lB::Color, ArgbColor2>(colors, 
            new System.Converter<lB::Color, ArgbColor2>(GdiPlusEncoder.ConvertColor));
    }

    private static ColorChannelKind ConvertColorChannel(lB::Imaging.ColorChannelFlag flag)
    {
        // ColorChannelC maps to 0, M to 1, Y to 2 and K to 3. Unlisted flags are logged through
        // ogc and fall back to 0 instead of throwing.
        switch (flag)
        {
            case lB::Imaging.ColorChannelFlag.ColorChannelY:
                return (ColorChannelKind) 2;
            case lB::Imaging.ColorChannelFlag.ColorChannelK:
                return (ColorChannelKind) 3;
            case lB::Imaging.ColorChannelFlag.ColorChannelC:
                return (ColorChannelKind) 0;
            case lB::Imaging.ColorChannelFlag.ColorChannelM:
                return (ColorChannelKind) 1;
            default:
                DiagnosticLog.ogc(ResourceCache.Lookup(596879087));
                return (ColorChannelKind) 0;
        }
    }

    private static Matrix2D ConvertMatrix(lB::Drawing2D.Matrix matrix)
    {
        Matrix2D matrix2D = new Matrix2D();
        MatrixConverter.ExtractTo(matrix, matrix2D);
        return matrix2D;
    }

    private static ColorMatrixKind ConvertColorMatrixFlag(lB::Imaging.ColorMatrixFlag flag)
    {
        // Default maps to 0, SkipGrays to 1 and AltGrays to 2; any other flag throws
        // ArgumentException.
        switch (flag)
        {
            case lB::Imaging.ColorMatrixFlag.AltGrays:
                return (ColorMatrixKind) 2;
            case lB::Imaging.ColorMatrixFlag.Default:
                return (ColorMatrixKind) 0;
            case lB::Imaging.ColorMatrixFlag.SkipGrays:
                return (ColorMatrixKind) 1;
            default:
                throw new System.ArgumentException(ResourceCache.Lookup(596879051));
        }
    }

    private static void WriteStringFormatFlags(lB::StringFormatFlags flags, GraphicsState2 receiver)
    {
        // Each flag sets or clears one bit in the value read through ikc, so bits not listed here
        // keep their earlier state. For example, NoWrap is 4096, and DirectionRightToLeft is 1,
        // cleared with the mask −2.
        if ((flags & lB::StringFormatFlags.NoWrap) != 0)
            receiver.d(receiver.ikc() | (StringFormatFlagsValue)4096);
        else
            receiver.d(receiver.ikc() & (StringFormatFlagsValue)~4096);
        if ((flags & lB::StringFormatFlags.NoClip) != 0)
            receiver.d(receiver.ikc() | (StringFormatFlagsValue)16384);
        else
            receiver.d(receiver.ikc() & (StringFormatFlagsValue)~16384);
        if ((flags & lB::StringFormatFlags.DirectionRightToLeft) != 0)
            receiver.d(receiver.ikc() | (StringFormatFlagsValue) 1);
        else
            receiver.d(receiver.ikc() & (StringFormatFlagsValue)(-2));
        if ((flags & lB::StringFormatFlags.DirectionVertical) != 0)
            receiver.d(receiver.ikc() | (StringFormatFlagsValue) 2);
        else
            receiver.d(receiver.ikc() & (StringFormatFlagsValue)(-3));
        if ((flags & lB::StringFormatFlags.DisplayFormatControl) != 0)
            receiver.d(receiver.ikc() | (StringFormatFlagsValue) 32);
        else
            receiver.d(receiver.ikc() & (StringFormatFlagsValue)(-33));
        if ((flags & lB::StringFormatFlags.FitBlackBox) != 0)
            receiver.d(receiver.ikc() | (StringFormatFlagsValue) 4);
        else
            receiver.d(receiver.ikc() & (StringFormatFlagsValue)(-5));
        if ((flags & lB::StringFormatFlags.LineLimit) != 0)
            receiver.d(receiver.ikc() | (StringFormatFlagsValue)8192);
        else
            receiver.d(receiver.ikc() & (StringFormatFlagsValue)~8192);
        if ((flags & lB::StringFormatFlags.MeasureTrailingSpaces) != 0)
            receiver.d(receiver.ikc() | (StringFormatFlagsValue)2048);
        else
            receiver.d(receiver.ikc() & (StringFormatFlagsValue)~2048);
        if ((flags & lB::StringFormatFlags.NoFontFallback) != 0)
            receiver.d(receiver.ikc() | (StringFormatFlagsValue)1024);
        else
            receiver.d(receiver.ikc() & (StringFormatFlagsValue)~1024);
    }

    private static HatchKind ConvertHatchStyle(lB::Drawing2D.HatchStyle hatchStyle)
    {
        // The enum value is cast directly, so HatchKind must number its styles the same way as
        // HatchStyle.
        return (HatchKind) hatchStyle;
    }

    /// <summary>
    /// A null path gives a null offset. Otherwise the offset is the top of path.idx() times the
    /// multiplier; for example, a top of −1.732 with multiplier 2 gives −3.464.
    /// </summary>
    private static float? GetCapOffset(GraphicsPath2 path, float multiplier)
    {
        if (path != null)
            return new float?((path.idx().top * multiplier));
        return new float?();
    }

    /// <summary>
    /// Holds the linear brush so InterpolateColor can be bound as a Converter over the Blend
    /// factors.
    /// </summary>
    private sealed class LinearGradientContext
    {
        public lB::Drawing2D.LinearGradientBrush Brush;

        public LinearGradientContext()
        {
        }

        internal ArgbColor2 InterpolateColor(float factor)
        {
            // The factor is passed with LinearColors[0] and LinearColors[1] to
            // LinearGradientBrush.d, and the result is converted to ARGB.
            return GdiPlusEncoder.ConvertColor(lB::Drawing2D.LinearGradientBrush.d(Brush.LinearColors[0], 
                Brush.LinearColors[1], factor));
        }
    }

    /// <summary>
    /// Holds the path brush so InterpolateColor can be bound as a Converter over the Blend factors.
    /// </summary>
    private sealed class PathGradientContext
    {
        public lB::Drawing2D.PathGradientBrush PathBrush;

        public PathGradientContext()
        {
        }

        internal ArgbColor2 InterpolateColor(float factor)
        {
            // Reads SurroundColors[0], so Blend conversion needs a non-null, non-empty surround
            // color array.
            return GdiPlusEncoder.ConvertColor(
                lB::Drawing2D.LinearGradientBrush.d(PathBrush.SurroundColors[0], PathBrush.CenterColor, factor));
        }
    }
}
