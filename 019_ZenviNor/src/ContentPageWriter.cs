/*
 * Builds the content of a single page. Drawing calls append operators to a payload writer. Text
 * goes through a TextLineRenderer whose open text group is closed before any non-text output.
 * Graphics state is saved and restored around elements that have content. Links, images and other
 * resources are gathered into an object list that is created on first use. WriteTo writes a header
 * record with the page entries, then the payload. Begin and end calls (WriteElement/WriteGroup,
 * WriteAnnotation/WriteEndRun, WritePath/ClosePath) must be paired so that saves, restores and
 * marked content stay balanced.
 */
using System;
using System.Drawing.Drawing2D;
using System.Text;
using System.Threading;

internal sealed class ContentPageWriter : ContextualItem
{
    /// <summary>
    /// Page size in output units; WriteHeader uses it for the box from (0,0) to (width,height).
    /// </summary>
    private readonly float width;
    private readonly float height;
    private readonly PayloadWriter6 writer;
    /// <summary>
    /// Receives the path, clip target and shading that WritePath, WriteClip and WriteShading hand
    /// over.
    /// </summary>
    private readonly PageStreamWriter pathWriter;
    private readonly TextLineRenderer textRenderer;
    private readonly StrokeRenderer strokeRenderer;
    /// <summary>
    /// Stays null until the first resource is added; WriteHeader leaves out the resource list
    /// entirely while it is null.
    /// </summary>
    private StringListWriter objectList;
    private CancellationToken cancellationToken;

    public ContentPageWriter(ConversionContext context, float width, float height)
        : base(context)
    {
        this.width = width;
        this.height = height;
        this.writer = new PayloadWriter6(this.context);
        this.pathWriter = new PageStreamWriter(this.writer);
        this.textRenderer = new TextLineRenderer(this.context, this.writer);
        this.strokeRenderer = new StrokeRenderer(this.context, this.context.GetWriter(), this.writer);
        // Order matters: the link state is reset before the flip transform is applied and before
        // the first destination is mapped through it.
        this.context.GetLink().ResetState();
        // Flips the y axis and shifts it by the page height so y grows downward from the top edge;
        // for example, with height 792 a point at y 0 lands at 792.
        this.context.GetLink().DrawTiled(
            new Transform2(1.0, 0.0, 0.0, -1.0, 0.0, (double) this.height), this.writer);
        PropertyValueWriter destination = this.CreateDestination(Vector3D2.Origin);
        // The page's own destination is registered under its one-based page number, which is the
        // style page index plus one.
        this.context.GetLayout().AddDestination(this.GetContext().GetStyle().GetPageIndex() + 1, destination);
    }

    internal CancellationToken GetCancellationToken()
    {
        return this.cancellationToken;
    }

    internal void SetCancellationToken(CancellationToken token)
    {
        this.cancellationToken = token;
        // The token is forwarded to the payload writer, which also has to observe cancellation.
        this.writer.SetCancellationToken(token);
    }

    internal void BeginElement(NodeBase5 element)
    {
        // Marked content is written only when a context and a frame both exist; otherwise the call
        // does nothing.
        if (this.GetContext() != null)
        {
            if (this.GetContext().GetFrame() != null)
            {
                this.GetContext().GetFrame().BeginMarkedContent(element, this.writer);
            }
        }
    }

    internal void EndElement(NodeBase5 element)
    {
        if (this.GetContext() != null)
        {
            if (this.GetContext().GetFrame() != null)
            {
                this.GetContext().GetFrame().EndMarkedContent(element, this.writer);
            }
        }
    }

    public void EndText()
    {
        this.textRenderer.EndGroup();
    }

    public void WriteElement(IHistoryEntry element)
    {
        // Closes any open text group first, because marked content and state changes cannot sit
        // inside it.
        this.textRenderer.EndGroup();
        this.BeginElement(element as VisitableNode2);
        this.EndElement(element as VisitableNode2);
        // Opens a saved state that WriteGroup closes; both use force false, so PushState and
        // PopState test the same condition and stay balanced.
        this.PushState(element, false);
    }

