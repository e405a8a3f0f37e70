/*
 * Walks a Garmenix node tree and forwards each node to the output document, mostly through kin on
 * entry and kio on exit of the object returned by asel(); form fields go to zkb on asek(). When
 * aseh().aphy() is true, paths lose invisible brushes and are rasterized, and images with
 * transparency are rasterized before they are forwarded. The renderCurrentPath flag is set in
 * EnterPath and reset in LeavePath, and it decides whether a path and its figures and segments are
 * written.
 */
using System.Drawing.Drawing2D;
using System.IO;
using Aspose.Rendering;

internal sealed class RenderVisitor : GarmenixRenderVisitor
{
    private readonly MetafileCanvasFactory canvasFactory = new MetafileCanvasFactory();
    private readonly IRenderDocument document;
    /// <summary>
    /// Stays false from a skipped path's EnterPath until its LeavePath, which hides its figures and
    /// segments.
    /// </summary>
    private bool renderCurrentPath = true;

    public RenderVisitor(Stream output)
        : this(output, new IExportOptions())
    {
    }

    public RenderVisitor(Stream output, IExportOptions options)
        : this(new IRenderDocument(output, options))
    {
    }

    public RenderVisitor(IRenderDocument painter)
    {
        this.document = painter;
    }

    public void VisitNode(GarmenixNode node)
    {
        // A MessageException anywhere in the subtree ends the walk without error; other exceptions
        // propagate.
        try
        {
            node.Accept(this);
        }
        catch (MessageException)
        {
        }
    }


    public void FinishOutput()
    {
        this.document.xft();
    }

    public override void EnterPage(GarmenixPage node)
    {
        this.document.xft(node.aoqu());
    }

    public override void LeavePage(GarmenixPage node)
    {
        this.document.xfu();
    }

    public override void EnterCanvas(GarmenixCanvas node)
    {
        this.document.asel().kin((ClipSource)node);
    }

    public override void LeaveCanvas(GarmenixCanvas node)
    {
        this.document.asel().kin(node);
    }

    public override void EnterGlyphs(GarmenixGlyphs node)
    {
        // Glyphs are forwarded as they are when avpi and avpj both have no brush or only a brush
        // of type 0; otherwise they are turned into a path.
        if ((node.avpi() == null || node.avpi().GetBrushType() == 0) && (node.avpj() == null || node.avpj().Brush() == null || node.avpj().Brush().GetBrushType() == 0))
        {
            this.document.asel().kin(node);
        }
        else
        {
            var graphicsPath = GarmenixPath.aoqx(node.aoqi(), node.avpg(), node.avpi(), node.avpj());
            graphicsPath.nuj(node.nuh());
            graphicsPath.SetTransform(node.nuh());
            if (((CompositeNodeBase)graphicsPath).nuh() == null)
            {
                // Makes sure a matrix exists so the following translation by avpt can be appended
                // to it.
                graphicsPath.SetTransform(new AffineMatrix2());
            }

            ((CompositeNodeBase)graphicsPath).nuh().alrz(node.avpt().X, node.avpt().Y, MatrixOrder.Append);
            graphicsPath.abra(node.avpn());
            graphicsPath.aoqs(node.avpu());
            // Visiting the new path sends it through EnterPath, so the same filtering and
            // rasterizing apply to it.
            graphicsPath.Accept(this);
        }
    }

    public override void EnterPath(GarmenixPath node)
    {
        // A false flag here means an enclosing path was skipped and has not been left yet, so this
        // path is skipped too.
        if (!renderCurrentPath)
        {
            return;
        }

        renderCurrentPath = this.ShouldRenderPath(node);

        if (renderCurrentPath)
        {
            if (this.document.aseh().aphy())
            {

                var brush = node.abra();
                if (brush != null)
                {
                    // A zero-width brush, or a solid brush whose aufg() is 0, is removed from the
                    // node before rasterizing. The local still holds the brush, so the second
                    // check runs on it.
                    if (brush.Width() == 0)
                    {
                        node.abra(null);
                    }

                    if (brush.Brush() != null && brush.Brush().GetBrushType() == BrushKind.Solid && ((SolidFillBrush)brush.Brush()).GetBrush().aufg() == 0)
                    {
                        node.abra(null);
                    }
                }

                new PathRasterizingVisitor().RasterizePath(node);
            }

            this.document.asel().kin(node);
        }
    }

