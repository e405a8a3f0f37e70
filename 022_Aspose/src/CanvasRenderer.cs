/*
 * Receives visitor calls for Garmenix nodes and turns them into drawing operators in one content
 * block, then writes that block out as a dictionary object followed by the content. A path
 * recorder, a state writer and a stroke renderer all write into the same content block, and they
 * share the layer's fill helper, which holds the current transform. Nodes with content are
 * bracketed by PushState and PopState, which save and restore that helper's state in the content.
 * BeginContainer pairs with DrawCanvas, and DrawPath pairs with ClipPath, which writes the paint
 * operator. Links, form fields and elements are collected into an annotation list that the
 * dictionary refers to.
 */
using System;
using System.IO;
using System.Text;
using Aspose.Rendering;
using PointF = System.Drawing.PointF;
using RectangleF = System.Drawing.RectangleF;
using Size = System.Drawing.Size;
using SizeF = System.Drawing.SizeF;

internal sealed class CanvasRenderer : AdjustmentLayerBase
{
    private readonly float width;
    private readonly float height;
    private readonly ContentBlock content;
    private readonly PathRecorder pathRecorder;
    private readonly PathStateWriter stateWriter;
    private readonly StrokeRenderer strokeRenderer;
    /// <summary>
    /// Created only on first use by GetAnnotations, so it stays null and no annotation entry is
    /// written when nothing was added.
    /// </summary>
    private StringListSerializer annotations;

    public CanvasRenderer(RenderContext3 context, float width, float height) : base(context)
    {
        this.width = width;
        this.height = height;
        content = new ContentBlock(layer);
        pathRecorder = new PathRecorder(content);
        stateWriter = new PathStateWriter(layer, content);
        strokeRenderer = new StrokeRenderer(layer, layer.GetHeader(), content);
        layer.GetFillHelper().Reset();
        // With the usual (a, b, c, d, e, f) element order this negates y and shifts it by the
        // height, so y = 0 maps to the canvas height and later coordinates run downward.
        layer.GetFillHelper().Apply(new AffineMatrix2(1f, 0f, 0f, -1f, 0f, this.height), content);
        PointLabelWriter label = CreateLabel(PointF.Empty);
        // Registers a destination at the canvas origin, keyed by one more than the layer info
        // count at construction time.
        layer.GetMaskInfo().AddDestination(GetLayer().GetLayerInfo().GetCount() + 1, label);
    }

    public void ClearCanvas()
    {
        // Only flushes pending state-writer output; nothing already written to the content is
        // removed.
        stateWriter.Flush();
    }

    public void BeginContainer(ClipSource source)
    {
        // Flushes pending output first so it lands outside the state that PushState saves.
        stateWriter.Flush();
        PushState(source, false);
    }

    public void DrawCanvas(GarmenixCanvas canvas)
    {
        // Closes the state opened by BeginContainer. PopState tests the same condition as
        // PushState, so both calls must receive the same canvas for save and restore to stay
        // balanced.
        PopState(canvas, false);
        if (canvas.GetHyperlink() != null)
        {
            AddLink(canvas.GetHyperlink());
        }
    }

    public void DrawGlyphs(GarmenixGlyphs glyphs)
    {
        // Save, glyph output and restore all happen in this one call, so glyphs need no closing
        // call.
        PushState(glyphs, false);
        stateWriter.WriteGlyphs(glyphs);
        if (glyphs.GetHyperlink() != null)
        {
            AddLink(glyphs.GetHyperlink());
        }

        PopState(glyphs, false);
    }

    public void DrawPath(GarmenixPath path)
    {
        stateWriter.Flush();
        MessageException error;
        // An invalid fill throws only when a warning handler exists and returns false from Handle;
        // with no handler the error is dropped and drawing continues.
        if (path.GetFill() != null
            && !GetLayer().GetWorkingPalette().TryValidate(path.GetFill(), out error)
            && GetLayer().GetOptions().GetWarningHandler() != null
            && !GetLayer().GetOptions().GetWarningHandler().Handle(error))
        {
            throw error;
        }

        // Forces a state save when the path has data, even if it has no other content. ClipPath
        // must later pop with the same flag, or save and restore fall out of step.
        PushState(path, ContentChecks.HasPathData(path));
        if (path.GetFill() != null)
        {
            strokeRenderer.DrawBrushPath(path.GetFill(), false, ((CompositeNodeBase)path).GetTransform());
        }

        if (path.GetStroke() != null)
        {
            try
            {
                strokeRenderer.DrawStroke(path.GetStroke());
            }
            catch (TransformWrapper ex)
            {
                if (GetLayer().GetOptions().GetWarningHandler() == null || !GetLayer().GetOptions().GetWarningHandler().Handle(ex))
                {
                    throw;
                }
            }
        }
    }

