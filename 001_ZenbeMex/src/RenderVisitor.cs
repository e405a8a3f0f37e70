/*
 * Walks a block tree as a node visitor and forwards each node to a DocumentRenderer. Entering and
 * leaving a block begins and ends a page. Drawing nodes go to the current page's bqfj() content,
 * anchors and bindings go to page-level bqfe/bqfg calls, and text nodes go to the renderer's
 * document sink along with the current page. Every node handler uses GetCurrentPage, so it relies
 * on the page begun by Visit. Flush finishes the renderer once emitting is done.
 */
using System.IO;

internal sealed class RenderVisitor : INodeVisitor2
{
    private readonly DocumentRenderer renderer;

    /// <summary>
    /// Largest czxh() value seen when each page ends; it stays 0 until a block has been left.
    /// </summary>
    private int maxDepth;

    public RenderVisitor(Stream stream, Host host)
        : this(new DocumentRenderer(stream, host))
    {
    }

    public RenderVisitor(DocumentRenderer documentRenderer)
        : base()
    {
        // Sets the renderer's field range before storing it; the upper limit is 32767 when the
        // context's cgmc() flag is set and 1000000 otherwise.
        documentRenderer.SetFieldRange(new Options(documentRenderer.GetContext().afxn().azhg(), true, documentRenderer.GetContext().afxv().cgmc() ? 32767f : 1000000f));
        this.renderer = documentRenderer;
    }

    public void Emit(BlockData block)
    {
        // Blocks more than 28 levels deep are visited through a NodeCloner copy instead of the
        // original.
        if (DepthMeasurer.MeasureDepth(block) > 28)
        {
            block = (BlockData)NodeCloner.Clone(block);
        }
        block.aaec(this);
    }

    public void Flush()
    {
        this.renderer.Finish();
    }

    public override void Visit(BlockData block)
    {
        this.renderer.BeginPageSized(block.aadv());
    }

    public override void Leave(BlockData block)
    {
        // Read before EndPage, while the page is still current.
        int depth = this.renderer.GetCurrentPage().bqfj().czxh();
        if (depth > this.maxDepth)
        {
            this.maxDepth = depth;
        }
        this.renderer.EndPage();
    }

    public override void aguy(ShapeGroup group)
    {
        this.renderer.GetCurrentPage().bqfj().aguy(group);
    }

    public override void aguz(ShapeGroup group)
    {
        this.renderer.GetCurrentPage().bqfj().aguz(group);
    }

    /// <summary>
    /// The page's bool answer is passed back to the traversal.
    /// </summary>
    public override bool aguy(HitTestElement element)
    {
        return this.renderer.GetCurrentPage().bqfe(element);
    }

    public override void aguy(ShapeNode2 shape)
    {
        // Shapes whose ebqf() is true are left out of the page.
        if (shape.ebqf())
        {
            return;
        }
        this.renderer.GetCurrentPage().bqfj().aguy(shape);
    }

    public override void aguy(DrawingShape shape)
    {
        this.renderer.GetCurrentPage().bqfj().aguy(shape);
    }

    public override void aguy(Border3 border)
    {
        this.renderer.GetCurrentPage().bqfj().aguy(border);
    }

    public override void aguy(TextAnchor2 anchor)
    {
        this.renderer.GetCurrentPage().bqfe(anchor);
    }

    public override void aguy(AnchoredPoint point)
    {
        this.renderer.GetCurrentPage().bqfe(point);
    }

    public override void aguy(PositionedTextNode text)
    {
        // This text node and the three below go to the document sink together with the current
        // page, not to the page content.
        this.renderer.GetDocumentSink().dtfc(text, this.renderer.GetCurrentPage());
    }

    public override void aguy(Caption2 caption)
    {
        this.renderer.GetDocumentSink().dtfc(caption, this.renderer.GetCurrentPage());
    }

    public override void aguy(PlacedTextLine line)
    {
        this.renderer.GetDocumentSink().dtfc(line, this.renderer.GetCurrentPage());
    }

    public override void aguy(Hyperlink2 hyperlink)
    {
        this.renderer.GetDocumentSink().dtfc(hyperlink, this.renderer.GetCurrentPage());
    }

    public override void aguy(wyl node)
    {
        this.renderer.GetCurrentPage().bqfe(node);
    }

    public override void aguz(wyl node)
    {
        this.renderer.GetCurrentPage().bqfg(node);
    }

    public override void aguy(VisitableBinding binding)
    {
        this.renderer.GetCurrentPage().bqfe(binding);
    }

    public override void aguz(VisitableBinding binding)
    {
        this.renderer.GetCurrentPage().bqfg(binding);
    }

    public override void aguy(Background background)
    {
        this.renderer.GetCurrentPage().bqfj().aguy(background);
    }

    public DocumentRenderer Context()
    {
        return this.renderer;
    }

    public int MaxDepth()
    {
        return this.maxDepth;
    }
}