    public override void LeavePath(GarmenixPath node)
    {
        // Closes only what EnterPath opened; the flag is then reset for the next path.
        if (renderCurrentPath)
        {
            this.document.asel().kio(node);
        }

        renderCurrentPath = true;
    }

    public override void EnterPathFigure(GarmenixPathFigure node)
    {
        if (renderCurrentPath)
        {
            this.document.asel().kin(node);
        }
    }

    public override void LeavePathFigure(GarmenixPathFigure node)
    {
        if (renderCurrentPath)
        {
            this.document.asel().kio(node);
        }
    }

    public override void EnterPolyLineSegment(GarmenixPolyLineSegment node)
    {
        if (renderCurrentPath)
        {
            this.document.asel().kin(node);
        }
    }

    public override void EnterBlock(BezierSegment2 node)
    {
        if (renderCurrentPath)
        {
            this.document.asel().kin(node);
        }
    }

    public override void EnterItem(RasterNode node)
    {
        // Only images whose pixels include transparency are rasterized, and only in aphy() mode.
        if (this.document.aseh().aphy() && HasTransparency(node))
        {
            node = new PathRasterizingVisitor().RasterizeImage(node);
        }
        // tgc may return null, in which case nothing is forwarded.
        node = node.tgc(this, this.canvasFactory, true, Output().aseh().aphp().wcm());
        if (node != null)
        {
            this.document.asel().kin(node);
        }
    }

    private static bool HasTransparency(RasterNode node)
    {
        using (BitMatrix gdistream = new BitMatrix(node.ImageData()))
        {
            // Non-alpha pixel formats return early, without the pixel scan done by ldn; the
            // BitMatrix is disposed either way.
            if (!System.Drawing.Image.IsAlphaPixelFormat(gdistream.aptb().PixelFormat))
            {
                return false;
            }
            return gdistream.ldn(false, false).arbg();
        }
    }

    public override void EnterBookmark(GarmenixBookmark node)
    {
        this.document.asel().kin(node);
    }

    public override void EnterOutlineItem(GarmenixOutlineItem node)
    {
        this.document.asel().kin(node);
    }

    public override void EnterTextField(GarmenixTextField node)
    {
        this.document.asek().zkb(node, this.document.asel());
    }

    public override void EnterComboBox(GarmenixComboBox node)
    {
        this.document.asek().zkb(node, this.document.asel());
    }

    public override void EnterCheckBox(GarmenixCheckBox node)
    {
        this.document.asek().zkb(node, this.document.asel());
    }

    private bool ShouldRenderPath(GarmenixPath node)
    {
        if (this.document.aseh().aphy() && this.document.aseh().aphp().arzc().alts() == bdu.WithoutText)
        {
            if (node.abra() != null && node.abra() == null)
            {
                var brush = node.abra();
                if (brush.Width() == 0)
                {
                    return false;
                }
                var brushType = brush.Brush().GetBrushType();
                if (brushType == BrushKind.Solid && ((SolidFillBrush)brush.Brush()).GetBrush().aufg() == 0)
                {
                    return false;
                }
            }

            // In aphy() mode with bdu.WithoutText, a path with no abra value is not rendered.
            // Outside that mode, or when alts() is not bdu.WithoutText, the path is always
            // rendered.
            if (node.abra() == null && node.abra() == null)
            {
                return false;
            }
        }
        return true;
    }

    public IRenderDocument Output()
    {
        return this.document;
    }
}
