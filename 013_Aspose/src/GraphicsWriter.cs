/*
 * Translates Aspose.Drawing graphics state into settings on a RecordWriter: pens, brushes,
 * smoothing, fonts, string formats, text hints, compositing and image attributes. WritePen builds
 * on WriteBrush, so writing a pen first finishes a Brush record on the same writer and then a Pen
 * record. Texture brushes in turn pass their image attributes through WriteImageAttributes.
 * Private helpers convert enums, colors, matrices, cap shapes and dash patterns, and several of
 * them throw ArgumentException or report through Diagnostics2 on values they don't map.
 */
using System;
using Aspose.Drawing;
using Aspose.Drawing.Drawing2D;
using Aspose.Drawing.Imaging;
using Aspose.Drawing.Text;

internal static class GraphicsWriter
{
    #region Pen
    /// <summary>
    /// The writer carries state between calls: the brush is written and finished first, then stroke
    /// settings are layered on and the whole is finished as a Pen record.
    /// </summary>
    public static void WritePen(Aspose.Drawing.Pen pen, RecordWriter writer)
    {
        WriteBrush(pen.Brush, writer);
        // Negative widths are clamped to 0 here, while CreateDashPattern separately treats any
        // width of 0 or less as 1 when sizing dashes.
        writer.SetLineWidth(Math.Max(pen.Width, 0));
        writer.SetCompoundArray(pen.CompoundArray);
        // Butt is the default; shaped ends come from the cap paths set next, and only a non-flat
        // dash cap on a width-1 pen switches this to Square.
        writer.SetLineCap(LineCapKind.Butt);

        // CreateCapPath returns null for caps it has no shape for, such as Flat, so the writer can
        // receive null start or end caps.
        writer.SetStartCap(CreateCapPath(pen.StartCap, pen.CustomStartCap));
        writer.SetEndCap(CreateCapPath(pen.EndCap, pen.CustomEndCap));
        writer.SetLineJoin(ConvertLineJoin(pen.LineJoin));
        writer.SetMiterLimit(pen.MiterLimit);

        writer.SetTransform(pen.Transform.ToAffineTransform());
        // Pen alignment other than Center is not written; it is only reported, as an error in
        // strict mode and as a warning otherwise.
        if (pen.Alignment != PenAlignment.Center)
            if (DrawingSettings.StrictMode)
                Diagnostics2.Error(StringTable.Get(2013294856));
            else
                Diagnostics2.Warning(StringTable.Get(2013294856));

        // A non-flat dash cap overrides the caps set above. Width exactly 1 gets a square line cap
        // and keeps the earlier cap paths; any other width gets the dash cap shape at both ends
        // and a butt line cap.
        if (pen.DashCap != Aspose.Drawing.Drawing2D.DashCap.Flat)
        {
            if (pen.Width == 1)
            {
                writer.SetLineCap(LineCapKind.Square);
            }
            else
            {
                writer.SetLineCap(LineCapKind.Butt);
                writer.SetStartCap(CreateDashCapPath(pen.DashCap));
                writer.SetEndCap(writer.GetStartCap());
            }
        }
        // Cap lengths are read back from the writer after the dash-cap overrides, so they match
        // the final cap paths. For a Square cap (x from -0.5 to 0.5) on a 3-unit pen, each length
        // is 1 × 3 = 3.
        writer.SetDashPattern(CreateDashPattern(pen,
            GetCapLength(writer.GetStartCap(), writer.GetLineWidth()),
            GetCapLength(writer.GetEndCap(), writer.GetLineWidth())));

        writer.Finish(RecordType.Pen);
    }
    #endregion
    #region Brush
    /// <summary>
    /// Dispatch is by runtime type in the order shown; any other brush type is warned about and
    /// drawn with a checkerboard texture. The Brush record is finished after whichever branch ran.
    /// </summary>
    public static void WriteBrush(Aspose.Drawing.Brush brush, RecordWriter writer)
    {
        if (brush is Aspose.Drawing.SolidBrush solidBrush)
        {
            writer.SetFill(ConvertColor(solidBrush.Color));
        }
        else if (brush is Aspose.Drawing.TextureBrush textureBrush)
        {
            WriteTextureBrush(textureBrush, writer);
        }
        else if (brush is Aspose.Drawing.Drawing2D.LinearGradientBrush linearBrush)
        {
            WriteLinearGradientBrush(linearBrush, writer);
        }
        else if (brush is Aspose.Drawing.Drawing2D.PathGradientBrush pathBrush)
        {
            WritePathGradientBrush(pathBrush, writer);
        }
        else if (brush is Aspose.Drawing.Drawing2D.HatchBrush hatchBrush)
        {
            WriteHatchBrush(hatchBrush, writer);
        }
        else
        {
            Diagnostics2.Warning(StringTable.Get(2013295070));
            WriteFallbackBrush(writer);
        }
        writer.Finish(RecordType.Brush);
    }
    #endregion
    #region SmoothingMode
    public static void WriteSmoothingMode(Aspose.Drawing.Drawing2D.SmoothingMode mode, RecordWriter writer)
    {
        writer.SetAntiAlias(IsAntiAliasedMode(mode));
    }

