/*
 * Builds the content stream and the dictionary of one page. The constructor creates one content
 * writer that the path recorder, text painter and stroke renderer all write into, resets the
 * shared state tracker, flips the y axis so y runs down from the top edge, and registers a
 * destination for the page itself. Drawing calls close any open text block before writing
 * graphics, and BeginElement and EndElement wrap isolated elements in a saved and restored
 * graphics state, so DrawShape must be followed by PaintShape for the same shape. Write emits the
 * page dictionary first and then the content stream.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;

/// <summary>
/// Renders the content of a single page and writes the page dictionary.
/// </summary>
internal sealed class PageRenderer4 : ContentNodeBase
{
    /// <summary>
    /// The width of the page.
    /// </summary>
    private readonly float width;

    /// <summary>
    /// The height of the page.
    /// </summary>
    private readonly float height;

    /// <summary>
    /// Shared by all three helpers, so their output lands in one content stream in call order.
    /// </summary>
    private readonly EncodedStreamWriter contentWriter;

    private readonly PathRecorder pathRecorder;

    private readonly TextPainter textPainter;

    private readonly StrokeRenderer strokeRenderer;

    /// <summary>
    /// Stays null until the first link is added; while null, the page dictionary gets no
    /// annotations entry.
    /// </summary>
    private StringListWriter annotations;

    public PageRenderer4(RenderContext2 renderContext, float width, float height) : base(renderContext)
    {
        this.width = width;
        this.height = height;
        this.contentWriter = new EncodedStreamWriter(this.Provider);
        this.pathRecorder = new PathRecorder(this.contentWriter);
        this.textPainter = new TextPainter(this.Provider, this.contentWriter);
        this.strokeRenderer = new StrokeRenderer(this.Provider, this.Provider.GetResourceCache(), this.contentWriter);
        // The tracker is shared through the provider, so it is reset first; otherwise state left
        // by an earlier page would combine with this page's flip.
        this.Provider.GetStateTracker().ResetState();
        // The matrix maps (x, y) to (x, height - y); on a 600-high page, a point at y 0 lands at
        // 600 and a point at y 600 lands at 0.
        this.Provider.GetStateTracker().ApplyTransform(new TransformMatrix(1f, 0f, 0f, -1f, 0f, this.height), this.contentWriter);
        TextDrawCommand destination = this.CreateDestination(PointF.Empty);
        // The page's own destination is keyed by the current page count plus one, so with three
        // pages already in the tree it is registered under 4.
        this.Provider.GetObjectRegistry().AddDestination(this.GetContext().GetPageTree().GetPageCount() + 1, destination);
    }

    /// <summary>
    /// Only closes an open text block; the graphics state is left as it is.
    /// </summary>
    public void ResetState()
    {
        this.textPainter.EndText();
    }

    /// <summary>
    /// Opens the element's state without forcing it; WriteLinkedBlock closes it with the same flag,
    /// so the two calls must be paired.
    /// </summary>
    public void ApplyElementState(IClipState element)
    {
        this.textPainter.EndText();
        this.BeginElement(element, false);
    }

    public void WriteLinkedBlock(ShapeGroup2 group)
    {
        // The state is restored before the hyperlink is added, so the link rectangle is
        // transformed with the state outside the group.
        this.EndElement(group, false);
        if (group.GetHyperlink() != null)
        {
            this.AddHyperlink(group.GetHyperlink());
        }
    }

    public void WriteLinkedText(TextShape2 text)
    {
        this.BeginElement(text, false);
        this.textPainter.DrawText(text);
        // The link is added before EndElement, so the tracker still holds the state the text
        // element opened when the rectangle is transformed.
        if (text.Hyperlink != null)
        {
            this.AddHyperlink(text.Hyperlink);
        }

        this.EndElement(text, false);
    }

    public void DrawShape(CompositeShape shape)
    {
        this.textPainter.EndText();
        ConversionException error;
        // A failed pen check throws only when an error handler exists and declines the error; with
        // no handler the check result is ignored and drawing continues.
        if (shape.GetPen() != null
            && !this.GetContext().GetPenValidator().TryValidate(shape.GetPen(), out error)
            && this.GetContext().GetOptions().GetErrorHandler() != null
            && !this.GetContext().GetOptions().GetErrorHandler().Handle(error))
        {
            throw error;
        }

        // Isolation is forced when the shape has a clip path; PaintShape passes the same flag to
        // EndElement so saves and restores stay balanced.
        this.BeginElement(shape, RenderRequirements.HasClipPath(shape));
        if (shape.GetBrush() != null)
        {
            this.strokeRenderer.FillShape(shape.GetBrush(), false, shape.RenderTransform);
        }

        if (shape.GetPen() != null)
        {
            try
            {
                this.strokeRenderer.DrawStroke(shape.GetPen());
            }
            catch (ValueHolder7 ex)
            {
                // Unlike the pen check above, a stroke error is rethrown when no handler is set,
                // and it is swallowed only when a handler accepts it.
                if (this.GetContext().GetOptions().GetErrorHandler() == null
                    || !this.GetContext().GetOptions().GetErrorHandler().Handle(ex))
                {
                    throw;
                }
            }
        }
    }

    public void PaintShape(CompositeShape shape)
    {
        // Writes the paint operator that ends the path recorded between DrawShape and this call,
        // then adds the link, then closes the element's state.
        this.contentWriter.WriteLine(GetPaintOperator(shape));
        if (shape.GetHyperlink() != null)
        {
            this.AddHyperlink(shape.GetHyperlink());
        }

        this.EndElement(shape, RenderRequirements.HasClipPath(shape));
    }

    /// <summary>
    /// Gets the path painting operator for a shape.
    /// </summary>
    private static string GetPaintOperator(CompositeShape shape)
    {
        // The operator depends on which of brush and pen are set, and the Alternate fill mode
        // appends '*' to fill operators; for example a brush without a pen in Alternate mode gives
        // "f*", and a shape with neither gives an empty string.
        StringBuilder builder = new StringBuilder();
        if (shape.GetBrush() != null && shape.GetPen() != null)
        {
            builder.Append(shape.IsVisible() ? StringDecoder.DecodeString(312641329) : StringDecoder.DecodeString(312641505));
            if (shape.GetFillMode() == FillMode.Alternate)
            {
                builder.Append('*');
            }
        }
        else if (shape.GetBrush() != null)
        {
            builder.Append('f');
            if (shape.GetFillMode() == FillMode.Alternate)
            {
                builder.Append('*');
            }
        }
        else if (shape.GetPen() != null)
        {
            builder.Append(shape.IsVisible() ? StringDecoder.DecodeString(312696196) : StringDecoder.DecodeString(312714343));
        }

        return builder.ToString();
    }

    /// <summary>
    /// These four methods hand the shape to the page's path recorder, which writes path operators
    /// into the shared content writer.
    /// </summary>
    public void AddMoveSegment(ClosedShape shape)
    {
        this.pathRecorder.AddBrush(shape);
    }

    public void AddLineSegment(ClosedShape shape)
    {
        this.pathRecorder.RemoveBrush(shape);
    }

    public void AddCurveSegment(PolylineShape shape)
    {
        this.pathRecorder.ApplyOperation(shape);
    }

    public void AddClosePathSegment(BezierCurve2 curve)
    {
        this.pathRecorder.ApplyFilter(curve);
    }

    public void DrawImage(PictureShape picture)
    {
        this.textPainter.EndText();
        RectangleF bounds = picture.Bounds;
        // With a null or empty crop the picture's own bounds are used; otherwise they are passed
        // through UncropRectangleF before drawing.
        if (!CropSettings.IsNullOrEmpty(picture.Crop))
        {
            bounds = picture.Crop.UncropRectangleF(bounds);
        }

        // Reads the whole picture stream into memory and passes it on; the other two overloads
        // take the same steps with data the caller supplies.
        this.strokeRenderer.DrawImage(ImageDataReader.ReadAll(picture.Stream), picture.Crop, bounds, picture.ChromaKey, true, picture);
        if (picture.Hyperlink != null)
        {
            this.AddHyperlink(picture.Hyperlink);
        }
    }

    public void DrawImage(PictureShape picture, byte[][] imageData)
    {
        this.textPainter.EndText();
        RectangleF bounds = picture.Bounds;
        if (!CropSettings.IsNullOrEmpty(picture.Crop))
        {
            bounds = picture.Crop.UncropRectangleF(bounds);
        }

        this.strokeRenderer.DrawImage(imageData, picture.Crop, bounds, picture.ChromaKey, true, picture);
        if (picture.Hyperlink != null)
        {
            this.AddHyperlink(picture.Hyperlink);
        }
    }

    public void DrawImage(PictureShape picture, ImageSource imageSource)
    {
        this.textPainter.EndText();
        RectangleF bounds = picture.Bounds;
        if (!CropSettings.IsNullOrEmpty(picture.Crop))
        {
            bounds = picture.Crop.UncropRectangleF(bounds);
        }

        this.strokeRenderer.DrawImage(imageSource, picture.Crop, bounds, picture.ChromaKey, true, picture);
        if (picture.Hyperlink != null)
        {
            this.AddHyperlink(picture.Hyperlink);
        }
    }

    /// <summary>
    /// Unlike the other image methods, this one takes no crop, chroma key or hyperlink; it only
    /// closes text and hands the streams on.
    /// </summary>
    public void DrawEncodedImage(int imageId, Size imageSize, SizeF targetSize, Action<Stream> writeData, Action<Stream> writeMask)
    {
        this.textPainter.EndText();
        this.strokeRenderer.DrawImageFromStreams(imageId, imageSize, targetSize, writeData, writeMask);
    }

    internal void AddLinkTarget(ElementBase2 target)
    {
        // Stores only the index reference of the target, which is written later as an item of the
        // annotations array.
        this.GetAnnotations().Add(target.DescribeIndex());
    }

    internal void AddLinkAnnotation(LayoutRecordHandler annotation)
    {
        this.GetAnnotations().Add(annotation.DescribeIndex());
    }

    public override void Write(IndexWriter writer)
    {
        // The dictionary is written before the content stream it refers to through the writer's
        // index.
        this.WritePageDictionary(writer);
        this.contentWriter.Write(writer);
    }

    /// <summary>
    /// Writes the dictionary of the page.
    /// </summary>
    private void WritePageDictionary(IndexWriter writer)
    {
        writer.WriteEntry(this);
        writer.BeginDictionary();
        writer.WriteKeyValue(StringDecoder.DecodeString(312833292), StringDecoder.DecodeString(312805846));
        writer.WriteKeyValue(StringDecoder.DecodeString(312805043), this.Provider.GetPageTree().DescribeIndex());
        writer.WriteKeyValue(StringDecoder.DecodeString(312805866), this.contentWriter.DescribeIndex());
        // The page box always starts at the origin and spans the stored width and height.
        writer.WriteKeyValue(StringDecoder.DecodeString(312835540), new RectangleF(0f, 0f, this.width, this.height));
        // This extra entry is written only outside strict mode.
        if (!this.Provider.IsStrictMode())
        {
            writer.WriteKeyValue(StringDecoder.DecodeString(312805882), StringDecoder.DecodeString(312805775));
        }

        // The annotations key is written only when at least one link or annotation was added.
        if (this.annotations != null)
        {
            writer.WriteKey(StringDecoder.DecodeString(312805821));
            this.annotations.WriteItems(writer);
        }

        writer.EndDictionary();
        writer.WriteFooter();
    }

    private void BeginElement(IClipState element, bool force)
    {
        // Without force, an element gets a saved state only when it needs isolation; inside, the
        // transform and the clip are each applied only when present.
        if (force || RenderRequirements.NeedsIsolation(element))
        {
            this.textPainter.EndText();
            this.Provider.GetStateTracker().SaveState(this.contentWriter);
            if (RenderRequirements.HasNonIdentityTransform(element))
            {
                this.Provider.GetStateTracker().ApplyTransform(element.RenderTransform, this.contentWriter);
            }

            if (RenderRequirements.HasClip(element))
            {
                PathRecorder clipRecorder = new PathRecorder(this.contentWriter);
                CompositeShape clip = element.Clip;
                if (clip.RenderTransform != null)
                {
                    // A clip with a non-identity transform is cloned before Draw applies the
                    // transform, so the shape held by element.Clip is not the one Draw is called
                    // on.
                    if (!clip.RenderTransform.IsIdentity())
                    {
                        clip = clip.Clone();
                        clip.Draw(clip.RenderTransform);
                    }
                }

                clip.Accept(clipRecorder);
                // After the clip path is recorded, this line writes the operator that follows it.
                this.contentWriter.WriteLine(StringDecoder.DecodeString(312805711));
            }
        }
    }

    private void EndElement(IClipState element, bool force)
    {
        // Uses the same test as BeginElement, so every save is matched by exactly one restore when
        // the caller passes the same force flag.
        if (force || RenderRequirements.NeedsIsolation(element))
        {
            this.textPainter.EndText();
            this.Provider.GetStateTracker().RestoreState(this.contentWriter);
        }
    }

    private void AddHyperlink(Hyperlink2 hyperlink)
    {
        // The active rectangle is mapped through the tracker's current state, which sets where the
        // link lands on the page.
        HyperlinkAnnotation annotation = new HyperlinkAnnotation(
            this.Provider,
            this.Provider.GetStateTracker().TransformRectangle(hyperlink.GetActiveRectangle()),
            SlideAction.ReadAction(hyperlink));
        this.GetAnnotations().Add(annotation.DescribeIndex());
        this.Provider.GetObjectRegistry().AddObject(annotation);
    }

    public void AddNamedDestination(OutlineAnchor anchor)
    {
        TextDrawCommand destination = this.CreateDestination(anchor.Origin);
        this.Provider.GetObjectRegistry().AddDestination(anchor.Name, destination);
        int level = this.Provider.GetOptions().GetNamedDestinationLevel();
        // The destination is registered in every case; an outline entry is added only when the
        // option level is above zero and the anchor is not hidden from the outline.
        if (level > 0)
        {
            if (!anchor.IsHiddenFromOutline)
            {
                this.Provider.GetOutlineBuilder().AddEntry(anchor.Name, level, destination);
            }
        }
    }

    public void AddOutlineEntry(HeadingElement heading)
    {
        TextDrawCommand destination = this.CreateDestination(heading.Origin);
        int level = this.Provider.GetOptions().GetOutlineLevel();
        // Only headings below the option level get an entry; with an option level of 3, headings
        // at levels 1 and 2 are added and level 3 is not, though a destination is still created.
        if (heading.Level < level)
        {
            this.Provider.GetOutlineBuilder().AddEntry(heading.Title, heading.Level, destination);
        }
    }

    /// <summary>
    /// Creates a destination on this page for the given point.
    /// </summary>
    private TextDrawCommand CreateDestination(PointF point)
    {
        // Pairs this page's index with the point mapped through the tracker's current state.
        return new TextDrawCommand(this.DescribeIndex(), this.Provider.GetStateTracker().TransformPoint(point));
    }

    public float GetWidth()
    {
        return this.width;
    }

    public float GetHeight()
    {
        return this.height;
    }

    private StringListWriter GetAnnotations()
    {
        // Created lazily, so a page without links never gets an annotations list.
        if (this.annotations == null)
        {
            this.annotations = new StringListWriter();
        }

        return this.annotations;
    }
}