    public void WriteGroup(VisitableNode2 group)
    {
        this.PopState(group, false);
        if (group.GetValue() != null)
        {
            this.AddLink(group.GetValue());
        }
    }

    public void WriteTextRun(TextShape text)
    {
        // Text is wrapped in its own save and restore, and the link is added after the text so it
        // uses the same transform.
        this.PushState(text, false);
        this.textRenderer.WriteText(text);
        if (text.GetValue() != null)
        {
            this.AddLink(text.GetValue());
        }

        this.PopState(text, false);
    }

    public void WriteAnnotation(ShapeGroup shape)
    {
        this.textRenderer.EndGroup();
        this.BeginElement(shape);
        if (shape.GetStroke() != null)
        {
            PathParseException error;
            // A stroke that fails to resolve is thrown only when an error handler exists and
            // declines the error; with no handler, drawing goes on.
            if (!this.GetContext().GetCatalog().TryResolve(shape.GetStroke(), out error) &&
                this.GetContext().GetOptions().GetErrorHandler() != null &&
                !this.GetContext().GetOptions().GetErrorHandler().Handle(error))
            {
                throw error;
            }
        }

        // A linked target forces the save even for an otherwise empty shape; WriteEndRun pops with
        // the same flag.
        this.PushState(shape, NodeTests.HasLinkedTarget(shape));
        if (shape.GetPaint() != null)
        {
            this.strokeRenderer.WriteFill(shape.GetPaint(), false, shape.GetCurrent());
        }

        if (shape.GetStroke() != null)
        {
            try
            {
                this.strokeRenderer.WriteStroke(shape.GetStroke());
            }
            catch (SourceWrapper exception)
            {
                // If the handler accepts the error, the method returns after the fill. The state
                // saved above is then left for WriteEndRun to restore.
                if (this.GetContext().GetOptions().GetErrorHandler() != null)
                {
                    if (this.GetContext().GetOptions().GetErrorHandler().Handle(exception))
                    {
                        return;
                    }
                }

                throw;
            }
        }
    }

    public void WriteEndRun(ShapeGroup shape)
    {
        // The paint operator is written after the shape's path output. When the shape has neither
        // paint nor stroke, an empty string is written.
        this.writer.WriteNullableString(BuildPaintOperator(shape));
        if (shape.GetValue() != null)
        {
            this.AddLink(shape.GetValue());
        }

        this.PopState(shape, NodeTests.HasLinkedTarget(shape));
        this.EndElement(shape);
    }

    private static String BuildPaintOperator(ShapeGroup shape)
    {
        StringBuilder builder = new StringBuilder();
        // Fill plus stroke picks one of two combined operators based on IsVisibleFromAncestors.
        // FillMode.Alternate is the even-odd rule and adds '*'; for example, paint only with
        // Alternate gives "f*".
        if (shape.GetPaint() != null && shape.GetStroke() != null)
        {
            builder.Append(shape.IsVisibleFromAncestors() ? ResourceStrings2.GetString(-923392289) : ResourceStrings2.GetString(-923277291));
            if (shape.GetClip() == FillMode.Alternate)
            {
                builder.Append('*');
            }
        }
        else if (shape.GetPaint() != null)
        {
            builder.Append('f');
            if (shape.GetClip() == FillMode.Alternate)
            {
                builder.Append('*');
            }
        }
        else if (shape.GetStroke() != null)
        {
            builder.Append(shape.IsVisibleFromAncestors() ? ResourceStrings2.GetString(-923338919) : ResourceStrings2.GetString(-923454745));
        }

        return builder.ToString();
    }

    public void WritePath(PathGeometry3 path)
    {
        this.BeginElement(path);
        // Starts a path that ClosePath ends; the marked content opened here is closed there, after
        // the path is removed.
        this.pathWriter.Add3(path);
    }

    public void ClosePath(PathGeometry3 path)
    {
        this.pathWriter.Remove3(path);
        this.EndElement(path);
    }

    public void WriteClip(PointSequence3 points)
    {
        this.pathWriter.SetTarget(points);
    }