    /// <summary>
    /// Only HighQuality and AntiAlias map to true; the other three named modes map to false, and
    /// any value outside the five throws ArgumentException.
    /// </summary>
    public static bool IsAntiAliasedMode(Aspose.Drawing.Drawing2D.SmoothingMode mode)
    {
        switch (mode)
        {
            case Aspose.Drawing.Drawing2D.SmoothingMode.Default:
                return false;
            case Aspose.Drawing.Drawing2D.SmoothingMode.HighSpeed:
                return false;
            case Aspose.Drawing.Drawing2D.SmoothingMode.HighQuality:
                return true;
            case Aspose.Drawing.Drawing2D.SmoothingMode.None:
                return false;
            case Aspose.Drawing.Drawing2D.SmoothingMode.AntiAlias:
                return true;
            default:
                throw new ArgumentException(StringTable.Get(2013294997));
        }
    }
    #endregion
    #region Font

    public static void WriteFont(string text, Aspose.Drawing.Font font, GraphicsUnit pageUnit, float dpi, RecordWriter writer)
    {
        // Pixel and World sizes take the page unit instead. For example, a Pixel font on a
        // Millimeter page converts its size as millimeters, while a Point font stays in points.
        GraphicsUnit unit = font.Unit == GraphicsUnit.Pixel || font.Unit == GraphicsUnit.World ? pageUnit : font.Unit;

        FontStyleKind2 style = (FontStyleKind2)font.Style;
        // The context is cleared first so that the null check below can tell whether a freshly
        // loaded font was applied.
        writer.SetFontContext(null);

        // A cached font is tried first, and the font is loaded only on a miss. A loaded font is
        // the only case set with true as the third argument.
        CachedItem cachedFont = font.FontFamily.GetCachedFont(FontContextHelper.CreateContext(style));

        if (cachedFont == null)
        {
            cachedFont = font.FontFamily.LoadFont(FontContextHelper.CreateContext(style));
            if (cachedFont != null)
                writer.SetFontContext(FontContextHelper.FromFont(cachedFont, style, true));
        }

        // With no context yet, either the cache hit is used with false or, when neither lookup
        // produced a font, FontFallback picks one from the text.
        if (writer.GetFontContext() == null)
        {
            if (cachedFont == null)
            {
                var fallbackFont = FontFallback.FindFont(text, cachedFont, style);
                writer.SetFontContext(FontContextHelper.FromFont(fallbackFont, style, false));
            }
            else
                writer.SetFontContext(FontContextHelper.FromFont(cachedFont, style, false));
        }

        // Size is converted from the chosen unit at the given dpi after the font choice, so it
        // applies to whichever font was set.
        writer.SetFontSize(Aspose.Drawing.Font.ConvertUnits(font.Size, unit, dpi));
    }
    #endregion
    #region StringFormat

    public static void WriteStringFormat(Aspose.Drawing.StringFormat format,
        GraphicsUnit unit, float dpi, RecordWriter writer)
    {
        // Padding is on for a null format and for any format that is not generic typographic;
        // trailing padding always mirrors leading.
        writer.SetLeadingPadding(format == null || !format.IsGenericTypographic());
        writer.SetTrailingPadding(writer.GetLeadingPadding());
        // With a null format only the padding is written, so flags, alignment and tab stop keep
        // whatever values the writer already held.
        if (format == null)
            return;

        WriteStringFormatFlags(format.FormatFlags, writer);

        #region Alignment

        // Values outside Near, Center and Far leave the writer's alignment unchanged; the same
        // holds for line alignment below.
        switch (format.Alignment)
        {
            case StringAlignment.Near:
                writer.SetAlignment(StringAlignmentKind.Near);
                break;
            case StringAlignment.Center:
                writer.SetAlignment(StringAlignmentKind.Center);
                break;
            case StringAlignment.Far:
                writer.SetAlignment(StringAlignmentKind.Far);
                break;
        }

        #endregion

        #region LineAlignment

        switch (format.LineAlignment)
        {
            case StringAlignment.Near:
                writer.SetLineAlignment(StringAlignmentKind.Near);
                break;
            case StringAlignment.Center:
                writer.SetLineAlignment(StringAlignmentKind.Center);
                break;
            case StringAlignment.Far:
                writer.SetLineAlignment(StringAlignmentKind.Far);
                break;
        }

        #endregion

        // Only the first tab stop is used, converted into the target unit; a null or empty array
        // writes 0.
        var tabStops = format.GetTabStops(out float firstTabOffset);
        if (tabStops != null && tabStops.Length > 0)
            writer.SetTabStop(Aspose.Drawing.Font.ConvertUnits(tabStops[0], unit, dpi));
        else
            writer.SetTabStop(0);
    }