    public void ClipPath(GarmenixPath path)
    {
        // The paint operator ends the path data written by the figure and segment calls. An empty
        // string is written when the path has neither fill nor stroke.
        content.WriteText(BuildPaintOperator(path));
        if (path.GetHyperlink() != null)
        {
            AddLink(path.GetHyperlink());
        }

        PopState(path, ContentChecks.HasPathData(path));
    }

    /// <summary>
    /// With both fill and stroke, IsClosed picks one of two operators, and '*' may be added. Fill
    /// alone gives 'f', or 'f*' for even-odd. Stroke alone is chosen by IsClosed and never gets the
    /// even-odd suffix.
    /// </summary>
    private static string BuildPaintOperator(GarmenixPath path)
    {
        StringBuilder builder = new StringBuilder();
        if (path.GetFill() != null && path.GetStroke() != null)
        {
            builder.Append(path.IsClosed() ? StringTable.DecodeString(2109489874) : StringTable.DecodeString(2109489834));
            if (path.GetFillRule() == GarmenixFillRule.EvenOdd)
            {
                builder.Append('*');
            }
        }
        else if (path.GetFill() != null)
        {
            builder.Append('f');
            if (path.GetFillRule() == GarmenixFillRule.EvenOdd)
            {
                builder.Append('*');
            }
        }
        else if (path.GetStroke() != null)
        {
            builder.Append(path.IsClosed() ? StringTable.DecodeString(2109489826) : StringTable.DecodeString(2109501857));
        }

        return builder.ToString();
    }

    public void BeginFigure(GarmenixPathFigure figure)
    {
        pathRecorder.EnterPathFigure(figure);
    }

    public void EndFigure(GarmenixPathFigure figure)
    {
        pathRecorder.LeavePathFigure(figure);
    }

    public void AddPolyLine(GarmenixPolyLineSegment segment)
    {
        pathRecorder.EnterPolyLineSegment(segment);
    }

    public void AddBezier(BezierSegment2 segment)
    {
        pathRecorder.EnterBlock(segment);
    }

    public void DrawRaster(RasterNode item)
    {
        stateWriter.Flush();
        RectangleF bounds = item.Bounds();
        // A null or zero profile leaves the bounds as given; otherwise the profile adjusts them
        // before drawing.
        if (!RelativeBounds.IsNullOrZero(item.ColorProfile()))
        {
            bounds = item.ColorProfile().ApplyWithOverflow(bounds);
        }

        strokeRenderer.DrawImageData(item.ImageData(), item.ColorProfile(), bounds, item.Effects(), true, item);
        // When the raster has a Mask value, it is added as a link annotation under the current
        // transform.
        if (item.Mask() != null)
        {
            AddLink(item.Mask());
        }
    }

    public void DrawStreamImage(int imageKind, Size pixelSize, SizeF displaySize, Action<Stream> writeImage, Action<Stream> writeMask)
    {
        // Flushes so that pending state output comes before the image.
        stateWriter.Flush();
        strokeRenderer.DrawStreamImage(imageKind, pixelSize, displaySize, writeImage, writeMask);
    }

    internal void AddFormField(FormFieldWriter field)
    {
        GetAnnotations().Add(field.DescribeIndex());
    }

    internal void AddElement(ElementRenderer element)
    {
        GetAnnotations().Add(element.DescribeIndex());
    }

    public override void ApplyTo(ImageResourceWriter writer)
    {
        // The dictionary is written before the content block and refers to the content by its
        // index.
        WriteDictionary(writer);
        content.ApplyTo(writer);
    }

