/*
 * Static helpers copy drawing settings onto a TextLayout3, which is the only state they change:
 * pens, brushes, fonts, string formats, rendering hints, compositing modes and image attributes.
 * RenderShape picks a paint builder from the brush's runtime type and leaves the layout in fill
 * mode. ApplyStyle calls it first for the pen's source, then sets width, caps, join, miter limit
 * and dashes, and switches the layout to stroke mode. Dash start and end offsets come from the cap
 * paths, so caps must be settled before CreateDashPattern runs. Several mappers throw
 * ArgumentException on values they don't list; ToCmykChannel reports an error instead, and others
 * fall back to a default or null.
 */
using System;

internal static class ShapeRenderMapper
{
    public static void ApplyStyle(Pen4 pen, TextLayout3 layout)
    {
        // RenderShape ends by setting ClipMode.Fill, so it has to run before the stroke mode is
        // set at the end of this method.
        RenderShape(pen.GetSource(), layout);
        // Negative widths become 0. This padding later scales the cap-path tops into dash offsets.
        layout.SetPadding(Math.Max(pen.GetWidth(), 0f));
        layout.SetBrush(CapStyle.Butt);
        // The start cap shape goes into the outline path and the end cap shape into the fill
        // region. Either can be null when the cap has no shape.
        layout.SetOutlinePath(CreateCapPath(pen.GetStartCap(), pen.GetStartArrow()));
        layout.SetFillRegion(CreateCapPath(pen.GetEndCap(), pen.GetEndArrow()));
        layout.SetStringFormat(ToJoinStyle(pen.GetLineJoin()));
        layout.SetBorderWidth(pen.GetMiterLimit());
        layout.SetBoundsSize(pen.GetGeometry().GetMatrix());
        // A nonzero value from GetBrush changes no layout setting. It is only reported: as an
        // error when the feature flag is on, otherwise as a warning.
        if (pen.GetBrush() != 0)
        {
            if (FeatureFlags4.IsEnabled())
            {
                ErrorReporter.ReportError(ResourceStrings2.GetString(-923564340));
            }
            else
            {
                ErrorReporter.ReportWarning(ResourceStrings2.GetString(-923564340));
            }
        }
        // With a dash cap and width exactly 1, the brush becomes Square and the caps set above
        // stay. Otherwise both ends get the same dash-cap path, which is null for shapes other
        // than Round and Triangle.
        if (pen.GetDashCap() != 0)
        {
            if (pen.GetWidth() == 1f)
            {
                layout.SetBrush(CapStyle.Square);
            }
            else
            {
                layout.SetBrush(CapStyle.Butt);
                layout.SetOutlinePath(CreateDashCapPath(pen.GetDashCap()));
                layout.SetFillRegion(layout.GetOutlinePath());
            }
        }
        // Each offset is the cap path's bounds Top times the padding, or null with no cap path.
        // For example, width 4 and a Top of -0.5 give -2.
        layout.SetRenderHints(CreateDashPattern(pen, ScaleTop(layout.GetOutlinePath(), layout.GetPadding()), ScaleTop(layout.GetFillRegion(), layout.GetPadding())));
        layout.SetFont(ClipMode.Stroke);
    }

    /// <summary>
    /// Type tests run in order, and the first match builds the paint. A null brush matches none of
    /// them and ends in the warning and checker fallback.
    /// </summary>
    public static void RenderShape(DisposableResource brush, TextLayout3 layout)
    {
        if (brush is PathAdapter solid)
        {
            // A solid colour is assigned directly. The shader branches below instead install a
            // shader and set every colour component to 255.
            layout.AssignColor(CreateBuffer(solid.GetPath()));
        }
        else if (brush is RasterLayer raster)
        {
            ApplyRasterFill(raster, layout);
        }
        else if (brush is ShapePath linear)
        {
            ApplyLinearGradient(linear, layout);
        }
        else if (brush is PathGradientBrush pathGradient)
        {
            ApplyPathGradient(pathGradient, layout);
        }
        else if (brush is ArcGeometry2 hatch)
        {
            ApplyHatch(hatch, layout);
        }
        else
        {
            ErrorReporter.ReportWarning(ResourceStrings2.GetString(-923564366));
            ApplyCheckerFallback(layout);
        }
        layout.SetFont(ClipMode.Fill);
    }