    #endregion
    #region TextRenderingHint
    public static void WriteTextRenderingHint(TextRenderingHint hint, RecordWriter writer)
    {
        // Strict mode reports every hint except AntiAlias as an error, then still applies the
        // mapping below.
        if (DrawingSettings.StrictMode && hint != TextRenderingHint.AntiAlias)
            Diagnostics2.Error(StringTable.Get(2013294711));
        // Each hint sets a grid-fit and anti-alias pair. AntiAlias gives (false, true);
        // SystemDefault and the two grid-fit variants give (true, true); SingleBitPerPixel gives
        // (false, false) and its grid-fit form gives (true, false).
        switch (hint)
        {
            case TextRenderingHint.AntiAlias:
                writer.SetGridFit(false);
                writer.SetAntiAlias(true);
                return;
            case TextRenderingHint.SystemDefault:
            case TextRenderingHint.AntiAliasGridFit:
            case TextRenderingHint.ClearTypeGridFit:
                writer.SetGridFit(true);
                writer.SetAntiAlias(true);
                return;
            case TextRenderingHint.SingleBitPerPixel:
                writer.SetGridFit(false);
                writer.SetAntiAlias(false);
                return;
            case TextRenderingHint.SingleBitPerPixelGridFit:
                writer.SetGridFit(true);
                writer.SetAntiAlias(false);
                return;
            default:
                throw new ArgumentException(StringTable.Get(2013294681));
        }
    }
    #endregion
    #region CompositingMode
    public static void WriteCompositingMode(Aspose.Drawing.Drawing2D.CompositingMode mode, RecordWriter writer)
    {
        // Only SourceOver and SourceCopy are accepted; any other value throws.
        switch (mode)
        {
            case Aspose.Drawing.Drawing2D.CompositingMode.SourceOver:
                writer.SetCompositing(CompositingKind.SourceOver);
                break;
            case Aspose.Drawing.Drawing2D.CompositingMode.SourceCopy:
                writer.SetCompositing(CompositingKind.SourceCopy);
                break;
            default:
                throw new ArgumentException(StringTable.Get(2013294624));
        }
    }
    #endregion
    #region ImageAttributes
    public static void WriteImageAttributes(Aspose.Drawing.Imaging.ImageAttributes attributes, RecordWriter writer)
    {
        // Only the Bitmap adjust type is consulted; attributes set for other adjust types have no
        // effect here.
        Aspose.Drawing.Imaging.ColorAdjustType adjustType = Aspose.Drawing.Imaging.ColorAdjustType.Bitmap;

        if (attributes == null || attributes.IsNoOp(adjustType))
            return;

        // The branches form a priority list, so at most one image attribute is written per call:
        // color key, then color matrix, then remap table, threshold, output channel and gamma.
        if (attributes.GetColorKey(adjustType) != null)
        {
            writer.SetImageAttribute(new SingleColorRecord(attributes.GetColorKey(adjustType)));
        }
        else if (attributes.GetColorMatrix(adjustType) != null)
        {
            // The gray matrix is optional and is passed as null when absent; the color matrix flag
            // must be one of the three known values or ConvertColorMatrixFlag throws.
            writer.SetImageAttribute(new ColorMatrixRecord(attributes.GetColorMatrix(adjustType).ToArray(),
                attributes.GetGrayMatrix(adjustType)?.ToArray(),
                ConvertColorMatrixFlag(attributes.GetColorMatrixFlag(adjustType))));
        }
        else if (attributes.GetColorRemapTable(adjustType) != null)
        {
            // Each remap entry becomes a ColorMapEntry with its old and new colors converted to
            // ARGB records, in the table's order.
            var colorMaps = Array.ConvertAll(attributes.GetColorRemapTable(adjustType), colorMap =>
            {
                ColorMapEntry entry = new ColorMapEntry();
                entry.SetOldColor(ConvertColor(colorMap.OldColor));
                entry.SetNewColor(ConvertColor(colorMap.NewColor));
                return entry;
            });

            writer.SetImageAttribute(new ColorRemapRecord(colorMaps));
        }
        else if (attributes.GetThreshold(adjustType) != null)
        {
            writer.SetImageAttribute(new ThresholdRecord(attributes.GetThreshold(adjustType).Value));
        }
        else if (attributes.GetOutputChannel(adjustType) != null)
        {
            writer.SetImageAttribute(new ChannelConverter(ConvertColorChannel(attributes.GetOutputChannel(adjustType).Value),
                attributes.GetOutputChannelColorProfile()));
        }
        else if (attributes.GetGamma(adjustType) != null)
        {
            writer.SetImageAttribute(new OutputChannelRecord(attributes.GetGamma(adjustType).Value));
        }
    }
    #endregion
    #region Color
    public static ColorRecord3 ConvertColor(Color color)
    {
        ColorRecord3 record = new ColorRecord3();
        // The color is stored as its packed 32-bit ARGB value from ToArgb.
        record.SetArgb(color.ToArgb());
        return record;
    }
    #endregion
    #region CharacterRange
    public static Coordinate ConvertCharacterRange(CharacterRange range)
    {
        // The second value is a length, not an end index: a range starting at 3 with length 5
        // becomes (3, 5), covering characters 3 to 7.
        return new Coordinate(range.First, range.Length);
    }

