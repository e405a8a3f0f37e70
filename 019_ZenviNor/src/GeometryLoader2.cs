/*
 * Walks a tree of drawing nodes as a visitor and forwards pages, groups, paths, text, images and
 * blocks to the current page of a DocumentWriter3. A parent node of 0 lets every filtered handler
 * through; any other value limits each handler to the page phases it lists. Each group is screened
 * by IsVisible when it opens. While a group is hidden, isVisible suppresses its paths, clips and
 * shadings, and hiddenDepth counts nested groups so their ends are skipped. Cancellation is
 * checked at every group open. Text that needs layout is rebuilt as a ShapeGroup and sent back
 * through the same visitor.
 */
using System;
using System.Threading;

class GeometryLoader2 : VisualNode
{
    private readonly DocumentWriter3 writer;
    /// <summary>
    /// Stays default unless the stream constructor assigns it.
    /// </summary>
    private CancellationToken cancellationToken;

    public GeometryLoader2(System.IO.Stream a, RenderOptions b, CancellationToken c = default) : this(new DocumentWriter3(a, b))
    {
        cancellationToken = c;

        // The chained constructor already passed the default token to the writer, so the real
        // token is pushed again once assigned.
        if (writer != null)
        {
            writer.SetCancellationToken(cancellationToken);
        }
    }

    private readonly TileRenderer7 tileRenderer = new TileRenderer7();
    private bool isVisible = true;
    /// <summary>
    /// Number of groups opened inside a hidden group whose ends have not yet been seen.
    /// </summary>
    private int hiddenDepth;

    public GeometryLoader2(DocumentWriter3 a)
    {
        writer = a;

        writer.SetCancellationToken(cancellationToken);
    }

    public void Visit(NodeBase5 a)
    {
        // Flag 0 means no phase restriction, so every handler below accepts the node.
        this.VisitWithFlags(a, 0);
    }

    public virtual void VisitWithFlags(NodeBase5 a, ParentNode b)
    {
        SetParentNode(b);

        // A PathParseException ends the walk quietly; any other exception propagates to the
        // caller.
        try
        {
            a.Visit(this);
        }
        catch (PathParseException e)
        {
        }
    }

    public void Finish()
    {
        writer.Finish();
    }

    public override void Add5(ToleranceValue a)
    {
        if (GetParentNode() == 0 || GetParentNode() == ParentNode.PageStart)
        {
            writer.BeginPage(a.GetUnit());
        }
    }

    public override void Remove5(ToleranceValue a)
    {
        if (GetParentNode() == 0 || GetParentNode() == ParentNode.PageEnd)
        {
            writer.EndPage();
        }
    }

    public override void Add4(VisitableNode2 a)
    {
        if (GetParentNode() == 0 || GetParentNode() == ParentNode.PageStart || GetParentNode() == ParentNode.PageContent)
        {
            writer.GetPage().WriteElement(a);
        }
    }

    public override void Remove4(VisitableNode2 a)
    {
        if (GetParentNode() == 0 || GetParentNode() == ParentNode.PageContent || GetParentNode() == ParentNode.PageEnd)
        {
            writer.GetPage().WriteGroup(a);
        }
    }

    public override void VisitTextShape(TextShape a)
    {
        if (GetParentNode() == 0 || GetParentNode() == ParentNode.PageContent)
        {
            // Text with neither a location of nonzero kind nor a bounds path of nonzero kind is
            // written as a plain run. Everything else is converted to a group.
            if ((a.GetLocation() == null || a.GetLocation().GetKind() == 0) && (a.GetBounds() == null || a.GetBounds().GetPath() == null || a.GetBounds().GetPath().GetKind() == 0))
            {
                writer.GetPage().WriteTextRun(a);
                return;
            }

            ShapeGroup b = ShapeGroup.FromText(a.GetText(), a.GetFont(), a.GetLocation(), a.GetBounds(), 1);

            b.SetNestedEntity(a.GetNestedEntity());
            b.SetCurrent(a.GetCurrent());

            // A transform must exist before the origin offset can be appended to it.
            if (b.GetCurrent() == null)
            {
                b.SetCurrent(new Transform2());
            }

            b.GetCurrent().Translate(a.GetOriginPoint().GetX(), a.GetOriginPoint().GetY(), MatrixOrder.Append);
            b.SetValue(a.GetValue());
            b.SetLabel(a.GetLabel());

            // Re-entering the visitor lets the generated group pass through Add2 and the same
            // visibility and rasterizing rules.
            b.Visit(this);
        }
    }