    /// <summary>
    /// ApplyClipMode writes the same IsEnabled setting, so whichever of the two runs last decides
    /// it.
    /// </summary>
    public static void ApplyFillMode(Image2 mode, TextLayout3 layout)
    {
        layout.SetIsEnabled(IsFilledMode(mode));
    }

    /// <summary>
    /// HighQuality and AntiAlias count as filled; Default, HighSpeed and None do not. Any other
    /// value throws.
    /// </summary>
    public static bool IsFilledMode(Image2 mode)
    {
        switch (mode)
        {
            case Image2.Default:
                return false;
            case Image2.HighSpeed:
                return false;
            case Image2.HighQuality:
                return true;
            case Image2.None:
                return false;
            case Image2.AntiAlias:
                return true;
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923564425));
        }
    }

    public static void ApplyTextFont(string text, TextFont font, UnitKind unit, float dpi, TextLayout3 layout)
    {
        // A font measured in Pixel, or with a zero unit, takes the caller's unit for the size
        // conversion.
        UnitKind fontUnit = font.GetUnit() == UnitKind.Pixel || font.GetUnit() == 0 ? unit : font.GetUnit();
        FontFlags2 style = (FontFlags2)font.GetStyle();
        // Clearing the family first keeps a typeface from an earlier call from surviving. The null
        // check below then shows whether one was set here.
        layout.SetFontFamily(null);
        IShapeDocument face = font.GetFamily().FindFace(CacheSource.ToFontStyle(style));
        if (face == null)
        {
            // Only a face found through the fallback lookup is created with the true flag. When
            // the exact face exists, execution reaches the false-flag branch further down.
            face = font.GetFamily().FindFallbackFace(CacheSource.ToFontStyle(style));
            if (face != null)
            {
                layout.SetFontFamily(CacheSource.CreateTypeface(face, style, true));
            }
        }
        if (layout.GetFontFamily() == null)
        {
            // With no face at all, OsSpecificProvider resolves one from the text itself, and it is
            // handed a null face.
            if (face == null)
            {
                IShapeDocument resolved = OsSpecificProvider.Create(text, face, style);
                layout.SetFontFamily(CacheSource.CreateTypeface(resolved, style, false));
            }
            else
            {
                layout.SetFontFamily(CacheSource.CreateTypeface(face, style, false));
            }
        }
        layout.SetFontSize(TextFont.ConvertToPixels(font.GetSize(), fontUnit, dpi));
    }

    public static void ApplyLineEndings(RenderState3 format, UnitKind unit, float dpi, TextLayout3 layout)
    {
        // Extra spacing and fallback are both on when there is no format, or when the format is
        // not read-only. A null format stops right after this.
        layout.SetHasExtraSpacing(format == null || !format.IsReadOnly());
        layout.SetAllowFallback(layout.GetHasExtraSpacing());
        if (format == null)
        {
            return;
        }
        ApplyFormatFlags(format.GetHandle(), layout);
        // Front mode sets horizontal text alignment and back mode sets line alignment. Any value
        // other than Near, Center or Far leaves the existing alignment in place.
        switch (format.GetFrontMode())
        {
            case BrushStyle2.Near:
                layout.SetTextAlignment(TextDirection.Near);
                break;
            case BrushStyle2.Center:
                layout.SetTextAlignment(TextDirection.Center);
                break;
            case BrushStyle2.Far:
                layout.SetTextAlignment(TextDirection.Far);
                break;
        }
        switch (format.GetBackMode())
        {
            case BrushStyle2.Near:
                layout.SetLineAlignment(TextDirection.Near);
                break;
            case BrushStyle2.Center:
                layout.SetLineAlignment(TextDirection.Center);
                break;
            case BrushStyle2.Far:
                layout.SetLineAlignment(TextDirection.Far);
                break;
        }
        float firstTabOffset;
        float[] tabStops = format.ReadSettings(out firstTabOffset);
        // Only the first tab stop is used, converted with the caller's unit and dpi. A null or
        // empty array resets the offset to 0.
        if (tabStops != null && tabStops.Length != 0)
        {
            layout.SetTabOffset(TextFont.ConvertToPixels(tabStops[0], unit, dpi));
            return;
        }
        layout.SetTabOffset(0f);
    }

    public static void ApplyClipMode(ColorMatrix3 hint, TextLayout3 layout)
    {
        // With the flag on, every hint except AntiAlias is reported as an error but still applied
        // below. An unknown hint is reported first and then throws.
        if (FeatureFlags4.IsEnabled() && hint != ColorMatrix3.AntiAlias)
        {
            ErrorReporter.ReportError(ResourceStrings2.GetString(-923564471));
        }
        switch (hint)
        {
            // Kerning is on for SystemDefault and the grid-fit hints. The layout is enabled for
            // every hint except the two single-bit-per-pixel ones.
            case ColorMatrix3.AntiAlias:
                layout.SetUseKerning(false);
                layout.SetIsEnabled(true);
                return;
            case ColorMatrix3.SystemDefault:
            case ColorMatrix3.AntiAliasGridFit:
            case ColorMatrix3.ClearTypeGridFit:
                layout.SetUseKerning(true);
                layout.SetIsEnabled(true);
                return;
            case ColorMatrix3.SingleBitPerPixel:
                layout.SetUseKerning(false);
                layout.SetIsEnabled(false);
                return;
            case ColorMatrix3.SingleBitPerPixelGridFit:
                layout.SetUseKerning(true);
                layout.SetIsEnabled(false);
                return;
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923564485));
        }
    }

    /// <summary>
    /// Only SourceOver and SourceCopy are accepted; any other mode throws.
    /// </summary>
    public static void ApplyHorizontalAlign(AlignmentKind mode, TextLayout3 layout)
    {
        if (mode == AlignmentKind.SourceOver)
        {
            layout.SetLayoutFlags(ColorMode4.SourceOver);
            return;
        }
        if (mode == AlignmentKind.SourceCopy)
        {
            layout.SetLayoutFlags(ColorMode4.SourceCopy);
            return;
        }
        throw new ArgumentException(ResourceStrings2.GetString(-923564060));
    }

    /// <summary>
    /// Only the Bitmap layer is read. The first attribute present wins, in this order: position,
    /// brush, stops, width, size, opacity. With none present, the font collection stays unchanged.
    /// </summary>
    public static void ApplyFill(GraphicsState2 attributes, TextLayout3 layout)
    {
        NativeLayer layer = NativeLayer.Bitmap;
        if (attributes == null || attributes.GetFlag(layer))
        {
            return;
        }
        if (attributes.GetPosition(layer) != null)
        {
            layout.SetFontCollection(new WindowClipper(attributes.GetPosition(layer)));
            return;
        }
        if (attributes.GetBrush(layer) != null)
        {
            // The pen array is optional; when GetPen returns null, null is passed through.
            layout.SetFontCollection(new ColorSpaceConverter(attributes.GetBrush(layer).ToArray(), attributes.GetPen(layer)?.ToArray(), ToMatrixFlag(attributes.GetBlendMode(layer))));
            return;
        }
        if (attributes.GetStops(layer) != null)
        {
            // Each stop pair becomes a RangeBounds whose start and end are the pair's colours.
            RangeBounds[] ranges = Array.ConvertAll<ItemPair3, RangeBounds>(attributes.GetStops(layer), ConvertStop);
            layout.SetFontCollection(new PaletteMapper2(ranges));
            return;
        }
        if (attributes.GetWidth(layer).HasValue)
        {
            layout.SetFontCollection(new GammaColorFilter(attributes.GetWidth(layer).Value));
            return;
        }
        if (attributes.GetSize(layer).HasValue)
        {
            layout.SetFontCollection(new CmykChannelExtractor(ToCmykChannel(attributes.GetSize(layer).Value)));
            return;
        }
        if (attributes.GetOpacity(layer).HasValue)
        {
            layout.SetFontCollection(new ColorScaler(attributes.GetOpacity(layer).Value));
        }
    }

    /// <summary>
    /// The colour is packed through ToArgb into a single ARGB integer.
    /// </summary>
    public static Color3 CreateBuffer(Color2 color)
    {
        Color3 buffer = new Color3();
        buffer.SetComponents(color.ToArgb());
        return buffer;
    }

    public static Dimensions3 ToVector(GridCell cell)
    {
        return new Dimensions3(cell.GetRow(), cell.GetColumn());
    }

    /// <summary>
    /// Converts element by element, so an empty input gives an empty result.
    /// </summary>
    public static Dimensions3[] ToVectorArray(GridCell[] cells)
    {
        Dimensions3[] vectors = new Dimensions3[cells.Length];
        for (int i = 0; i < cells.Length; i++)
        {
            vectors[i] = ToVector(cells[i]);
        }
        return vectors;
    }

    private static RangeBounds ConvertStop(ItemPair3 stop)
    {
        RangeBounds range = new RangeBounds();
        range.SetStart(CreateBuffer(stop.GetPrimaryItem()));
        range.SetEnd(CreateBuffer(stop.GetSecondaryItem()));
        return range;
    }

    private static void ApplyRasterFill(RasterLayer brush, TextLayout3 layout)
    {
        // The tile mode is split into separate X and Y spread modes. Image attributes are applied
        // last, through ApplyFill.
        RasterCodec2 image = TiffImageResolver.ResolveRootImage(brush.GetSource());
        AffineMatrix3 matrix = ToAffineMatrix(brush.GetCommands());
        SpreadMode modeX, modeY;
        ToSpreadModes(brush.GetTile(), out modeX, out modeY);
        layout.SetTabStops(ColorTableFilterBase.CreateImageShader(image, modeX, modeY, matrix));
        layout.SetColor(255, 255, 255, 255);
        layout.SetMeasureMode(SamplingQuality.Low);
        ApplyFill(brush.GetOptions(), layout);
    }

    private static void ApplyLinearGradient(ShapePath brush, TextLayout3 layout)
    {
        Vector22[] points = new Vector22[] { GeometryConverters2.ToFloatPoint(brush.StartPoint()), GeometryConverters2.ToFloatPoint(brush.EndPoint()) };
        Color3[] colors;
        float[] positions;
        // Colour sources in priority order: clip colours with their positions, then blend factors,
        // then just the two end colours. Each factor mixes point 0 into point 1; for example, 0.25
        // blends a quarter of the way. Position arrays are cloned.
        if (brush.HasClip())
        {
            colors = CreateBuffers(brush.Clip().GetColors());
            positions = (float[])brush.Clip().GetPositions().Clone();
        }
        else if (brush.Matrix() != null)
        {
            colors = Array.ConvertAll<float, Color3>(brush.Matrix().GetFactors(), factor => CreateBuffer(ShapePath.Blend(brush.GetPoints()[0], brush.GetPoints()[1], factor)));
            positions = (float[])brush.Matrix().GetPositions().Clone();
        }
        else
        {
            colors = new Color3[] { CreateBuffer(brush.GetPoints()[0]), CreateBuffer(brush.GetPoints()[1]) };
            // Null positions leave the two colours at the gradient's ends.
            positions = null;
        }
        AffineMatrix3 matrix = ToAffineMatrix(brush.Transform());
        // The single-mode mapper is used here, so any flip wrap mode becomes Mirror on both axes.
        layout.SetTabStops(FlagSet2.CreateGradient(points, colors, positions, ToSpreadMode(brush.Style()), FlagSet2.ShaderMatrix.Linear, matrix, false));
        layout.SetColor(255, 255, 255, 255);
    }

    private static void ApplyPathGradient(PathGradientBrush brush, TextLayout3 layout)
    {
        Color3[] surroundColors = null;
        if (brush.GetSurroundColors() != null)
        {
            surroundColors = CreateBuffers(brush.GetSurroundColors());
        }
        Color3[] colors = null;
        float[] positions = null;
        // Interpolation colours take priority over the blend. The blend path needs at least one
        // surround colour, because it mixes surround colour 0 with the centre colour. With neither
        // set, both colours and positions stay null.
        if (brush.GetInterpolationColors() != null)
        {
            colors = CreateBuffers(brush.GetInterpolationColors().GetColors());
            positions = (float[])brush.GetInterpolationColors().GetPositions().Clone();
        }
        else if (brush.GetBlend() != null)
        {
            colors = Array.ConvertAll<float, Color3>(brush.GetBlend().GetFactors(), factor => CreateBuffer(ShapePath.Blend(brush.GetSurroundColors()[0], brush.GetCenterColor(), factor)));
            positions = (float[])brush.GetBlend().GetPositions().Clone();
        }
        AffineMatrix3 matrix = ToAffineMatrix(brush.GetPath());
        SpreadMode modeX, modeY;
        ToSpreadModes(brush.GetWrapMode(), out modeX, out modeY);
        layout.SetTabStops(FlagSet2.CreatePaint(brush.GetTransform().ToPathGeometry(), GeometryConverters2.ToFloatPoint(brush.GetCenterPoint()), surroundColors, colors, positions, CreateBuffer(brush.GetCenterColor()), GeometryConverters2.ToFloatPoint(brush.GetFocusScales()), modeX, modeY, matrix));
        layout.SetColor(255, 255, 255, 255);
    }

    private static void ApplyHatch(ArcGeometry2 brush, TextLayout3 layout)
    {
        // The cast only works if HatchStyle2 and HatchPattern share numeric values. The start and
        // end vectors are used as the two hatch colours.
        HatchPattern pattern = ToHatchPattern(brush.GetCenterPoint());
        layout.SetTabStops(HatchShaderFactory.Create(pattern, CreateBuffer(brush.GetStartVector()), CreateBuffer(brush.GetEndVector())));
        layout.SetColor(255, 255, 255, 255);
    }

    /// <summary>
    /// Builds a 16×16 tile in which the top-left and bottom-right 8×8 quadrants hold the shade and
    /// the other two are zero. For example, row 9, column 12 maps to index 156 and gets the shade,
    /// while row 3, column 10 maps to index 58 and gets 0.
    /// </summary>
    private static void ApplyCheckerFallback(TextLayout3 layout)
    {
        int[] pixels = new int[256];
        int shade = unchecked((int)0xE0808080);
        for (int row = 0; row < 16; row++)
        {
            for (int column = 0; column < 16; column++)
            {
                if (row < 8 && column < 8 || row > 7 && column > 7)
                {
                    pixels[column + row * 16] = shade;
                }
                else
                {
                    pixels[column + row * 16] = 0;
                }
            }
        }
        RasterCodec2 image = new PixelRaster(16, 16, pixels, PixelFormat4.Bgra32);
        // The tile repeats on both axes, with no transform matrix.
        layout.SetTabStops(ColorTableFilterBase.CreateImageShader(image, SpreadMode.Repeat, SpreadMode.Repeat, null));
        layout.SetColor(255, 255, 255, 255);
    }

    private static PathGeometry2 CreateCapPath(LineCap3 cap, GraphicsContext customCap)
    {
        PathGeometry2 path = new PathGeometry2();
        // A custom AngleSet overrides the cap enum. It gives a triangle with its apex at the
        // origin, a base at y = -First, and width Second. For example, First 3 and Second 4 give
        // (0,0), (2,-3), (-2,-3).
        AngleSet arrow = customCap as AngleSet;
        if (arrow != null)
        {
            path.MoveTo(0f, 0f);
            path.LineTo(arrow.GetSecond() / 2f, -arrow.GetFirst());
            path.LineTo(-arrow.GetSecond() / 2f, -arrow.GetFirst());
            return path;
        }
        switch (cap)
        {
            case LineCap3.Triangle:
                path.MoveTo(0.5f, 0f);
                path.LineTo(0f, 0.5f);
                path.LineTo(-0.5f, 0f);
                return path;
            case LineCap3.ArrowAnchor:
                // √3 ≈ 1.732 places the base 1 unit either side of the apex, so every side is 2
                // long.
                float height = (float)Math.Sqrt(3d);
                path.MoveTo(0f, 0f);
                path.LineTo(1f, -height);
                path.LineTo(-1f, -height);
                path.LineTo(0f, 0f);
                return path;
            case LineCap3.DiamondAnchor:
                path.MoveTo(0f, 1f);
                path.LineTo(1f, 0f);
                path.LineTo(0.5f, -0.5f);
                path.LineTo(-0.5f, -0.5f);
                path.LineTo(-1f, 0f);
                path.LineTo(0f, 1f);
                return path;
            case LineCap3.RoundAnchor:
                // asin(0.5) is 30°, so the arc starts at 300° and sweeps 300°, leaving a 60°
                // opening.
                float angle = (float)AngleMath.ToDegrees(Math.Asin(0.5));
                path.AddArc(new FloatRect2(-1f, -1f, 1f, 1f), 270f + angle, 360f - 2f * angle, true, false);
                return path;
            case LineCap3.Round:
                path.AddArc(new FloatRect2(-0.5f, -0.5f, 0.5f, 0.5f), 0f, 180f, true, false);
                return path;
            case LineCap3.SquareAnchor:
                // Half of √2 is about 0.707, which spans a square of side about 1.414.
                float half = (float)Math.Sqrt(2d) / 2f;
                path.AddRectangle(new FloatRect2(-half, -half, half, half));
                return path;
            case LineCap3.Square:
                path.AddRectangle(new FloatRect2(-0.5f, 0f, 0.5f, 0.5f));
                return path;
            // An unlisted cap gives null, which ScaleTop turns into a null dash offset.
            default:
                return null;
        }
    }

    private static JoinStyle ToJoinStyle(LineJoinStyle join)
    {
        switch (join)
        {
            case LineJoinStyle.Miter:
            // The clipped miter joins the plain miter; any value not listed throws.
            case LineJoinStyle.MiterClipped:
                return JoinStyle.Miter;
            case LineJoinStyle.Bevel:
                return JoinStyle.Bevel;
            case LineJoinStyle.Round:
                return JoinStyle.Round;
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923564081));
        }
    }

    private static CollisionTester CreateDashPattern(Pen4 pen, float? startOffset, float? endOffset)
    {
        // A width of zero or less counts as 1. Dash lengths and the offset are multiples of this
        // width.
        float width = pen.GetWidth() <= 0f ? 1f : pen.GetWidth();
        float offset = pen.GetDashOffset() * width;
        // Shared table: Dash uses the first 2 entries, DashDot the first 4 and DashDotDot all 6.
        // For example, width 2 makes Dash [6, 2].
        float[] dashes = new float[] { 3f * width, width, width, width, width, width };
        switch (pen.GetDashStyle())
        {
            case LineDashStyle.Dash:
                return new DashPattern(dashes, 2, offset, startOffset, endOffset);
            case LineDashStyle.Dot:
                return new DashPattern(new float[] { width, width }, 2, offset, startOffset, endOffset);
            case LineDashStyle.DashDot:
                return new DashPattern(dashes, 4, offset, startOffset, endOffset);
            case LineDashStyle.DashDotDot:
                return new DashPattern(dashes, 6, offset, startOffset, endOffset);
            case LineDashStyle.Custom:
                // A missing or single-entry custom pattern yields no dashing at all.
                if (pen.GetDashPattern() == null || pen.GetDashPattern().Length == 1)
                {
                    return null;
                }
                // An odd-length pattern gains one extra slot, which stays 0. For example, [2, 1,
                // 3] at width 2 becomes [4, 2, 6, 0] with count 4.
                int count = pen.GetDashPattern().Length % 2 == 0 ? pen.GetDashPattern().Length : pen.GetDashPattern().Length + 1;
                float[] pattern = new float[count];
                for (int i = 0; i < pen.GetDashPattern().Length; i++)
                {
                    pattern[i] = pen.GetDashPattern()[i] * width;
                }
                return new DashPattern(pattern, count, offset, startOffset, endOffset);
            case LineDashStyle.Solid:
            default:
                return null;
        }
    }

    /// <summary>
    /// Only Round and Triangle have dash-cap shapes; any other cap gives null.
    /// </summary>
    private static PathGeometry2 CreateDashCapPath(ArcStyle cap)
    {
        PathGeometry2 path = new PathGeometry2();
        if (cap == ArcStyle.Round)
        {
            path.AddArc(new FloatRect2(-0.5f, -1f, 0.5f, 0f), 0f, 180f, true, false);
            return path;
        }
        if (cap == ArcStyle.Triangle)
        {
            path.MoveTo(0.5f, -0.5f);
            path.LineTo(0f, 0f);
            path.LineTo(-0.5f, -0.5f);
            return path;
        }
        return null;
    }

    private static void ToSpreadModes(WrapMode2 mode, out SpreadMode modeX, out SpreadMode modeY)
    {
        // Values not listed below leave both axes at Repeat.
        modeX = SpreadMode.Repeat;
        modeY = SpreadMode.Repeat;
        switch (mode)
        {
            case WrapMode2.Tile:
                modeX = SpreadMode.Repeat;
                modeY = SpreadMode.Repeat;
                return;
            case WrapMode2.TileFlipX:
                modeX = SpreadMode.Mirror;
                modeY = SpreadMode.Repeat;
                return;
            case WrapMode2.TileFlipY:
                modeX = SpreadMode.Repeat;
                modeY = SpreadMode.Mirror;
                return;
            case WrapMode2.TileFlipXY:
                modeX = SpreadMode.Mirror;
                modeY = SpreadMode.Mirror;
                return;
            case WrapMode2.Clamp:
                modeX = SpreadMode.Decal;
                modeY = SpreadMode.Decal;
                return;
        }
    }

    /// <summary>
    /// One spread mode must cover both axes, so every flip variant becomes Mirror. Unlisted values
    /// give Repeat.
    /// </summary>
    private static SpreadMode ToSpreadMode(WrapMode2 mode)
    {
        SpreadMode result = SpreadMode.Repeat;
        switch (mode)
        {
            case WrapMode2.Tile:
                result = SpreadMode.Repeat;
                break;
            case WrapMode2.TileFlipX:
            case WrapMode2.TileFlipY:
            case WrapMode2.TileFlipXY:
                result = SpreadMode.Mirror;
                break;
            case WrapMode2.Clamp:
                result = SpreadMode.Decal;
                break;
        }
        return result;
    }

    private static Color3[] CreateBuffers(Color2[] colors)
    {
        return Array.ConvertAll<Color2, Color3>(colors, CreateBuffer);
    }

    private static CmykChannel ToCmykChannel(FontSize channel)
    {
        switch (channel)
        {
            case FontSize.ChannelY:
                return CmykChannel.Yellow;
            case FontSize.ChannelK:
                return CmykChannel.Black;
            case FontSize.ChannelC:
                return CmykChannel.Cyan;
            case FontSize.ChannelM:
                return CmykChannel.Magenta;
            default:
                // An unknown channel is reported but not thrown; Cyan is used in its place.
                ErrorReporter.ReportError(ResourceStrings2.GetString(-923564126));
                return CmykChannel.Cyan;
        }
    }

    private static AffineMatrix3 ToAffineMatrix(AffineMatrix8 source)
    {
        AffineMatrix3 matrix = new AffineMatrix3();
        GeometryConverter.Convert(source, matrix);
        return matrix;
    }

    private static MatrixFlagKind ToMatrixFlag(BlendMode2 mode)
    {
        switch (mode)
        {
            case BlendMode2.AltGrays:
                return MatrixFlagKind.AltGrays;
            case BlendMode2.Default:
                return MatrixFlagKind.Default;
            case BlendMode2.SkipGrays:
                return MatrixFlagKind.SkipGrays;
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923564146));
        }
    }

    /// <summary>
    /// Every listed flag is either set or cleared in the layout's format flags to match the input.
    /// Bits not listed here are kept.
    /// </summary>
    private static void ApplyFormatFlags(TextFlags flags, TextLayout3 layout)
    {
        if ((flags & TextFlags.NoWrap) != 0)
        {
            layout.SetDigitSubstitution(layout.GetDigitSubstitution() | LayoutFormatFlags.NoWrap);
        }
        else
        {
            layout.SetDigitSubstitution(layout.GetDigitSubstitution() & ~LayoutFormatFlags.NoWrap);
        }
        if ((flags & TextFlags.NoClip) != 0)
        {
            layout.SetDigitSubstitution(layout.GetDigitSubstitution() | LayoutFormatFlags.NoClip);
        }
        else
        {
            layout.SetDigitSubstitution(layout.GetDigitSubstitution() & ~LayoutFormatFlags.NoClip);
        }
        if ((flags & TextFlags.DirectionRightToLeft) != 0)
        {
            layout.SetDigitSubstitution(layout.GetDigitSubstitution() | LayoutFormatFlags.DirectionRightToLeft);
        }
        else
        {
            layout.SetDigitSubstitution(layout.GetDigitSubstitution() & ~LayoutFormatFlags.DirectionRightToLeft);
        }
        if ((flags & TextFlags.DirectionVertical) != 0)
        {
            layout.SetDigitSubstitution(layout.GetDigitSubstitution() | LayoutFormatFlags.DirectionVertical);
        }
        else
        {
            layout.SetDigitSubstitution(layout.GetDigitSubstitution() & ~LayoutFormatFlags.DirectionVertical);
        }
        if ((flags & TextFlags.DisplayFormatControl) != 0)
        {
            layout.SetDigitSubstitution(layout.GetDigitSubstitution() | LayoutFormatFlags.DisplayFormatControl);
        }
        else
        {
            layout.SetDigitSubstitution(layout.GetDigitSubstitution() & ~LayoutFormatFlags.DisplayFormatControl);
        }
        if ((flags & TextFlags.FitBlackBox) != 0)
        {
            layout.SetDigitSubstitution(layout.GetDigitSubstitution() | LayoutFormatFlags.FitBlackBox);
        }
        else
        {
            layout.SetDigitSubstitution(layout.GetDigitSubstitution() & ~LayoutFormatFlags.FitBlackBox);
        }
        if ((flags & TextFlags.LineLimit) != 0)
        {
            layout.SetDigitSubstitution(layout.GetDigitSubstitution() | LayoutFormatFlags.LineLimit);
        }
        else
        {
            layout.SetDigitSubstitution(layout.GetDigitSubstitution() & ~LayoutFormatFlags.LineLimit);
        }
        if ((flags & TextFlags.MeasureTrailingSpaces) != 0)
        {
            layout.SetDigitSubstitution(layout.GetDigitSubstitution() | LayoutFormatFlags.MeasureTrailingSpaces);
        }
        else
        {
            layout.SetDigitSubstitution(layout.GetDigitSubstitution() & ~LayoutFormatFlags.MeasureTrailingSpaces);
        }
        if ((flags & TextFlags.NoFontFallback) != 0)
        {
            layout.SetDigitSubstitution(layout.GetDigitSubstitution() | LayoutFormatFlags.NoFontFallback);
            // This return only skips the clear below, because the bit has just been set.
            return;
        }
        layout.SetDigitSubstitution(layout.GetDigitSubstitution() & ~LayoutFormatFlags.NoFontFallback);
    }

    private static HatchPattern ToHatchPattern(HatchStyle2 style)
    {
        return (HatchPattern)style;
    }

    /// <summary>
    /// A null path gives a null offset, which the dash pattern receives unchanged.
    /// </summary>
    private static float? ScaleTop(PathGeometry2 path, float scale)
    {
        if (path == null)
        {
            return null;
        }
        return path.GetBounds().Top * scale;
    }
}