    public static Coordinate[] ConvertCharacterRanges(CharacterRange[] ranges)
    {
        // The result has one entry per input range in the same order; an empty array yields an
        // empty array.
        Coordinate[] result = new Coordinate[ranges.Length];
        for (int index = 0; index < ranges.Length; index++)
        {
            result[index] = ConvertCharacterRange(ranges[index]);
        }
        return result;
    }

    #endregion

    #region private
    private static void WriteTextureBrush(Aspose.Drawing.TextureBrush brush, RecordWriter writer)
    {
        // The texture is built from the brush image with the brush's own transform and per-axis
        // wrap mode. The tint is set to 255 on all four arguments, as in the other brush writers,
        // and the brush's image attributes go to the same writer last.
        Document2 image = ImageBrushFactory.FromImage(brush.Image, 0, 0);

        AffineTransform transform = ConvertMatrix(brush.Transform);

        ConvertWrapMode(brush.WrapMode, out WrapModeKind wrapX, out WrapModeKind wrapY);

        writer.SetFill(SpanWriter.CreateTexture(
            image,
            wrapX,
            wrapY,
            transform));
        writer.SetTint(255, 255, 255, 255);
        writer.SetFillFlag(BrushFillFlag.Tiled);
        WriteImageAttributes(brush.GetImageAttributes(), writer);
    }

    private static void WriteLinearGradientBrush(Aspose.Drawing.Drawing2D.LinearGradientBrush brush, RecordWriter writer)
    {
        // The gradient axis runs from the brush's start point to its end point.
        ControlPoint[] axis = { GeometryConverters.ToRecord(brush.GetStartPoint()), GeometryConverters.ToRecord(brush.GetEndPoint()) };

        ColorRecord3[] colors;
        float[] positions;
        // Color stops come from interpolation colors if present. Otherwise there is one color per
        // blend factor, mixed from the two linear colors by BlendColors. Failing both, the stops
        // are just the two linear colors with null positions. Position arrays are cloned so the
        // record holds its own array.
        if (brush.HasInterpolationColors())
        {
            colors = ConvertColors(brush.InterpolationColors.Colors);
            positions = (float[])brush.InterpolationColors.Positions.Clone();
        }
        else if (brush.Blend != null)
        {
            colors = Array.ConvertAll(brush.Blend.Factors, factor =>
                ConvertColor(Aspose.Drawing.Drawing2D.LinearGradientBrush.BlendColors(brush.LinearColors[0], brush.LinearColors[1], factor)));
            positions = (float[])brush.Blend.Positions.Clone();
        }
        else
        {
            colors = new[] { ConvertColor(brush.LinearColors[0]), ConvertColor(brush.LinearColors[1]) };
            positions = null;
        }

        AffineTransform transform = ConvertMatrix(brush.Transform);
        // The single-value ConvertWrapMode is used here, so TileFlipX, TileFlipY and TileFlipXY
        // all become Mirror.
        writer.SetFill(GradientBrushRecord.CreateLinear(axis, colors, positions, ConvertWrapMode(brush.WrapMode),
            GradientBrushRecord.GradientKind.Linear, transform, false));
        writer.SetTint(255, 255, 255, 255);
    }

