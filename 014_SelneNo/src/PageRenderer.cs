/*
 * Walks a scene tree as a visitor and forwards each element to the current page of a PDF writer.
 * Page start and end events open and close pages. Groups, path segments, text and pictures become
 * page calls, and form fields go to the writer's outline tree. A renderContent flag is set when a
 * composite shape opens and restored when it closes, and it gates whether that shape's segments
 * are emitted. When the writer context requires flattening, invisible strokes are dropped and
 * transparent pictures are converted before drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Visits drawing elements and writes them onto the pages of a document.
/// </summary>
internal sealed class PageRenderer : ElementVisitor, IDisposable
{
    /// <summary>
    /// Set only by the two-argument RenderTo and never cleared afterwards, so it also applies to
    /// later walks. When present, pictures are validated by loading them into a fresh instance of
    /// its type. Dispose releases it.
    /// </summary>
    private ImageSource imageSource;
    /// <summary>
    /// When this is non-null and a shape has an outline, AddClip suppresses the shape's content and
    /// RemoveClip rasterizes it against this canvas instead.
    /// </summary>
    private IGraphicsCanvas clipState;
    private readonly PdfWriter writer;
    private readonly ShapeImageFactory imageFactory = new ShapeImageFactory();
    /// <summary>
    /// Starts true so that top-level shapes render.
    /// </summary>
    private bool renderContent = true;

    public PageRenderer(PdfWriter writer)
    {
        this.writer = writer;
    }

    public void RenderTo(SceneNode node)
    {
        try
        {
            // A ConversionException ends the walk at the failing element and is swallowed. Other
            // exceptions propagate.
            node.Accept(this);
        }
        catch (ConversionException)
        {
            return;
        }
    }

    public void RenderTo(SceneNode node, ImageSource source)
    {
        this.imageSource = source;
        this.RenderTo(node);
    }

    public IGraphicsCanvas GetClipState()
    {
        return this.clipState;
    }

    public void SetClipState(IGraphicsCanvas canvas)
    {
        this.clipState = canvas;
    }

    public void Flush()
    {
        this.writer.FinishDocument();
    }

    public override void VisitPageStart(PaperSettings paper)
    {
        this.writer.BeginPage(paper.GetSize());
    }

    public override void VisitPageEnd(PaperSettings paper)
    {
        this.writer.EndPage();
    }

    public override void AddPath(ShapeGroup2 group)
    {
        this.writer.GetCurrentPage().ApplyElementState(group);
    }

    public override void RemovePath(ShapeGroup2 group)
    {
        this.writer.GetCurrentPage().WriteLinkedBlock(group);
    }

    public override void ApplyState(TextShape2 text)
    {
        // Text is written as text only when its fill is absent or solid and its outline, or the
        // outline's brush, is absent or solid. Any other fill or outline turns the glyphs into a
        // composite shape that is visited like ordinary geometry.
        if (text.Brush == null || text.Brush.GetBrushType() == BrushType.Solid)
        {
            if (text.Outline == null || text.Outline.GetBrush() == null || text.Outline.GetBrush().GetBrushType() == BrushType.Solid)
            {
                if (text.Multiline)
                {
                    this.DrawMultilineText(text);
                    return;
                }

                this.writer.GetCurrentPage().WriteLinkedText(text);
                return;
            }
        }

        CompositeShape shape = CompositeShape.FromTextString(text.Text, text.Font, text.Brush, text.Outline);
        shape.SetClip(text.Clip);
        shape.SetRenderTransform(text.RenderTransform);
        if (shape.RenderTransform == null)
        {
            // An identity matrix is supplied so that the translation below has a matrix to modify.
            shape.SetRenderTransform(new TransformMatrix());
        }

        PointF location = text.Location;
        // MatrixOrder.Append applies the offset after any existing transform, so the text location
        // shifts the final coordinates.
        shape.RenderTransform.Translate(location.X, location.Y, MatrixOrder.Append);
        shape.SetHyperlink(text.Hyperlink);
        shape.SetId(text.GetId());
        shape.Accept(this);
    }

    private void DrawMultilineText(TextShape2 text)
    {
        // Every occurrence of a decoded string is removed first, and the text is then split into
        // lines on '\n'.
        string[] lines = text.Text.Replace(StringDecoder.DecodeString(312691213), string.Empty).Split('\n');
        // The wrap width is the box width minus the font size in points: a 200-wide box with a 12
        // pt font wraps at 188.
        float maxWidth = text.Size.Width - text.Font.SizePoints;
        float y = text.Origin.Y;

        foreach (string line in lines)
        {
            string current = string.Empty;
            string[] words = line.Split(' ');
            int index = 0;
            int lastIndex = words.Length - 1;
            SizeF size = default(SizeF);

            foreach (string word in words)
            {
                string candidate = current + StringDecoder.DecodeString(312691584) + word;
                size = text.Font.MeasureString(candidate);
                // A line is emitted when adding the word would overflow, or when the word is the
                // last one. On overflow the line is printed without the word, and the word starts
                // the next line. A last word that fits is appended, printed, and current is
                // emptied.
                if (size.Width > maxWidth || index == lastIndex)
                {
                    bool overflow = size.Width > maxWidth;
                    if (!overflow)
                    {
                        current = candidate;
                    }

                    TextShape2 part = new TextShape2(
                        text.Font,
                        text.Brush,
                        text.Outline,
                        new PointF(text.Origin.X, y),
                        current,
                        new SizeF(0f, 0f),
                        text.CharSpace);
                    this.ApplyState(part);
                    // Lines advance by the height of the most recently measured candidate, not by
                    // the height of the printed text.
                    y += size.Height;
                    current = overflow ? word : string.Empty;
                }
                else
                {
                    current = candidate;
                }

                index++;
            }

            // Left over only when the last word overflowed and was carried, so it gets a line of
            // its own.
            if (current != string.Empty)
            {
                TextShape2 rest = new TextShape2(
                    text.Font,
                    text.Brush,
                    text.Outline,
                    new PointF(text.Origin.X, y),
                    current,
                    new SizeF(0f, 0f),
                    text.CharSpace);
                this.ApplyState(rest);
                y += size.Height;
            }
        }
    }

    public override void AddClip(CompositeShape shape)
    {
        // Once a shape has suppressed content, nested AddClip calls return early until a
        // RemoveClip sets the flag back to true.
        if (!this.renderContent)
        {
            return;
        }

        this.renderContent = this.IsVisible(shape);
        // For an outlined shape under an active clip canvas, nothing is drawn here; RemoveClip
        // rasterizes it instead.
        if (shape.GetOutline() != null && this.GetClipState() != null)
        {
            this.renderContent = false;
            return;
        }

        if (this.renderContent)
        {
            // Under flattening, a pen of zero width or of fully transparent solid color is removed
            // before rasterizing, so it leaves no stroke.
            if (this.writer.GetContext().RequiresFlattening())
            {
                StrokeStyle pen = shape.GetPen();
                if (pen != null)
                {
                    if (pen.GetWidth() == 0f)
                    {
                        shape.SetPen(null);
                    }

                    if (pen.GetBrush().GetBrushType() == BrushType.Solid && ((SolidFill)pen.GetBrush()).GetColor().GetAlpha() == 0)
                    {
                        shape.SetPen(null);
                    }
                }

                new BitmapRasterizer().RasterizeElement(shape);
            }

            this.writer.GetCurrentPage().DrawShape(shape);
        }
    }

    public override void RemoveClip(CompositeShape shape)
    {
        // The outlined shape is rasterized against the clip canvas, then drawn as a picture inside
        // a group carrying the shape's transform. The flag is reset here only when a picture was
        // produced.
        if (shape.GetOutline() != null && this.GetClipState() != null)
        {
            PictureShape picture = PathRasterizer.RasterizePath(shape, new TransformMatrix(), this.GetClipState());
            if (picture != null)
            {
                ShapeGroup2 group = new ShapeGroup2();
                group.SetRenderTransform(shape.RenderTransform);
                this.AddPath(group);
                this.ApplyStyle(picture);
                this.RemovePath(group);
                this.renderContent = true;
            }

            return;
        }

        if (this.renderContent)
        {
            this.writer.GetCurrentPage().PaintShape(shape);
        }

        // Restores rendering for the shapes that follow this one.
        this.renderContent = true;
    }

    public override void AddBrush(ClosedShape shape)
    {
        // Each segment call below is skipped while the enclosing shape is suppressed.
        if (this.renderContent)
        {
            this.writer.GetCurrentPage().AddMoveSegment(shape);
        }
    }

    public override void RemoveBrush(ClosedShape shape)
    {
        if (this.renderContent)
        {
            this.writer.GetCurrentPage().AddLineSegment(shape);
        }
    }

    public override void ApplyOperation(PolylineShape shape)
    {
        if (this.renderContent)
        {
            this.writer.GetCurrentPage().AddCurveSegment(shape);
        }
    }

    public override void ApplyFilter(BezierCurve2 curve)
    {
        if (this.renderContent)
        {
            this.writer.GetCurrentPage().AddClosePathSegment(curve);
        }
    }

    public override void ApplyStyle(PictureShape picture)
    {
        // Under flattening, a picture with real transparency is converted to JPEG first.
        if (this.writer.GetContext().RequiresFlattening() && HasTransparency(picture))
        {
            picture = new BitmapRasterizer().ConvertToJpeg(picture);
        }

        // The conversion may return null, and then nothing is drawn.
        picture = picture.ConvertForFormat(this, this.imageFactory, true, this.GetCanvas().GetContext().GetOptions().UseImageCompression());
        if (picture != null)
        {
            if (this.imageSource != null)
            {
                // The stream is rewound and kept open, then loaded into a new object of the
                // source's runtime type. Activator needs a public parameterless constructor for
                // that type. The picture is drawn only if it decodes to positive width and height.
                picture.Stream.Position = 0L;
                picture.NotDisposeStream = true;
                ImageSource source = (ImageSource)Activator.CreateInstance(this.imageSource.GetType());
                source.Load(picture.Stream);
                if (source.GetWidth() > 0 && source.GetHeight() > 0)
                {
                    this.writer.GetCurrentPage().DrawImage(picture, source);
                    return;
                }
            }
            else if (IsReadableImage(picture))
            {
                this.writer.GetCurrentPage().DrawImage(picture);
            }
        }
    }

    private static bool HasTransparency(PictureShape picture)
    {
        using (BitmapWrapper wrapper = new BitmapWrapper(picture.Stream))
        {
            // A pixel format without alpha returns false without scanning; otherwise
            // wrapper.HasAlpha decides.
            if (!Image.IsAlphaPixelFormat(wrapper.GetBitmap().PixelFormat))
            {
                return false;
            }

            return wrapper.HasAlpha();
        }
    }

    private static bool IsReadableImage(PictureShape picture)
    {
        try
        {
            // The stream is rewound before decoding. Any decoding exception counts as unreadable.
            picture.Stream.Position = 0L;
            using (Bitmap bitmap = new Bitmap(picture.Stream))
            {
                return bitmap.Width > 0 && bitmap.Height > 0;
            }
        }
        catch
        {
            return false;
        }
    }

    public override void VisitBnf(OutlineAnchor anchor)
    {
        this.writer.GetCurrentPage().AddNamedDestination(anchor);
    }

    public override void VisitHeading(HeadingElement heading)
    {
        this.writer.GetCurrentPage().AddOutlineEntry(heading);
    }

    public override void VisitCag(TextField field)
    {
        // Fields are registered with the outline tree together with the page they appear on.
        this.writer.GetOutlineTree().AddField(field, this.writer.GetCurrentPage());
    }

    public override void VisitAnt(DropDownField field)
    {
        this.writer.GetOutlineTree().AddField(field, this.writer.GetCurrentPage());
    }

    public override void VisitLabeledShape(LabeledShape shape)
    {
        this.writer.GetOutlineTree().AddField(shape, this.writer.GetCurrentPage());
    }

    private bool IsVisible(CompositeShape shape)
    {
        // In strict compliance with flattening, a stroke-only shape whose pen has zero width or a
        // fully transparent solid color is treated as invisible.
        if (this.writer.GetContext().RequiresFlattening()
            && this.writer.GetContext().GetOptions().GetCompliance().GetMode() == ComplianceMode.Strict
            && shape.GetPen() != null
            && shape.GetBrush() == null)
        {
            StrokeStyle pen = shape.GetPen();
            if (pen.GetWidth() == 0f)
            {
                return false;
            }

            if (pen.GetBrush().GetBrushType() == BrushType.Solid && ((SolidFill)pen.GetBrush()).GetColor().GetAlpha() == 0)
            {
                return false;
            }
        }

        // Otherwise the shape is visible if it has a pen or brush, has a composite parent, or
        // contains visible content.
        return shape.GetPen() != null || shape.GetBrush() != null || shape.GetParent() is CompositeShape || HasVisibleContent(shape);
    }

    private static bool HasVisibleContent(CompositeNode node)
    {
        // A depth-first search that returns on the first picture, text, composite with both pen
        // and brush, or nested composite node that contains one of these. A composite child with a
        // pen but no brush does not count by itself.
        for (int i = 0; i < node.ChildCount(); i++)
        {
            if (node[i] is PictureShape)
            {
                return true;
            }

            if (node[i] is TextShape2)
            {
                return true;
            }

            if (node[i] is CompositeShape)
            {
                CompositeShape shape = node[i] as CompositeShape;
                if (shape.GetPen() != null && shape.GetBrush() != null)
                {
                    return true;
                }
            }

            if (node[i] is CompositeNode && HasVisibleContent((CompositeNode)node[i]))
            {
                return true;
            }
        }

        return false;
    }

    public PdfWriter GetCanvas()
    {
        return this.writer;
    }

    public void Dispose()
    {
        // Disposes the writer given to the constructor as well, so this renderer owns it.
        if (this.imageSource != null)
        {
            this.imageSource.Dispose();
        }

        if (this.writer != null)
        {
            this.writer.Dispose();
        }
    }
}