    public void WriteImage(MaterialSettings material)
    {
        ProxyEntityData entity = new ProxyEntityData(this.context);
        entity.SetPayload(material.GetData());
        entity.SetKind(material.GetBlendMode());
        // The image entity is named with this page's index.
        entity.SetName(this.FormatIndex());
        // The matrix values and the opacity scale are set only when the matrix differs from
        // identity; an identity matrix leaves both unset.
        if (!object.Equals(material.GetMatrix(), Matrix42.Identity()))
        {
            Matrix42 matrix = material.GetMatrix();
            // Twelve values in row order, M11 through M43 (four rows of three).
            entity.SetValues(new float[]
            {
                matrix.M11, matrix.M12, matrix.M13, matrix.M21, matrix.M22, matrix.M23,
                matrix.M31, matrix.M32, matrix.M33, matrix.M41, matrix.M42, matrix.M43
            });
            entity.SetScale(material.GetOpacity());
        }

        // The image is listed on the page and also registered with the layout so that it gets
        // written out.
        this.GetObjectList().Add(entity.FormatIndex());
        this.context.GetLayout().AddObject(entity);
    }

    public void WriteShading(BezierSegment segment)
    {
        this.pathWriter.SetSource(segment);
    }

    public void WriteGlyphs(BitmapTexture texture)
    {
        this.textRenderer.EndGroup();
        FloatRect placement = texture.BuildPlacement();
        // Placement is scaled by the palette only when the palette is not null or zero.
        if (!Margins4.IsNullOrZero(texture.GetPalette()))
        {
            placement = texture.GetPalette().ScaleRectangle(placement);
        }

        this.strokeRenderer.WriteBitmap(texture.GetPixelData(), texture.GetPalette(), placement, texture.GetMask(), true, texture);
        if (texture.GetValue() != null)
        {
            this.AddLink(texture.GetValue());
        }
    }

    /// <summary>
    /// Same as the single-argument overload except that the given pixel data replaces the texture's
    /// own.
    /// </summary>
    public void WriteGlyphs(BitmapTexture texture, byte[][] pixelData)
    {
        this.textRenderer.EndGroup();
        FloatRect placement = texture.BuildPlacement();
        if (!Margins4.IsNullOrZero(texture.GetPalette()))
        {
            placement = texture.GetPalette().ScaleRectangle(placement);
        }

        this.strokeRenderer.WriteBitmap(pixelData, texture.GetPalette(), placement, texture.GetMask(), true, texture);
        if (texture.GetValue() != null)
        {
            this.AddLink(texture.GetValue());
        }
    }

    public void WriteEmbeddedResource(int kind, PixelPoint position, FloatPoint size, Action<System.IO.Stream> writeData,
        Action<System.IO.Stream> writeMask)
    {
        // The text group is closed before the image stream so that the image is not written inside
        // text.
        this.textRenderer.EndGroup();
        this.strokeRenderer.WriteImageStream(kind, position, size, writeData, writeMask);
    }

    internal void AddResource(RecordBase record)
    {
        this.GetObjectList().Add(record.FormatIndex());
    }

    internal void AddResource(ExportableSection section)
    {
        this.GetObjectList().Add(section.FormatIndex());
    }

    public override void WriteTo(OffsetTableWriter output)
    {
        this.WriteHeader(output);
        this.writer.WriteTo(output);
    }