    private static void WritePathGradientBrush(Aspose.Drawing.Drawing2D.PathGradientBrush brush, RecordWriter writer)
    {
        // Surround colors, interpolation colors and positions each stay null when the brush lacks
        // them; with neither interpolation colors nor a blend, both colors and positions are null.
        ColorRecord3[] surroundColors = null;
        if (brush.SurroundColors != null)
        {
            surroundColors = ConvertColors(brush.SurroundColors);
        }

        ColorRecord3[] colors = null;
        float[] positions = null;
        if (brush.InterpolationColors != null)
        {
            colors = ConvertColors(brush.InterpolationColors.Colors);
            positions = (float[])brush.InterpolationColors.Positions.Clone();
        }
        else if (brush.Blend != null)
        {
            // Blend factors mix the first surround color with the center color.
            colors = Array.ConvertAll(brush.Blend.Factors, factor =>
                ConvertColor(Aspose.Drawing.Drawing2D.LinearGradientBrush.BlendColors(brush.SurroundColors[0], brush.CenterColor, factor)));
            positions = (float[])brush.Blend.Positions.Clone();
        }

        AffineTransform transform = ConvertMatrix(brush.Transform);
        // Unlike the linear brush, wrapping is kept per axis, so TileFlipX mirrors only
        // horizontally.
        ConvertWrapMode(brush.WrapMode, out WrapModeKind wrapX, out WrapModeKind wrapY);

        writer.SetFill(GradientBrushRecord.CreateRadial(brush.GetPath().ToRecord(), GeometryConverters.ToRecord(brush.CenterPoint),
            surroundColors, colors, positions, ConvertColor(brush.CenterColor), GeometryConverters.ToRecord(brush.FocusScales),
            wrapX, wrapY, transform));
        writer.SetTint(255, 255, 255, 255);
    }

    private static void WriteHatchBrush(Aspose.Drawing.Drawing2D.HatchBrush brush, RecordWriter writer)
    {
        writer.SetFill(HatchBrushRecord.Create(ConvertHatchStyle(brush.HatchStyle),
            ConvertColor(brush.ForegroundColor),
            ConvertColor(brush.BackgroundColor)));
        writer.SetTint(255, 255, 255, 255);
    }

    private static void WriteFallbackBrush(RecordWriter writer)
    {
        // Builds a 16×16 checkerboard. The pixel at row i and column j, stored at index j + i*16,
        // gets checkerColor when both indices are below 8 or both are above 7, and 0 otherwise.
        // For example, i=9, j=10 gives index 154 and checkerColor, while i=2, j=12 gives index 44
        // and 0.
        int[] pixels = new int[256];
        uint checkerColor = 3766517888;
        for (int i = 0; i < 16; i++)
        {
            for (int j = 0; j < 16; j++)
            {
                if ((i < 8 && j < 8) || (i > 7 && j > 7))
                {
                    pixels[j + (i * 16)] = (int)checkerColor;
                }
                else
                {
                    pixels[j + (i * 16)] = 0;
                }
            }
        }
        Document2 image = new BitmapImage(16, 16, pixels, PixelFormatKind.Argb32);

        // The checker tile repeats on both axes with no transform.
        writer.SetFill(SpanWriter.CreateTexture(image,
                     WrapModeKind.Repeat, WrapModeKind.Repeat, null));
        writer.SetTint(255, 255, 255, 255);
    }

