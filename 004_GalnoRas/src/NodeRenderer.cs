/*
 * Draws a tree of drawing elements onto a GDI+ Graphics surface by acting as a visitor. A render
 * call switches the surface to points at scale 1, applies any optional quality settings, walks the
 * node, then restores everything. Each visited group, shape or text pushes its own transform and
 * clip onto stacks and pops them when done, so the surface state nests with the tree. Text is
 * drawn as a plain string, one character at a time, or glyph by glyph from shaping runs. Images
 * are decoded from bytes or resolved as metafiles. Helper methods map page units to points and fit
 * or scale a node into a target area.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

[Metadata("Manual by design.")]
internal sealed class NodeRenderer : ContentWriterBase
{
    /// <summary>
    /// Surface of the current render; it is set at the start of RenderNodeToGraphics and read by
    /// every visit method, so visits only work during a render.
    /// </summary>
    private Graphics graphics;
    private readonly IProcessor errorSink;
    private readonly FieldState state;
    private readonly ImageLayoutBuilder layoutBuilder;
    /// <summary>
    /// Created and disposed around each traversal and reset to null afterwards; text fonts are
    /// created through it.
    /// </summary>
    private PrivateFontLoader fontLoader;
    /// <summary>
    /// Set after the first plain-text fill and never reset, so the warm-up draw happens once per
    /// renderer instance.
    /// </summary>
    private bool gdiInitialized;
    /// <summary>
    /// Static, so all renderers share it; ApplySettings may replace it, and the replacement stays
    /// until the captured value is applied back.
    /// </summary>
    private static StringFormat stringFormat;
    private readonly RenderSettings settings;

    /// <summary>
    /// Saved transforms and clips for nested elements; each Push must be matched by a Pop with the
    /// same flags to keep the stacks in step.
    /// </summary>
    private readonly Stack<Matrix> transforms = new Stack<Matrix>();
    private readonly Stack<Region> clips = new Stack<Region>();
    private readonly ElementStack elementStack = new ElementStack();
    /// <summary>
    /// Anything whose transformed bounds are not fully inside this fixed rectangle is skipped by
    /// IsOutside.
    /// </summary>
    private readonly RectangleF maxBounds = RectangleF.FromLTRB(-1073741824, -1073741824, 1073742000, 1073742000);

    public NodeRenderer(IProcessor onError, FieldState reader, RenderSettings settings)
    {
        // A null sink is replaced so warnings can be logged without null checks.
        this.errorSink = onError ?? NullEventSink.Instance;
        this.state = reader;
        this.layoutBuilder = new ImageLayoutBuilder(state, null);
        this.settings = settings;
        // The element stack tracks the current element during traversal; DrawImage passes its top
        // element to metafile resolution.
        this.AddVisitor(elementStack);
    }

    static NodeRenderer()
    {
        // Starts from the typographic format so GDI+ adds no extra padding, and additionally
        // measures trailing spaces.
        stringFormat = new StringFormat(StringFormat.GenericTypographic);
        stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
    }

    /// <summary>
    /// Renders node into specified graphics.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="graphics">Graphics surface.</param>
    public void RenderNode(DrawingElement2 node, Graphics2 graphics)
    {
        if (node == null) throw new ArgumentNullException("node");
        if (graphics == null) throw new ArgumentNullException("graphics");

        // Unwraps the wrapper to its native Graphics and delegates.
        this.RenderNodeToGraphics(node, graphics.GetGraphics());
    }

    /// <summary>
    /// Renders node into specified graphics.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="graphics">Graphics surface.</param>
    public void RenderNodeToGraphics(DrawingElement2 node, Graphics graphics)
    {
        if (node == null) throw new ArgumentNullException("node");
        if (graphics == null) throw new ArgumentNullException("graphics");

        // On Linux the node tree is first rewritten by TransformStackVisitor before drawing.
        if (PlatformUtils.IsLinux())
            node = TransformStackVisitor.Transform(node, state);

        // make sure gdi+ always uses points
        var oldPageUnit = graphics.PageUnit;
        graphics.PageUnit = GraphicsUnit.Point;

        var oldPageScale = graphics.PageScale;
        // With point units at scale 1, one node unit is one point; both values are restored in the
        // finally block.
        graphics.PageScale = 1;

        this.graphics = graphics;

        // Applies the configured settings and returns the previous values, or null when there is
        // nothing to set, in which case the restore below does nothing.
        var oldSettings = CaptureSettings(this.graphics, settings);

        try
        {
            // Fonts loaded during this traversal live only until the visitor returns.
            using (this.fontLoader = new PrivateFontLoader())
                node.Accept(this.GetVisitor());
        }
        finally
        {
            this.fontLoader = null;

            graphics.PageScale = oldPageScale;
            graphics.PageUnit = oldPageUnit;

            // restore settings
            ApplySettings(this.graphics, oldSettings);
        }
    }

    /// <summary>
    /// Renders node into bitmap and returns its size.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="size">Size of node.</param>
    /// <param name="graphics">Helper graphics.</param>
    /// <param name="x">Origin X.</param>
    /// <param name="y">Origin Y.</param>
    /// <param name="scale">Scale factor.</param>
    public SizeF RenderScaledSize(DrawingElement2 node, SizeF size, Graphics graphics, float x, float y, float scale)
    {
        if (node == null) throw new ArgumentNullException("node");
        if (graphics == null) throw new ArgumentNullException("graphics");
        if (scale <= 0) throw new ArgumentOutOfRangeException("scale");

        // Builds a device-space matrix from the current transform with its origin moved to (x, y),
        // then prepends the scale so node coordinates are scaled before the translation.
        using (var bitmapSpaceMatrix = CreateDeviceMatrix(graphics, x, y))
        {
            bitmapSpaceMatrix.Scale(scale, scale, MatrixOrder.Prepend);

            var formerMatrix = graphics.Transform;
            try
            {
                graphics.Transform = bitmapSpaceMatrix;
                RenderNodeToGraphics(node, graphics);
                // Puts the caller's transform back; the saved matrix is a copy and is disposed in
                // the finally block.
                graphics.Transform = formerMatrix;
            }
            finally
            {
                formerMatrix?.Dispose();
            }
        }
        // Converts the given size using the caller's page unit and scale, then multiplies it by
        // scale; with Point units, page scale 1, size 100x50 and scale 2, the result is 200x100.
        var sizeInGraphicsUnits = ToGraphicsUnits(size.ToPointF(), graphics);
        return new SizeF(sizeInGraphicsUnits.X * scale, sizeInGraphicsUnits.Y * scale);
    }

    /// <summary>
    /// Renders node into bitmap with maximized size and returns actually used scaling.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="size">Size of node.</param>
    /// <param name="helperGraphics">Helper graphics.</param>
    /// <param name="x">Origin X.</param>
    /// <param name="y">Origin Y.</param>
    /// <param name="width">Bitmap width.</param>
    /// <param name="height">Bitmap height.</param>
    /// <returns>Actually used scale.</returns>
    /// <remarks>Maximized size means that node will be sized to fit bitmap either be width or
    /// by height.</remarks>
    public float FitScaleToNode(DrawingElement2 node, SizeF size, Graphics helperGraphics, float x, float y, float width, float height)
    {
        if (node == null) throw new ArgumentNullException("node");
        if (helperGraphics == null) throw new ArgumentNullException("graphics");
        if (width <= 0) throw new ArgumentOutOfRangeException("width");
        if (height <= 0) throw new ArgumentOutOfRangeException("height");

        // Target area in device units, so the zoom compares like with like.
        var deviceBounds = ToDeviceUnits(new PointF(width, height), helperGraphics);

        // determine the horizontal and vertical zoom factor
        var idealHorizontalZoom = deviceBounds.X / size.Width;
        // Example: device bounds of 200x100 and a node size of 50x50 give 4 and 2; the smaller
        // value, 2, is applied to both axes so the whole node fits.
        var idealVerticalZoom = deviceBounds.Y / size.Height;

        // take the smaller zoom as resulting zoom thus maximizing the size of the result
        var zoom = Math.Min(idealHorizontalZoom, idealVerticalZoom);

        using (var m = CreateDeviceMatrix(helperGraphics, x, y))
        {
            m.Scale(zoom, zoom, MatrixOrder.Prepend);

            var oldTransform = helperGraphics.Transform;
            try
            {
                helperGraphics.Transform = m;

                RenderNodeToGraphics(node, helperGraphics);

                // restore old transform
                helperGraphics.Transform = oldTransform;
            }
            finally
            {
                oldTransform?.Dispose();
            }
        }

        return zoom;
    }

    /// <summary>
    /// Keeps the rotation and scale part of the current transform, replaces its offset with that
    /// offset converted to device units, and prepends a translation to (x, y), also in device
    /// units. The temporary copy of the transform is disposed; the returned matrix belongs to the
    /// caller.
    /// </summary>
    private static Matrix CreateDeviceMatrix(Graphics graphics, float x, float y)
    {
        using (var rt = graphics.Transform)
        {
            var origin = ToDeviceUnits(new PointF(rt.OffsetX, rt.OffsetY), graphics);
            var elements = rt.Elements;

            var m = new Matrix(
                elements[0], elements[1], elements[2], elements[3], origin.X, origin.Y);

            var target = ToDeviceUnits(new PointF(x, y), graphics);
            m.Translate(target.X, target.Y, MatrixOrder.Prepend);

            return m;
        }
    }

    /// <summary>
    /// Converts the specified unit to a device units.
    /// </summary>
    /// <param name="a">Pair of coordinates in graphics units.</param>
    /// <param name="b">Graphics context.</param>
    private static PointF ToDeviceUnits(PointF a, Graphics b)
    {
        // World and Point need no conversion; the other units are converted to points, and then
        // both coordinates are multiplied by the page scale.
        switch (b.PageUnit)
        {
            case GraphicsUnit.World:
            case GraphicsUnit.Point:
                break;

            case GraphicsUnit.Inch:
                a.X = (float)UnitConverter5.InchesToPoints(a.X);
                a.Y = (float)UnitConverter5.InchesToPoints(a.Y);
                break;

            case GraphicsUnit.Millimeter:
                a.X = (float)UnitConverter5.MillimetersToPoints(a.X);
                a.Y = (float)UnitConverter5.MillimetersToPoints(a.Y);
                break;

            case GraphicsUnit.Pixel:
                a.X = (float)UnitConverter5.PixelsToPoints(a.X, b.DpiX);
                a.Y = (float)UnitConverter5.PixelsToPoints(a.Y, b.DpiY);
                break;

            case GraphicsUnit.Display:
                // At 300 dpi or more in both directions, Display units are converted at a fixed
                // 100 per inch instead of the device resolution.
                if (b.DpiX >= 300 && b.DpiY >= 300)
                {
                    // convert to display inches
                    a.X = (float)UnitConverter5.PixelsToPoints(a.X, 100);
                    a.Y = (float)UnitConverter5.PixelsToPoints(a.Y, 100);
                }
                else
                {
                    a.X = (float)UnitConverter5.PixelsToPoints(a.X, b.DpiX);
                    a.Y = (float)UnitConverter5.PixelsToPoints(a.Y, b.DpiY);
                }
                break;

            case GraphicsUnit.Document:
                // Document units are converted at a fixed resolution of 300.
                a.X = (float)UnitConverter5.PixelsToPoints(a.X, 300);
                a.Y = (float)UnitConverter5.PixelsToPoints(a.Y, 300);
                break;

            default:
                // Any other unit stops the render with an exception.
                throw new InvalidOperationException("Unknown graphics unit.");
        }

        return new PointF(a.X * b.PageScale, a.Y * b.PageScale);
    }

    /// <summary>
    /// Converts the specified unit to a graphics units.
    /// </summary>
    /// <param name="a">Pair of coordinates in device units.</param>
    /// <param name="b">Graphics context.</param>
    private static PointF ToGraphicsUnits(PointF a, Graphics b)
    {
        // Inverts ToDeviceUnits by dividing by the device size of one unit; with Point units and
        // page scale 2, one unit is 2 device units, so (10, 10) becomes (5, 5).
        var conv = ToDeviceUnits(new PointF(1, 1), b);
        return new PointF(a.X / conv.X, a.Y / conv.Y);
    }

    public override void Visit(StyledText text)
    {
        // The font size serves as the extent to test; text that collapses below the threshold
        // under the current transform is skipped before anything is pushed.
        if (!IsVisible(text.GetFont().GetFontSize(), text.Format()))
            return;
        if (text.GetFillColor() == ArgbColor3.Empty && text.GetOutlineColor() == ArgbColor3.Empty)
            // no color
            return;

        // Pushed before the bounds test so the test uses the text's own transform; the early
        // return below must pop it again.
        PushText(text);

        if (IsOutside(text.GetBounds()))
        {
            PopText(text);
            return;
        }

        // calc origin
        var origin = GetTextOrigin(text);

        // Synthetic italic adds a further transform on top of the pushed one; PopText undoes it
        // when it restores the saved transform.
        if (text.GetFont().IsSyntheticItalic())
        {
            using (var matrix = MatrixSerializer.ToMatrix(text.BuildTransform()))
                graphics.MultiplyTransform(matrix, MatrixOrder.Prepend);
        }

        // get font used for drawing
        using (var font = FontFactory.CreateFont(text.GetFont(), fontLoader))
        {
            // check font name is ok
            if (!TextUtilities.EqualsIgnoreCase(font.Name, text.GetFont().GetFamilyName()))
                ReportFontSubstitution(font, text.GetFont());

            // Text without shaping runs is drawn as a string from the computed top-left origin;
            // text with runs places glyphs from the text's location.
            if (text.GetRuns() == null)
                DrawPlainText(text, origin, font);
            else
                DrawShapedText(text, font);
        }

        PopText(text);
    }

    /// <summary>
    /// The fill draws all runs in one GdiTextRenderer call; the outline is built glyph by glyph
    /// from outlines supplied by FontMapper and stroked with the outline pen.
    /// </summary>
    private void DrawShapedText(StyledText text, Font font)
    {
        // render text foreground
        if (text.GetFillColor() != ArgbColor3.Empty)
        {
            using (var brush = BrushConverter.ConvertBrush(new TargetHolder(text.GetFillColor())))
            {
                GdiTextRenderer.DrawString(graphics, font, brush, text.GetFont(), text.GetRuns(), text.GetLocation());
            }
        }

        // render outline
        if (text.GetOutlineColor() != ArgbColor3.Empty)
        {
            var face = new FontMapper(text.GetFont(), text.GetRuns(), false, false, errorSink);
            using (var outline = DashPenFactory.CreatePen(new Pen2(text.GetOutlineColor())))
            {
                var point = text.GetLocation();

                foreach (var span in text.GetRuns())
                {
                    foreach (var glyph in span.GetParts())
                    {
                        // Each glyph's origin adds its offset to the running X and subtracts its
                        // stride from Y; the running point then advances by the glyph's priority
                        // value, all converted through GetCharOffset.
                        var glyphOrigin = new PointF(point.X + text.GetFont().GetCharOffset(glyph.GetOffset()), point.Y - text.GetFont().GetCharOffset(glyph.GetStride()));
                        point = new PointF(point.X + text.GetFont().GetCharOffset(glyph.GetPriority()), point.Y);

                        // create geometry of the glyph
                        var glyphFace = face.GetEntry(glyph.GetIdentifier());
                        // Moves the glyph outline to its origin with a pure translation before
                        // converting it to a path.
                        glyphFace.ApplyTransform(new TransformMatrix(1, 0, 0, 1, glyphOrigin.X, glyphOrigin.Y));

                        using (var glyphPath = PathBuilder3.ToGraphicsPath(glyphFace.GetGeometry()))
                            graphics.DrawPath(outline, glyphPath);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fill and outline are independent: both, one or neither is drawn, depending on which colors
    /// are set.
    /// </summary>
    private void DrawPlainText(StyledText text, PointF point, Font font)
    {
        // render foreground
        if (text.GetFillColor() != ArgbColor3.Empty)
        {
            // Runs the one-time warm-up before the first string fill.
            EnsureGdiInitialized();

            using (var brush = BrushConverter.ConvertBrush(new TargetHolder(text.GetFillColor())))
            {
                // Some fonts are drawn one code point at a time, so each character is placed using
                // the styled font's glyph widths.
                if (NeedsPerCharacterRendering(text.GetFont()))
                {
                    DrawCharacters(text, point, font, brush);
                }
                else
                {
                    graphics.DrawString(text.GetNormalizedText(), font, brush, point, stringFormat);
                }
            }
        }

        // render outline
        if (text.GetOutlineColor() != ArgbColor3.Empty)
        {
            using (var path = new GraphicsPath())
            {
                if (NeedsPerCharacterRendering(text.GetFont()))
                    AddCharacters(path, text, point, font);
                else
                    path.AddString(text.GetText(), font.FontFamily, (int)font.Style, text.GetFont().GetFontSize(), point, stringFormat);

                using (var pen = DashPenFactory.CreatePen(new Pen2(text.GetOutlineColor())))
                    graphics.DrawPath(pen, path);
            }
        }
    }

    /// <summary>
    /// Checks whether a square with sides of length width keeps a non-zero extent after the current
    /// transform combined with lines; zero or negative width is invisible at once.
    /// </summary>
    private bool IsVisible(float width, TransformMatrix lines)
    {
        if (width <= 0)
            return false;

        using (var m = graphics.Transform)
        {
            var rt = MatrixSerializer.FromMatrix(m);
            if (lines != null)
                rt.Multiply(lines, MatrixOrder.Prepend);

            // Without rotation, scaling alone decides: size 12 with a horizontal scale of 0.0005
            // gives 0.006, below the 0.01 threshold, so the text is skipped.
            if (FloatComparer.IsZero(rt.GetM12()) && FloatComparer.IsZero(rt.GetM21()))
            {
                // no rotation
                return IsNonZero(width * rt.GetM11()) && IsNonZero(width * rt.GetM22());
            }

            // rotated check corners
            var corners = rt.GetTransformedCorners(new RectangleF(0, 0, width, width));
            // With rotation or skew, the lengths of two adjacent edges of the transformed square
            // are tested instead.
            return IsNonZero(GeometryHelpers.GetDistance(corners[0], corners[1])) && IsNonZero(GeometryHelpers.GetDistance(corners[0], corners[3]));
        }
    }

    private static bool IsNonZero(float a)
    {
        // Compares the magnitude, so negative scales from mirroring count the same as positive
        // ones.
        return Math.Abs(a) > 0.01f;
    }

    private void ReportFontSubstitution(Font a, SizedFont b)
    {
        // Logs a warning naming the requested family and the one GDI+ actually used; rendering
        // continues with the substitute.
        errorSink.Log(LogLevel3.Warning, LogCategory.Fonts, "GDI+ can't load '{0}' font. Using '{1}' font instead.", b.GetFontFile().GetFamilyName(), a.Name);
    }

    /// <summary>
    /// Draws a single transparent character under an identity transform once, and restores the
    /// caller's transform even if the draw throws.
    /// </summary>
    private void EnsureGdiInitialized()
    {
        if (gdiInitialized)
            return;

        var matrix = graphics.Transform;
        graphics.Transform = new Matrix();
        try
        {
            using (var f = new Font("Times New Roman", 10, GraphicsUnit.Point))
                graphics.DrawString(".", f, Brushes.Transparent, 0, 0);
        }
        finally
        {
            graphics.Transform = matrix;
        }

        gdiInitialized = true;
    }

    /// <summary>
    /// Per-character drawing is chosen for one named family, compared case-insensitively, and for
    /// fonts with synthetic bold.
    /// </summary>
    private static bool NeedsPerCharacterRendering(SizedFont a)
    {
        if (TextUtilities.EqualsIgnoreCase(a.GetFamilyName(), "Microsoft Sans Serif"))
            return true;
        if (a.IsSyntheticBold())
            return true;
        return false;
    }

    /// <summary>
    /// Moves the drawing point right by each code point's glyph width from the styled font, so
    /// spacing follows that font's metrics.
    /// </summary>
    private void DrawCharacters(StyledText text, PointF point, Font font, Brush brush)
    {
        foreach (var codePoint in new CodePointEnumerator(text.GetText()))
        {
            graphics.DrawString(CodePoints.FromCodePoint(codePoint), font, brush, point, stringFormat);
            point = point + new SizeF(text.GetFont().GetGlyphWidth(codePoint), 0);
        }
    }

    /// <summary>
    /// Path counterpart of DrawCharacters, with the same per-code-point advance.
    /// </summary>
    private static void AddCharacters(GraphicsPath path, StyledText text, PointF point, Font font)
    {
        foreach (var codePoint in new CodePointEnumerator(text.GetText()))
        {
            path.AddString(CodePoints.FromCodePoint(codePoint), font.FontFamily, (int)font.Style, text.GetFont().GetFontSize(), point, stringFormat);
            point = point + new SizeF(text.GetFont().GetGlyphWidth(codePoint), 0);
        }
    }

    /// <summary>
    /// Returns the text location with Y moved up by the font's ascent at the font size, which gives
    /// the top-left point that DrawString draws from.
    /// </summary>
    private static PointF GetTextOrigin(StyledText text)
    {
        var font = text.GetFont().GetFontFile();
        var origin = text.GetLocation();
        var top = origin.Y - font.ToDesignUnits(font.GetMetricAscent(), text.GetFont().GetFontSize());

        if (text.GetFont().GetFamilyName() == "Cambria Math")
        {
            // For one named family on systems older than Windows 7, top becomes -(size + 2*ascent
            // - descent), independent of the location's Y; size 10, ascent 8 and descent 2 give
            // -24.
            if (!PlatformUtils.IsWindows7OrLater())
            {
                // use typographic ascent
                top = -(text.GetFont().GetFontSize() + text.GetFont().GetAscent() * 2 - text.GetFont().GetDescent());
            }
        }

        origin = text.GetLocation();
        return new PointF(origin.X, top);
    }

    /// <summary>
    /// Groups push their transform and clip on entry and restore them in Leave, so their children
    /// draw inside them.
    /// </summary>
    public override void Visit(CloneableNode entry)
    {
        Push(entry);
    }

    public override void Leave(CloneableNode entry)
    {
        Pop(entry);
    }

    public override void Visit(AnnotationShape entry)
    {
        Brush brush;
        // Pushed and popped within this visit, so the shape's transform and clip do not reach its
        // siblings.
        Push(entry);

        using (var path = PathBuilder3.ToGraphicsPath(entry.GetGeometry()))
        {
            RectangleF path_bounds = path.GetBounds();
            // A shape whose path bounds fall outside the limit rectangle under the current
            // transform draws nothing, but it still pops.
            if (!IsOutside(path_bounds))
            {
                // A missing fill or a degenerate linear gradient is skipped; the brush is disposed
                // even if filling throws.
                if (entry.GetFill() != null && !IsDegenerateBrush(entry.GetFill()))
                {
                    brush = BrushConverter.ConvertBrush(entry.GetFill());

                    try
                    {
                        graphics.FillPath(brush, path);
                    }
                    finally
                    {
                        brush?.Dispose();
                    }
                }

                if (entry.GetStyle() != null && !IsDegenerateBrush(entry.GetStyle().Brush()))
                {
                    using (var pen = DashPenFactory.CreatePen(entry.GetStyle()))
                    {
                        // A custom dash on a path whose second point is a Bezier point becomes
                        // solid when the first dash length times the pen width is below 0.001, for
                        // example 0.0005 times width 1.
                        if (pen.DashStyle == DashStyle.Custom && path.PathTypes[1] == (byte)PathPointType.Bezier)
                        {
                            if (pen.DashPattern[0] * pen.Width < 0.001f)
                                pen.DashStyle = DashStyle.Solid;
                        }
                        graphics.DrawPath(pen, path);
                    }
                }
            }
        }

        Pop(entry);
    }

    public override void Visit(DrawingShape node)
    {
        // Images outside the limits are skipped without pushing anything.
        if (IsOutside(node.Bounds()))
            return;

        try
        {
            DrawImage(node);
        }
        catch
        {
            // If drawing fails, it is tried once more with a duplicate of the node; a second
            // failure propagates.
            DrawImage(DrawingShape.Duplicate(node));
        }
    }

    private void DrawImage(DrawingShape node)
    {
        // Metafiles are resolved through the visitor only when the state allows the content kind
        // and has a source; otherwise they fall through to bitmap decoding.
        if (ImageDecoder.IsMetafile(node.GetKind()) && this.state.IsContentKindAllowed() && this.state.GetSource() != null)
        {
            node.Resolve(GetVisitor(), this.layoutBuilder, this.elementStack.PeekCurrent());
            return;
        }

        // Works on a clone so applying children does not change the visited node.
        var image = (DrawingShape)node.Clone();
        ItemsVisitor.ApplyToCollection(image, image.Children());
        using (var nativeImage = Image.FromStream(new MemoryStream(image.Data())))
        {
            var style = image.Style();
            var unit = GraphicsUnit.Pixel;
            var source = nativeImage.GetBounds(ref unit);
            var dest = image.Bounds();
            // Gives the destination as three points (upper-left, upper-right and lower-left
            // corners), the form GDI+ DrawImage takes for a parallelogram.
            var origin = new[] { dest.Location, new PointF(dest.X + dest.Width, dest.Y), new PointF(dest.X, dest.Y + dest.Height) };
            // A non-empty relative style crops the source rectangle, which is in pixels.
            if (!RelativeBounds.IsZeroOrNull(style))
                source = style.ApplyToRectangleF(source);
            using (var attrs = new ImageAttributes())
            {
                // && binds before ||, so wrapping is set when settings exist and are enabled, or
                // when the bitmap is tiny compared to its frame.
                if (this.settings != null && this.settings.GetIsEnabled() || NeedsTileWrap(nativeImage.Size, node.Size().ToSize()))
                    attrs.SetWrapMode(WrapMode.TileFlipXY);

                graphics.DrawImage(nativeImage, origin, source, unit, attrs);
            }
        }
    }

    /// <summary>
    /// True when a side of the bitmap is at most 10 pixels and smaller than the frame's side; a 1x1
    /// bitmap drawn into a 100x100 frame qualifies.
    /// </summary>
    private bool NeedsTileWrap(Size bitmapSize, Size frameSize)
    {
        return (bitmapSize.Height <= 10 && bitmapSize.Height < frameSize.Height) ||
               (bitmapSize.Width <= 10 && bitmapSize.Width < frameSize.Width);
    }

    /// <summary>
    /// Only linear gradients narrower than 0.01 count as degenerate; null and other brush kinds do
    /// not.
    /// </summary>
    private bool IsDegenerateBrush(Brush2 brush)
    {
        if (brush != null && brush.GetKind() == BrushKind.LinearGradient)
        {
            if (((BoundedElement2)brush).GetBounds().Width < 0.01f) return true;
        }
        return false;
    }

    /// <summary>
    /// Pushes the transform when the entry has non-empty content and the clip when it has nested
    /// content, matching Pop(IAxcProvider).
    /// </summary>
    private void Push(IAxcProvider entry)
    {
        Push(entry, EmptyChecks.HasNonEmptyContent(entry), EmptyChecks.HasNestedContent(entry));
    }

    /// <summary>
    /// Text always pushes its transform; whether it pushes a clip still depends on nested content.
    /// </summary>
    private void PushText(StyledText entry)
    {
        Push(entry, true, EmptyChecks.HasNestedContent(entry));
    }

    private void PopText(StyledText entry)
    {
        Pop(true, EmptyChecks.HasNestedContent(entry));
    }

    /// <summary>
    /// Saves the current transform and prepends the entry's format (identity when null), then saves
    /// the old clip and intersects it with the entry's target path.
    /// </summary>
    private void Push(IAxcProvider entry, bool transform, bool clip)
    {
        if (transform)
        {
            transforms.Push(graphics.Transform);

            using (var m = MatrixSerializer.ToMatrix(entry.Format() == null ? new TransformMatrix() : entry.Format()))
            {
                graphics.MultiplyTransform(m, MatrixOrder.Prepend);
            }
        }

        if (clip)
        {
            clips.Push(graphics.Clip);
            using (var p = PathBuilder3.ToGraphicsPath(entry.Target()))
                graphics.SetClip(p, CombineMode.Intersect);
        }
    }

    private void Pop(IAxcProvider entry)
    {
        Pop(EmptyChecks.HasNonEmptyContent(entry), EmptyChecks.HasNestedContent(entry));
    }

    /// <summary>
    /// Restores in the reverse order of Push, clip first and then transform; each popped object is
    /// disposed after it is assigned.
    /// </summary>
    private void Pop(bool transform, bool clip)
    {
        if (clip)
        {
            using (var r = clips.Pop())
                graphics.Clip = r;
        }
        if (transform)
        {
            using (var m = transforms.Pop())
                graphics.Transform = m;
        }
    }

    /// <summary>
    /// Maps the bounds through the current transform and returns true unless the result lies fully
    /// inside maxBounds.
    /// </summary>
    private bool IsOutside(RectangleF bounds)
    {
        using (var m = graphics.Transform)
            bounds = MatrixSerializer.FromMatrix(m).TransformBounds(bounds);
        return !maxBounds.Contains(bounds);
    }

    /// <summary>
    /// Applies only the values present in settings; a non-null string format replaces the shared
    /// static one.
    /// </summary>
    private static void ApplySettings(Graphics graphics, RenderSettings settings)
    {
        if (settings == null || !settings.HasAnySetting())
            return;

        if (settings.GetCompositingMode().HasValue)
            graphics.CompositingMode = settings.GetCompositingMode().Value;
        if (settings.GetCompositingQuality().HasValue)
            graphics.CompositingQuality = settings.GetCompositingQuality().Value;
        if (settings.GetInterpolationMode().HasValue)
            graphics.InterpolationMode = settings.GetInterpolationMode().Value;
        if (settings.GetSmoothingMode().HasValue)
            graphics.SmoothingMode = settings.GetSmoothingMode().Value;
        if (settings.GetTextRenderingHint().HasValue)
            graphics.TextRenderingHint = settings.GetTextRenderingHint().Value;
        if (settings.GetStringFormat() != null)
            stringFormat = settings.GetStringFormat();
    }

    /// <summary>
    /// Returns null when there is nothing to apply; otherwise records the surface's current values
    /// and the shared string format, then applies the new settings.
    /// </summary>
    private static RenderSettings CaptureSettings(Graphics graphics, RenderSettings settings)
    {
        if (settings == null || !settings.HasAnySetting())
            return null;

        var oldSettings = new RenderSettings();
        oldSettings.SetCompositingMode(graphics.CompositingMode);
        oldSettings.SetCompositingMode(graphics.CompositingQuality);
        oldSettings.SetCompositingMode(graphics.InterpolationMode);
        oldSettings.SetCompositingMode(graphics.SmoothingMode);
        oldSettings.SetCompositingMode(graphics.TextRenderingHint);
        oldSettings.SetStringFormat(stringFormat);

        ApplySettings(graphics, settings);

        return oldSettings;
    }
}