    public override void Add2(ShapeGroup a)
    {
        if (GetParentNode() == 0 || GetParentNode() == ParentNode.PageContent)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Inside a hidden group, nested groups are only counted so Remove2 can match their
            // ends.
            if (!isVisible)
            {
                hiddenDepth++;
                return;
            }

            isVisible = IsVisible(a);

            if (isVisible)
            {
                if (writer.GetContext().IsRasterizing())
                {
                    PenSettings b = a.GetPen();

                    if (b != null)
                    {
                        // The larger axis scale is used. A pen narrower than one scaled unit is
                        // widened to 0.25 + 0.75 × width scaled units. For example, width 0.5 at
                        // scale 1 becomes 0.625.
                        a.Flatten().GetScale(out double c, out double g);

                        double h = Math.Max(c, g);

                        if (b.GetWidth() * h < 1.0)
                        {
                            b.SetWidth((float)((0.25f + (0.75f * b.GetWidth())) / h));
                        }

                        // A solid pen with zero alpha loses its path, so it draws no stroke.
                        if (b.GetPath().GetKind() == 0 && ((SolidFill)b.GetPath()).GetShape().GetAlpha() == 0)
                        {
                            a.GetPen().SetPath(null);
                        }
                    }

                    new ElementRasterizer().RasterizeElement(a);
                }

                writer.GetPage().WriteAnnotation(a);
            }
        }
    }

    public override void Remove2(ShapeGroup a)
    {
        if (GetParentNode() == 0 || GetParentNode() == ParentNode.PageContent)
        {
            // Ends of groups counted while hidden are consumed here without touching isVisible.
            if (hiddenDepth > 0)
            {
                hiddenDepth--;
                return;
            }

            if (isVisible)
            {
                writer.GetPage().WriteEndRun(a);
            }

            // Reset after each visible group end or the hidden group's own end so the next
            // sibling group is evaluated afresh.
            isVisible = true;
        }
    }

    /// <summary>
    /// Paths, clips and shadings are dropped inside a hidden group. Images, drawing groups and
    /// bitmaps below are written whatever isVisible holds.
    /// </summary>
    public override void Add3(PathGeometry3 a)
    {
        if (GetParentNode() == 0 || GetParentNode() == ParentNode.PageContent)
        {
            if (isVisible)
            {
                writer.GetPage().WritePath(a);
            }
        }
    }

    public override void Remove3(PathGeometry3 a)
    {
        if (GetParentNode() == 0 || GetParentNode() == ParentNode.PageContent)
        {
            if (isVisible)
            {
                writer.GetPage().ClosePath(a);
            }
        }
    }

    public override void SetTarget(PointSequence3 a)
    {
        if (GetParentNode() == 0 || GetParentNode() == ParentNode.PageContent)
        {
            if (isVisible)
            {
                writer.GetPage().WriteClip(a);
            }
        }
    }

    public override void VisitFfj(MaterialSettings a)
    {
        if (GetParentNode() == 0 || GetParentNode() == ParentNode.PageContent)
        {
            writer.GetPage().WriteImage(a);
        }
    }

    public override void SetSource(BezierSegment a)
    {
        if (GetParentNode() == 0 || GetParentNode() == ParentNode.PageContent)
        {
            if (isVisible)
            {
                writer.GetPage().WriteShading(a);
            }
        }
    }

    public override void VisitKlr(DrawingGroup a)
    {
        if (GetParentNode() == 0 || GetParentNode() == ParentNode.PageContent)
        {
            // Each component of the canvas's current transform is converted from points to pixels,
            // so the drawing group renders at device resolution.
            Transform2 b = new Transform2(
            UnitConverter3.PointsToPixels(writer.GetContext().GetCanvas().GetGraphics().GetTransform().GetM11()),
            UnitConverter3.PointsToPixels(writer.GetContext().GetCanvas().GetGraphics().GetTransform().GetM12()),
            UnitConverter3.PointsToPixels(writer.GetContext().GetCanvas().GetGraphics().GetTransform().GetM21()),
            UnitConverter3.PointsToPixels(writer.GetContext().GetCanvas().GetGraphics().GetTransform().GetM22()),
            UnitConverter3.PointsToPixels(writer.GetContext().GetCanvas().GetGraphics().GetTransform().GetOffsetX()),
            UnitConverter3.PointsToPixels(writer.GetContext().GetCanvas().GetGraphics().GetTransform().GetOffsetY())
            );

            BitmapTexture c = a.RenderToImage(b, null);

            // A drawing group that renders to no image writes nothing.
            if (c != null)
            {
                writer.GetPage().WriteGlyphs(c);
            }
        }
    }

    public override void SetParent(BitmapTexture a)
    {
        if (GetParentNode() == 0 || GetParentNode() == ParentNode.PageContent)
        {
            // Bitmaps whose pixel data cannot be decoded, or that decode with zero width or
            // height, are skipped.
            if (!IsValidImage(a))
            {
                return;
            }

            // While rasterizing, images that have an alpha channel are replaced by a rasterized
            // copy before conversion.
            if (writer.GetContext().IsRasterizing() && HasTransparency(a))
            {
                a = new ElementRasterizer().CreateRasterizedCopy(a);
            }

            // Conversion can yield null, in which case nothing is written.
            a = a.ConvertForTarget(this, tileRenderer, true, GetReader().GetContext().GetOptions().GetIsCompressed());

            if (a != null)
            {
                writer.GetPage().WriteGlyphs(a);
            }
        }
    }

    private static bool HasTransparency(BitmapTexture a)
    {
        using (ImageBuffer b = new ImageBuffer(a.GetPixelData()))
        {
            // An invalid native bitmap handle counts as no transparency.
            if (!Canvas2.IsNativeValid(b.GetBitmap().GetHandle()))
            {
                return false;
            }

            return b.LockPixels(false, false).HasAlpha();
        }
    }

    private static bool IsValidImage(BitmapTexture a)
    {
        try
        {
            using (System.IO.MemoryStream b = new System.IO.MemoryStream(a.GetPixelData()))
            {
                RasterImage3 c = new RasterImage3(b);

                if (c.GetWidth() > 0)
                {
                    return c.GetHeight() > 0;
                }

                return false;
            }
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// These handlers ignore both the parent-node filter and visibility, so they write on every
    /// call.
    /// </summary>
    public override void VisitIxs(LayerReference a)
    {
        writer.GetPage().WriteTextStyle(a);
    }

    public override void VisitBab(ModedLabel a)
    {
        writer.GetPage().WriteOffset(a);
    }

    /// <summary>
    /// Blocks go to the page exporter together with the current page rather than straight to the
    /// page.
    /// </summary>
    public override void VisitBuf(TextBlock a)
    {
        writer.GetPageExporter().Add(a, writer.GetPage());
    }

    public override void VisitAbll(AxisLabelBlock a)
    {
        writer.GetPageExporter().Add(a, writer.GetPage());
    }

    public override void VisitTbs(ScaledItem2 a)
    {
        writer.GetPageExporter().Add(a, writer.GetPage());
    }

    private bool IsVisible(ShapeGroup a)
    {
        // Groups are hidden only while rasterizing in Outline mode. In that mode, a group with
        // neither pen nor paint is hidden. A stroke-only group is also hidden when its pen has
        // width 0 or is solid with alpha 0.
        if (writer.GetContext().IsRasterizing() && writer.GetContext().GetOptions().GetTransform().GetMode() == DrawingMode.Outline)
        {
            if (a.GetPen() != null && a.GetPaint() == null)
            {
                PenSettings b = a.GetPen();

                if (b.GetWidth() == 0.0f)
                {
                    return false;
                }

                if (b.GetPath().GetKind() == 0 && ((SolidFill)b.GetPath()).GetShape().GetAlpha() == 0)
                {
                    return false;
                }
            }

            if (a.GetPen() == null && a.GetPaint() == null)
            {
                return false;
            }
        }

        return true;
    }

    public DocumentWriter3 GetReader()
    {
        return writer;
    }
}