    /// <summary>
    /// An AdjustableArrowCap overrides the cap enum and yields a path through the origin, (Width/2,
    /// -Height) and (-Width/2, -Height). Any other custom cap is ignored in favor of the enum.
    /// </summary>
    private static IPathSink CreateCapPath(Aspose.Drawing.Drawing2D.LineCap cap, Aspose.Drawing.Drawing2D.CustomLineCap customCap)
    {
        IPathSink path = new IPathSink();

        if (customCap is Aspose.Drawing.Drawing2D.AdjustableArrowCap arrowCap)
        {
            path.MoveTo(0F, 0F);
            path.LineTo(arrowCap.Width / 2, -arrowCap.Height);
            path.LineTo(-arrowCap.Width / 2, -arrowCap.Height);
            return path;
        }
        switch (cap)
        {
            case Aspose.Drawing.Drawing2D.LineCap.Triangle:
                path.MoveTo(.5f, 0);
                path.LineTo(0, .5f);
                path.LineTo(-.5f, 0);
                return path;
            case Aspose.Drawing.Drawing2D.LineCap.ArrowAnchor:
                // With height √3 ≈ 1.732, the tip (0, 0) and the corners (±1, -1.732) form an
                // equilateral triangle of side 2; the path starts and ends at x = ±0.5 on the
                // base.
                float arrowHeight = (float)Math.Sqrt(3);
                path.MoveTo(-.5f, -arrowHeight);
                path.LineTo(-1, -arrowHeight);
                path.LineTo(0, 0);
                path.LineTo(1, -arrowHeight);
                path.LineTo(.5f, -arrowHeight);
                return path;
            case Aspose.Drawing.Drawing2D.LineCap.DiamondAnchor:
                path.MoveTo(-.5f, -.5f);
                path.LineTo(-1, 0);
                path.LineTo(0, 1);
                path.LineTo(1, 0);
                path.LineTo(.5f, -.5f);
                return path;
            case Aspose.Drawing.Drawing2D.LineCap.RoundAnchor:
                // Math.Asin(0.5) is π/6, which is 30 in degrees, so the arc starts at 300 and
                // sweeps 300, leaving a 60-degree gap centered at 270.
                float angle = (float)AngleConverter2.ToDegrees(Math.Asin(.5f));
                path.AddArc(new ArcBounds(-1, -1, 1, 1),
                    270 + angle, 360 - 2 * angle, true, false);
                return path;
            case Aspose.Drawing.Drawing2D.LineCap.Round:
                path.AddArc(new ArcBounds(-.5f, -.5f, .5f, .5f),
                    0, 180, true, false);
                return path;
            case Aspose.Drawing.Drawing2D.LineCap.SquareAnchor:
                // halfDiagonal is √2/2 ≈ 0.707, so the anchor is a square of side about 1.414
                // centered on the origin, entered and left at x = ±0.5.
                float halfDiagonal = (float)Math.Sqrt(2.0) / 2;
                path.MoveTo(-.5f, -halfDiagonal);
                path.LineTo(-halfDiagonal, -halfDiagonal);
                path.LineTo(-halfDiagonal, halfDiagonal);
                path.LineTo(halfDiagonal, halfDiagonal);
                path.LineTo(halfDiagonal, -halfDiagonal);
                path.LineTo(.5f, -halfDiagonal);
                return path;
            case Aspose.Drawing.Drawing2D.LineCap.Square:
                path.MoveTo(-.5f, 0);
                path.LineTo(-.5f, .5f);
                path.LineTo(.5f, .5f);
                path.LineTo(.5f, 0);
                return path;
        }
        // Any cap not listed above, such as Flat, produces no path.
        return null;
    }

    private static LineJoinKind2 ConvertLineJoin(Aspose.Drawing.Drawing2D.LineJoin join)
    {
        // MiterClipped is folded into Miter; values outside the four named joins throw
        // ArgumentException.
        switch (join)
        {
            case Aspose.Drawing.Drawing2D.LineJoin.Miter:
            case Aspose.Drawing.Drawing2D.LineJoin.MiterClipped:
                return LineJoinKind2.Miter;
            case Aspose.Drawing.Drawing2D.LineJoin.Bevel:
                return LineJoinKind2.Bevel;
            case Aspose.Drawing.Drawing2D.LineJoin.Round:
                return LineJoinKind2.Round;
            default:
                throw new ArgumentException(StringTable.Get(2013294605));
        }
    }

    private static DashPatternBase CreateDashPattern(Aspose.Drawing.Pen pen, float? startCapLength, float? endCapLength)
    {
        // A width of 0 or less is treated as 1, and the dash offset is scaled by the same width.
        // For a Dot pen of width 2 with offset 0.5, that gives pattern {2, 2} and offset 1.
        float width = pen.Width <= 0 ? 1 : pen.Width;
        float offset = pen.DashOffset * width;
        switch (pen.DashStyle)
        {
            case Aspose.Drawing.Drawing2D.DashStyle.Dash:
                // Dash, DashDot and DashDotDot share the same six-value array and differ only in
                // the count passed with it: 2, 4 and 6.
                return new DashPatternStroke(
                    new[]
                    {
                        3*width, width,  width,width,width, width
                    }, 2, offset, startCapLength, endCapLength);

            case Aspose.Drawing.Drawing2D.DashStyle.Dot:
                return new DashPatternStroke(new[] { width, width }, 2, offset, startCapLength, endCapLength);
            case Aspose.Drawing.Drawing2D.DashStyle.DashDot:
                return new DashPatternStroke(
                    new[] { 3 * width, width, width, width, width, width }, 4, offset, startCapLength, endCapLength);
            case Aspose.Drawing.Drawing2D.DashStyle.DashDotDot:
                return new DashPatternStroke(
                    new[] { 3 * width, width, width, width, width, width }, 6, offset, startCapLength, endCapLength);
            case Aspose.Drawing.Drawing2D.DashStyle.Custom:
                // A null or one-element custom pattern gives no dash pattern. An odd-length
                // pattern is padded with a trailing 0 to even length, so {3, 1, 2} at width 2
                // becomes {6, 2, 4, 0} with count 4.
                if (pen.DashPattern == null || pen.DashPattern.Length == 1)
                    return null;
                int count = pen.DashPattern.Length % 2 == 0 ? pen.DashPattern.Length : pen.DashPattern.Length + 1;
                float[] pattern = new float[count];
                for (int i = 0; i < pen.DashPattern.Length; i++)
                {
                    pattern[i] = pen.DashPattern[i] * width;
                }
                return new DashPatternStroke(pattern, count, offset, startCapLength, endCapLength);
            case Aspose.Drawing.Drawing2D.DashStyle.Solid:
            default:
                // Solid and unknown styles give a null pattern.
                return null;
        }
    }