    private void WriteDictionary(ImageResourceWriter writer)
    {
        writer.AddEntry(this);
        writer.BeginDictionary();
        writer.WriteEntry(StringTable.DecodeString(2109726219), StringTable.DecodeString(2109711157));
        writer.WriteEntry(StringTable.DecodeString(2109711262), layer.GetLayerInfo().DescribeIndex());
        writer.WriteEntry(StringTable.DecodeString(2109711137), content.DescribeIndex());
        writer.WriteValue(StringTable.DecodeString(2109724469), new RectangleF(0f, 0f, width, height));
        // This entry is written only outside plain mode.
        if (!layer.IsPlainMode())
        {
            writer.WriteEntry(StringTable.DecodeString(2109711185), StringTable.DecodeString(2109711170));
        }

        if (annotations != null)
        {
            writer.WriteKey(StringTable.DecodeString(2109710992));
            annotations.WriteTo(writer);
        }

        writer.EndDictionary();
        writer.Finish();
    }

    private void PushState(ClipSource source, bool force)
    {
        // Without force, a node that reports no content gets no save, no transform and no clip.
        if (force || ContentChecks.HasContent(source))
        {
            stateWriter.Flush();
            // Saves before applying the node transform, so the Restore in PopState removes that
            // transform again.
            layer.GetFillHelper().Save(content);
            if (ContentChecks.HasVisibleNode(source))
            {
                layer.GetFillHelper().Apply(source.GetTransform(), content);
            }

            if (ContentChecks.HasCompositeChildren(source))
            {
                PathRecorder recorder = new PathRecorder(content);
                GarmenixPath clip = source.GetClip();
                // A clip with a non-identity transform is cloned and then transformed, so the
                // source node's path stays unchanged; a null or identity transform uses the clip
                // as it is.
                if (((CompositeNodeBase)clip).GetTransform() != null && !((CompositeNodeBase)clip).GetTransform().IsIdentity())
                {
                    clip = clip.Clone();
                    clip.Transform(((CompositeNodeBase)clip).GetTransform());
                }

                // Replays the clip geometry into the content through a fresh recorder, then writes
                // the closing operator, so the clip applies until the matching Restore.
                clip.Accept((GarmenixRenderVisitor)recorder);
                content.WriteText(StringTable.DecodeString(2109710978));
            }
        }
    }

    private void PopState(ClipSource source, bool force)
    {
        if (force || ContentChecks.HasContent(source))
        {
            stateWriter.Flush();
            layer.GetFillHelper().Restore(content);
        }
    }

    private void AddLink(JumpLink link)
    {
        // The link bounds pass through the current transform, so they are stored in canvas
        // coordinates with y flipped.
        ImageObject annotation = new ImageObject(layer, layer.GetFillHelper().Transform(link.GetBounds()), JumpAction.FromJump(link));
        GetAnnotations().Add(annotation.DescribeIndex());
        layer.GetMaskInfo().AddMapping((IMappingApplier)annotation);
    }

    public void AddBookmark(GarmenixBookmark bookmark)
    {
        PointLabelWriter label = CreateLabel(bookmark.GetPosition());
        layer.GetMaskInfo().AddDestination(bookmark.GetName(), label);
        int outlineLevel = layer.GetOptions().GetBookmarkOutlineLevel();
        // Every bookmark gets a destination, but it enters the outline only when the configured
        // level is above zero and the bookmark is not hidden. All bookmarks use that one level.
        if (outlineLevel > 0 && !bookmark.IsHidden())
        {
            layer.GetChannelInfo().AddOutline(bookmark.GetName(), outlineLevel, label);
        }
    }

    public void AddOutlineItem(GarmenixOutlineItem item)
    {
        PointLabelWriter label = CreateLabel(item.Origin());
        int levelLimit = layer.GetOptions().GetOutlineLevelLimit();
        // Items enter the outline only when their level is below the limit. With limit 3, level 2
        // is added and level 3 is not, although its label is still created.
        if (item.Level() < levelLimit)
        {
            layer.GetChannelInfo().AddOutline(item.Title(), item.Level(), label);
        }
    }

    private PointLabelWriter CreateLabel(PointF point)
    {
        // Each label refers to this canvas by its index and stores the point after the current
        // transform has been applied.
        return new PointLabelWriter(DescribeIndex(), layer.GetFillHelper().Transform(point));
    }

    public float Width()
    {
        return width;
    }

    public float Height()
    {
        return height;
    }

    private StringListSerializer GetAnnotations()
    {
        if (annotations == null)
        {
            annotations = new StringListSerializer();
        }

        return annotations;
    }
}