    private void WriteHeader(OffsetTableWriter output)
    {
        // Header entries are written in a fixed order: record, open marker, fixed entry, style,
        // payload reference, page box, then an optional entry when the context is not enabled,
        // then the optional resource list.
        output.WriteRecord(this);
        output.WriteOpenMarker();
        output.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922780050));
        output.WriteEntry(ResourceStrings2.GetString(-922780407), this.context.GetStyle().FormatIndex());
        output.WriteEntry(ResourceStrings2.GetString(-922780046), this.writer.FormatIndex());
        output.WriteEntry(ResourceStrings2.GetString(-922787200), new FloatRect(0.0f, 0.0f, this.width, this.height));
        if (!this.context.IsEnabled())
        {
            output.WriteEntry(ResourceStrings2.GetString(-922780094), ResourceStrings2.GetString(-922780075));
        }

        if (this.objectList != null)
        {
            // The key is written raw and then each collected index follows it.
            output.WriteRaw(ResourceStrings2.GetString(-922780157));
            this.objectList.WriteItems(output);
        }

        output.WriteCloseMarker();
        output.WriteFooter();
    }

    private void PushState(IHistoryEntry element, bool force)
    {
        // Nothing is saved for an empty element unless force is set. PopState uses the same test,
        // so a matching pair saves and restores once.
        if (force || NodeTests.IsNonEmpty(element))
        {
            this.textRenderer.EndGroup();
            this.context.GetLink().SaveState(this.writer);
            // The element's own transform is applied only after the save, so the restore undoes
            // it.
            if (NodeTests.HasUnfinishedChild(element))
            {
                this.context.GetLink().DrawTiled(element.GetCurrent(), this.writer);
            }

            if (NodeTests.HasNonZeroCount(element))
            {
                // The clip is written through a separate path writer so that it does not disturb
                // the path state held by pathWriter.
                PageStreamWriter clipWriter = new PageStreamWriter(this.writer);
                ShapeGroup clipGroup = element.GetClipGroup();
                if (clipGroup.GetCurrent() != null)
                {
                    // A non-identity transform is pushed into the children of a clone, not of the
                    // group returned by GetClipGroup.
                    if (!clipGroup.GetCurrent().IsIdentity())
                    {
                        clipGroup = clipGroup.Clone();
                        clipGroup.PropagateToChildren(clipGroup.GetCurrent());
                    }
                }

                clipGroup.Visit(clipWriter);
                // Writes the clip operator after the clip path.
                this.writer.WriteNullableString(ResourceStrings2.GetString(-922780139));
            }
        }
    }

    private void PopState(IHistoryEntry element, bool force)
    {
        if (force || NodeTests.IsNonEmpty(element))
        {
            this.textRenderer.EndGroup();
            // Restoring also drops the transform and clip applied in PushState.
            this.context.GetLink().RestoreState(this.writer);
        }
    }

    private void AddLink(LinkTarget target)
    {
        // The target bounds are mapped through the current link transform, so the annotation lands
        // where the content was drawn.
        LinkAnnotation annotation = new LinkAnnotation(this.context,
            this.context.GetLink().ComputeBounds(target.GetBounds()), HyperlinkAction.FromRecord(target));
        this.GetObjectList().Add(annotation.FormatIndex());
        this.context.GetLayout().AddObject(annotation);
    }

    public void WriteTextStyle(LayerReference layer)
    {
        // The destination uses this page's index and the layer's visibility point, and is
        // registered under the layer name.
        PropertyValueWriter destination = this.CreateDestination(layer.GetVisibility());
        this.context.GetLayout().AddDestination(layer.GetLayerName(), destination);
        int depth = this.context.GetOptions().GetOutlineDepth();
        // An outline item is added only when the outline depth is positive and the layer is not
        // temporary.
        if (depth > 0)
        {
            if (!layer.IsTemporary())
            {
                this.context.GetMetrics().AddOutlineItem(layer.GetLayerName(), depth, destination);
            }
        }
    }

    public void WriteOffset(ModedLabel label)
    {
        PropertyValueWriter destination = this.CreateDestination(label.GetMode());
        int limit = this.context.GetOptions().GetOutlineLimit();
        // With a limit of 3, labels with index 0, 1 and 2 get outline items and index 3 does not.
        // The destination is built either way.
        if (label.GetIndex() < limit)
        {
            this.context.GetMetrics().AddOutlineItem(label.GetLabel5(), label.GetIndex(), destination);
        }
    }

    private PropertyValueWriter CreateDestination(Vector3D2 point)
    {
        String name = this.FormatIndex();
        // The point goes through the current link transform, so destinations built later in the
        // page reflect the state at that moment.
        return new PropertyValueWriter(name,
            this.context.GetLink().TransformPoint(point).ToPointF());
    }

    public float GetWidth()
    {
        return this.width;
    }

    public float GetHeight()
    {
        return this.height;
    }

    private StringListWriter GetObjectList()
    {
        // The list is created on first use, so pages with no resources write no list.
        if (this.objectList == null)
        {
            this.objectList = new StringListWriter();
        }

        return this.objectList;
    }
}