    /// <summary>
    /// Dash cap shapes are built only for Round and Triangle; WritePen calls this only for non-flat
    /// caps, and any other value returns null.
    /// </summary>
    private static IPathSink CreateDashCapPath(Aspose.Drawing.Drawing2D.DashCap cap)
    {
        IPathSink path = new IPathSink();
        switch (cap)
        {
            case Aspose.Drawing.Drawing2D.DashCap.Round:
                path.AddArc(new ArcBounds(-.5f, -1, .5f, 0f),
                    0, 180, true, false);
                return path;
            case Aspose.Drawing.Drawing2D.DashCap.Triangle:
                path.MoveTo(.5f, -.5f);
                path.LineTo(0, 0);
                path.LineTo(-.5f, -.5f);
                return path;
        }

        return null;
    }

    private static void ConvertWrapMode(Aspose.Drawing.Drawing2D.WrapMode mode, out WrapModeKind wrapX, out WrapModeKind wrapY)
    {
        // Both axes start at Repeat, so unknown modes fall back to tiling; Clamp maps to Decal on
        // both axes.
        wrapX = WrapModeKind.Repeat;
        wrapY = WrapModeKind.Repeat;
        switch (mode)
        {
            case Aspose.Drawing.Drawing2D.WrapMode.Tile:
                wrapX = WrapModeKind.Repeat;
                wrapY = WrapModeKind.Repeat;
                break;
            case Aspose.Drawing.Drawing2D.WrapMode.TileFlipX:
                wrapX = WrapModeKind.Mirror;
                wrapY = WrapModeKind.Repeat;
                break;
            case Aspose.Drawing.Drawing2D.WrapMode.TileFlipY:
                wrapX = WrapModeKind.Repeat;
                wrapY = WrapModeKind.Mirror;
                break;
            case Aspose.Drawing.Drawing2D.WrapMode.TileFlipXY:
                wrapX = WrapModeKind.Mirror;
                wrapY = WrapModeKind.Mirror;
                break;
            case Aspose.Drawing.Drawing2D.WrapMode.Clamp:
                wrapX = WrapModeKind.Decal;
                wrapY = WrapModeKind.Decal;
                break;
        }
    }

    private static WrapModeKind ConvertWrapMode(Aspose.Drawing.Drawing2D.WrapMode mode)
    {
        // The single-axis form collapses every flip mode to Mirror; Clamp becomes Decal, and
        // unknown modes stay Repeat.
        WrapModeKind result = WrapModeKind.Repeat;
        switch (mode)
        {
            case Aspose.Drawing.Drawing2D.WrapMode.Tile:
                result = WrapModeKind.Repeat;
                break;
            case Aspose.Drawing.Drawing2D.WrapMode.TileFlipX:
            case Aspose.Drawing.Drawing2D.WrapMode.TileFlipY:
            case Aspose.Drawing.Drawing2D.WrapMode.TileFlipXY:
                result = WrapModeKind.Mirror;
                break;
            case Aspose.Drawing.Drawing2D.WrapMode.Clamp:
                result = WrapModeKind.Decal;
                break;
        }
        return result;
    }

    private static ColorRecord3[] ConvertColors(Color[] colors)
    {
        return Array.ConvertAll(colors, color => ConvertColor(color));
    }

    private static ColorChannelKind ConvertColorChannel(Aspose.Drawing.Imaging.ColorChannelFlag channel)
    {
        // Unrecognized channels are reported through Diagnostics2.Error and then mapped to Cyan.
        switch (channel)
        {
            case Aspose.Drawing.Imaging.ColorChannelFlag.ColorChannelY:
                return ColorChannelKind.Yellow;
            case Aspose.Drawing.Imaging.ColorChannelFlag.ColorChannelK:
                return ColorChannelKind.Black;
            case Aspose.Drawing.Imaging.ColorChannelFlag.ColorChannelC:
                return ColorChannelKind.Cyan;
            case Aspose.Drawing.Imaging.ColorChannelFlag.ColorChannelM:
                return ColorChannelKind.Magenta;
            default:
                Diagnostics2.Error(StringTable.Get(2013294830));
                return ColorChannelKind.Cyan;
        }
    }

    private static AffineTransform ConvertMatrix(Matrix matrix)
    {
        AffineTransform transform = new AffineTransform();
        MatrixConverter2.CopyFromMatrix(matrix, transform);
        return transform;
    }

