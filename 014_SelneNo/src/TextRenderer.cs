/*
 * Renders text shapes into a PSD image in one of two ways. Right-to-left text is drawn with GDI+
 * onto a bitmap that becomes a raster layer. Other text becomes an editable text layer with font,
 * stroke, color and transform settings. DrawText brackets both paths with PushState and PopState
 * on the clip builder, since each path reads that builder's stack of transform matrices. The
 * renderer's typographic StringFormat is cloned for each rasterized shape, so right-to-left
 * changes never touch the shared one.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class TextRenderer
{
    private readonly ClipPathBuilder clipBuilder;
    private readonly StringFormat format;

    public TextRenderer(ClipPathBuilder clipBuilder)
    {
        this.clipBuilder = clipBuilder;
        format = new StringFormat(StringFormat.GenericTypographic);
        // Trailing spaces are included when text is measured and laid out.
        format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
    }

    public void DrawText(PsdImage image, TextShape2 shape)
    {
        // State is pushed before drawing and popped after, so both branches read the stack with
        // this shape's state on it.
        clipBuilder.PushState(shape);
        if (shape.IsRightToLeftText)
        {
            AddRasterizedText(image, shape);
        }
        else
        {
            AddTextLayer(image, shape);
        }
        clipBuilder.PopState(shape);
    }

    private void AddTextLayer(PsdImage image, TextShape2 shape)
    {
        // All stacked matrices are combined into one, appended in the order the stack enumerates
        // them.
        TransformMatrix transform = new TransformMatrix();
        foreach (TransformMatrix matrix in clipBuilder.GetStateStack())
        {
            transform.Multiply(matrix, MatrixOrder.Append);
        }

        // The transformed bounds set only the layer's size; its position uses the untransformed X
        // and Y. The size is twice the absolute transformed width and height, so a transformed
        // width of 50.4 makes a 100-pixel-wide layer.
        RectangleF bounds = transform.TransformRectangle(shape.Bounds);
        SelneNo.Rectangle layerBounds = new SelneNo.Rectangle(
            (int)shape.Bounds.X,
            (int)shape.Bounds.Y,
            (int)(Math.Abs(bounds.Width) * 2f),
            (int)(Math.Abs(bounds.Height) * 2f));
        TextLayer layer = image.AddNamedLayer(shape.Text, layerBounds);
        ITreeNodes textData = layer.GetTextData();
        // Settings go on the first run's style, so the new layer's text data must hold at least
        // one run.
        ITextRun run = textData.Items[0];
        ITextStyle style = run.Style;

        // Font settings apply only when a fill brush exists and is not a transparent solid color.
        if (shape.Brush != null
            && (shape.Brush.GetBrushType() != FillType.Solid || ((SolidFill)shape.Brush).GetColor() != ArgbColor.Transparent))
        {
            style.FontName = shape.Font.FamilyName;
            style.FontSize = shape.Font.SizePoints;
            // A combined style such as bold and italic sets each of its flags; unknown bits throw.
            switch (shape.Font.Style)
            {
                case FontStyle.Bold:
                    style.FauxBold = true;
                    break;
                case FontStyle.Italic:
                    style.FauxItalic = true;
                    break;
                case FontStyle.Underline:
                    style.Underline = true;
                    break;
                case FontStyle.Strikeout:
                    style.Strikethrough = true;
                    break;
                case FontStyle.Regular:
                    break;
                default:
                    FontStyle fontStyle = shape.Font.Style;
                    if ((fontStyle & ~(FontStyle.Bold | FontStyle.Italic | FontStyle.Underline | FontStyle.Strikeout)) != 0)
                    {
                        throw new ArgumentOutOfRangeException();
                    }

                    if ((fontStyle & FontStyle.Bold) != 0)
                    {
                        style.FauxBold = true;
                    }

                    if ((fontStyle & FontStyle.Italic) != 0)
                    {
                        style.FauxItalic = true;
                    }

                    if ((fontStyle & FontStyle.Underline) != 0)
                    {
                        style.Underline = true;
                    }

                    if ((fontStyle & FontStyle.Strikeout) != 0)
                    {
                        style.Strikethrough = true;
                    }

                    break;
            }

            // Small caps is the only capitals mode mapped; other modes leave the default.
            if (shape.Font.Capitals == CapitalsMode.SmallCaps)
            {
                style.FontCaps = CapsMode.SmallCaps;
            }
        }

        if (shape.Outline != null && shape.Outline.GetBrush() != null)
        {
            // A transparent solid outline adds no stroke.
            if (shape.Outline.GetBrush().GetBrushType() != FillType.Solid
                || ((SolidFill)shape.Outline.GetBrush()).GetColor() != ArgbColor.Transparent)
            {
                FillType fillType = shape.Outline.GetBrush().GetBrushType();
                FillKind fillKind;
                // Hatch and texture map to pattern strokes, and both gradient types map to
                // gradient strokes; any other fill type throws.
                switch (fillType)
                {
                    case FillType.Solid:
                        fillKind = FillKind.Color;
                        break;
                    case FillType.Hatch:
                    case FillType.Texture:
                        fillKind = FillKind.Pattern;
                        break;
                    case FillType.LinearGradient:
                    case FillType.PathGradient:
                        fillKind = FillKind.Gradient;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                StrokeWrapper stroke = layer.GetBlendingOptions().AddStroke(fillKind);
                // Width is truncated, so 2.9 becomes 2; the stroke sits outside the glyphs.
                stroke.SetSize((int)shape.OutlineWidth);
                stroke.SetPosition(StrokeAlignment.Outside);
                // Built from red, green and blue only, so outline alpha is dropped here and in the
                // solid fill below.
                run.Style.StrokeColor = SelneNo.Color.FromArgb(shape.OutlineColor.GetRed(), shape.OutlineColor.GetGreen(), shape.OutlineColor.GetBlue());

                // Only a solid stroke receives the outline color as its fill; pattern and gradient
                // strokes keep their defaults.
                switch (fillType)
                {
                    case FillType.Hatch:
                    case FillType.Texture:
                    case FillType.LinearGradient:
                    case FillType.PathGradient:
                        break;
                    case FillType.Solid:
                        ((SolidColorFill)stroke.GetFillSettings()).Color = SelneNo.Color.FromArgb(shape.OutlineColor.GetRed(), shape.OutlineColor.GetGreen(), shape.OutlineColor.GetBlue());
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        // ToArgb keeps the fill color's alpha, unlike the stroke colors above.
        run.Style.FillColor = SelneNo.Color.FromArgb(shape.Color.ToArgb());

        // The layer's six-element transform is rebuilt as a matrix, combined with the stacked
        // transform, and written back in M11, M12, M21, M22, M31, M32 order.
        TransformMatrix layerTransform = new TransformMatrix(
            (float)layer.GetTransform()[0],
            (float)layer.GetTransform()[1],
            (float)layer.GetTransform()[2],
            (float)layer.GetTransform()[3],
            (float)layer.GetTransform()[4],
            (float)layer.GetTransform()[5]);
        transform.Multiply(layerTransform);
        layer.GetTransform()[0] = transform.M11;
        layer.GetTransform()[1] = transform.M12;
        layer.GetTransform()[2] = transform.M21;
        layer.GetTransform()[3] = transform.M22;
        layer.GetTransform()[4] = transform.M31;
        layer.GetTransform()[5] = transform.M32;
        textData.Clear();
    }

    private void AddRasterizedText(PsdImage image, TextShape2 shape)
    {
        // Below 0.1 points nothing is drawn and no layer is added.
        if (shape.Font.SizePoints < 0.1f)
        {
            return;
        }

        // Disposed in the finally block whichever way the drawing ends.
        PrivateFontLoader fontLoader = new PrivateFontLoader();
        try
        {
            SizeF size = shape.Size;
            using Bitmap bitmap = new Bitmap((int)size.Width, (int)size.Height);
            // At 96 dpi with points as the page unit, one point is 96/72 pixels, so 12-point text
            // is 16 pixels tall.
            bitmap.SetResolution(96f, 96f);
            bitmap.MakeTransparent();
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.PageUnit = GraphicsUnit.Point;
                graphics.PageScale = 1f;
                // The origin is in points and is mapped through the stacked transforms applied
                // next.
                PointF origin = new PointF(shape.Left, shape.Top);
                ApplyTransforms(graphics);
                // The fill and the outline path share one format, so both use the same direction
                // and alignment.
                using StringFormat textFormat = CreateTextFormat(shape);

                // Fill is drawn only for a present, non-transparent brush, the same test the
                // text-layer path uses.
                if (shape.Brush != null
                    && (shape.Brush.GetBrushType() != FillType.Solid || ((SolidFill)shape.Brush).GetColor() != ArgbColor.Transparent))
                {
                    using (Brush brush = BrushConverter.ToGdiBrush(shape.Brush))
                    using (Font font = FontResolver.GetFont(shape.Font, fontLoader))
                    {
                        graphics.DrawString(shape.Text, font, brush, origin, textFormat);
                    }
                }

                if (shape.Outline != null && shape.Outline.GetBrush() != null)
                {
                    if (shape.Outline.GetBrush().GetBrushType() != FillType.Solid
                        || ((SolidFill)shape.Outline.GetBrush()).GetColor() != ArgbColor.Transparent)
                    {
                        // The outline is traced as a path from the text at the shape's point size
                        // and stroked with a pen built for the current transform. Because it uses
                        // the same origin and format, it lines up with the fill.
                        using (GraphicsPath path = new GraphicsPath())
                        {
                            using (Font font = FontResolver.GetFont(shape.Font, fontLoader))
                            {
                                path.AddString(shape.Text, font.FontFamily, (int)font.Style,
                                    shape.Font.SizePoints, origin, textFormat);
                            }

                            using (Pen pen = PenFactory.CreatePen(shape.Outline, graphics.Transform))
                            {
                                graphics.DrawPath(pen, path);
                            }
                        }
                    }
                }
            }

            // The finished bitmap reaches the layer as PNG bytes; the stream is rewound so
            // PsdLayer reads from the start.
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                stream.Position = 0;
                PsdLayer layer = null;
                try
                {
                    layer = new PsdLayer(stream);
                    image.AddLayer(layer);
                }
                catch (Exception)
                {
                    // If adding fails after the layer was built, the layer is disposed before the
                    // exception propagates. If construction itself fails, layer is still null and
                    // nothing is disposed.
                    if (layer != null)
                    {
                        layer.Dispose();
                    }

                    throw;
                }
            }
        }
        catch (ArgumentException ex)
        {
            // Any ArgumentException from the block, such as an invalid bitmap size, is rethrown
            // with the shape's width, height and original message, keeping the original as the
            // inner exception.
            throw new ArgumentException(
                string.Format(StringDecoder.DecodeString(312671910), shape.Size.Width, shape.Size.Height, ex.Message),
                ex);
        }
        finally
        {
            fontLoader.Dispose();
        }
    }

    /// <summary>
    /// Returns a clone of the shared format, with the right-to-left flag and the swapped alignment
    /// for right-to-left text. The caller disposes it.
    /// </summary>
    private StringFormat CreateTextFormat(TextShape2 shape)
    {
        StringFormat stringFormat = (StringFormat)format.Clone();
        if (shape.IsRightToLeftText)
        {
            stringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            // StringAlignment values are Near 0, Center 1 and Far 2. |0 - 2| = 2 turns Near into
            // Far, |2 - 2| = 0 turns Far into Near, and Center stays 1.
            stringFormat.Alignment = (StringAlignment)Math.Abs((int)stringFormat.Alignment - 2);
        }

        return stringFormat;
    }

    private void ApplyTransforms(Graphics graphics)
    {
        // Each matrix is prepended in turn, so the last one enumerated is applied to coordinates
        // first; each temporary GDI+ matrix is disposed after use.
        foreach (TransformMatrix matrix in clipBuilder.GetStateStack())
        {
            using (Matrix gdiMatrix = MatrixFactory2.CreateMatrix(matrix))
            {
                graphics.MultiplyTransform(gdiMatrix, MatrixOrder.Prepend);
            }
        }
    }
}