    private static ColorMatrixFlagKind ConvertColorMatrixFlag(Aspose.Drawing.Imaging.ColorMatrixFlag flag)
    {
        // Only the three named flags map; anything else throws ArgumentException.
        switch (flag)
        {
            case Aspose.Drawing.Imaging.ColorMatrixFlag.AltGrays:
                return ColorMatrixFlagKind.AltGrays;
            case Aspose.Drawing.Imaging.ColorMatrixFlag.Default:
                return ColorMatrixFlagKind.Default;
            case Aspose.Drawing.Imaging.ColorMatrixFlag.SkipGrays:
                return ColorMatrixFlagKind.SkipGrays;
            default:
                throw new ArgumentException(StringTable.Get(2013294794));
        }
    }

    #region StringFormat

    /// <summary>
    /// Each of the eight flags is set or cleared on the writer's current flags, so bits outside
    /// these eight are preserved. For example, incoming NoWrap on a writer holding NoClip ends with
    /// NoWrap set and NoClip cleared.
    /// </summary>
    private static void WriteStringFormatFlags(Aspose.Drawing.StringFormatFlags flags,
        RecordWriter writer)
    {
        if ((flags & StringFormatFlags.NoWrap) != 0)
            writer.SetFormatFlags(writer.GetFormatFlags() | StringFormatFlagsKind.NoWrap);
        else
            writer.SetFormatFlags(writer.GetFormatFlags() & ~StringFormatFlagsKind.NoWrap);

        if ((flags & StringFormatFlags.NoClip) != 0)
            writer.SetFormatFlags(writer.GetFormatFlags() | StringFormatFlagsKind.NoClip);
        else
            writer.SetFormatFlags(writer.GetFormatFlags() & ~StringFormatFlagsKind.NoClip);

        if ((flags & StringFormatFlags.DirectionRightToLeft) != 0)
            writer.SetFormatFlags(writer.GetFormatFlags() | StringFormatFlagsKind.DirectionRightToLeft);
        else
            writer.SetFormatFlags(writer.GetFormatFlags() & ~StringFormatFlagsKind.DirectionRightToLeft);

        if ((flags & StringFormatFlags.DirectionVertical) != 0)
            writer.SetFormatFlags(writer.GetFormatFlags() | StringFormatFlagsKind.DirectionVertical);
        else
            writer.SetFormatFlags(writer.GetFormatFlags() & ~StringFormatFlagsKind.DirectionVertical);

        if ((flags & StringFormatFlags.DisplayFormatControl) != 0)
            writer.SetFormatFlags(writer.GetFormatFlags() | StringFormatFlagsKind.DisplayFormatControl);
        else
            writer.SetFormatFlags(writer.GetFormatFlags() & ~StringFormatFlagsKind.DisplayFormatControl);

        if ((flags & StringFormatFlags.FitBlackBox) != 0)
            writer.SetFormatFlags(writer.GetFormatFlags() | StringFormatFlagsKind.FitBlackBox);
        else
            writer.SetFormatFlags(writer.GetFormatFlags() & ~StringFormatFlagsKind.FitBlackBox);

        if ((flags & StringFormatFlags.LineLimit) != 0)
            writer.SetFormatFlags(writer.GetFormatFlags() | StringFormatFlagsKind.LineLimit);
        else
            writer.SetFormatFlags(writer.GetFormatFlags() & ~StringFormatFlagsKind.LineLimit);

        if ((flags & StringFormatFlags.MeasureTrailingSpaces) != 0)
            writer.SetFormatFlags(writer.GetFormatFlags() | StringFormatFlagsKind.MeasureTrailingSpaces);
        else
            writer.SetFormatFlags(writer.GetFormatFlags() & ~StringFormatFlagsKind.MeasureTrailingSpaces);

        if ((flags & StringFormatFlags.NoFontFallback) != 0)
            writer.SetFormatFlags(writer.GetFormatFlags() | StringFormatFlagsKind.NoFontFallback);
        else
            writer.SetFormatFlags(writer.GetFormatFlags() & ~StringFormatFlagsKind.NoFontFallback);
    }
    #endregion

    private static HatchStyleKind ConvertHatchStyle(Aspose.Drawing.Drawing2D.HatchStyle style)
    {
        // A plain numeric cast, so each HatchStyle value becomes the HatchStyleKind with the same
        // number.
        return (HatchStyleKind)style;
    }

    private static float? GetCapLength(IPathSink capPath, float width)
    {
        // A null cap path yields null, meaning no cap length; otherwise the cap path's bounds
        // width is scaled by the line width.
        return capPath == null ? default(float?) : capPath.GetBounds().Width * width;
    }
    #endregion
}
