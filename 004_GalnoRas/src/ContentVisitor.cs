/// <summary>
/// Walks a layout tree and forwards each node to the page writer of the render context. Form-field
/// nodes go to the context's form-field collection instead.
/// </summary>
internal sealed class ContentVisitor : NodeVisitor, IHandleProvider
{
    public ContentVisitor(RenderContext context)
    {
        // The size limit passed to the image builder is 32767 when the PDF options impose a size
        // limit, and 1000000 otherwise. This visitor is also passed in as the handle provider.
        this.imageBuilder = new ImageLayoutBuilder(context.GetSettings().GetHost().GetImageCache(), true, (!context.GetSettings().GetPdfOptions().HasSizeLimit()) ? 1000000f : 32767f, this);
        this.context = context;
    }

    /// <summary>
    /// Double dispatch through the descriptor, so the Visit/Leave overloads for its runtime type
    /// run.
    /// </summary>
    public void Accept(SizeDescriptor descriptor)
    {
        descriptor.Accept(this);
    }

    public void Flush()
    {
        this.context.Flush();
    }

    public override void Visit(SizeDescriptor descriptor)
    {
        // BeginPage here and EndPage in Leave bracket everything painted for one page.
        this.context.BeginPage(descriptor.Size);
    }

    public override void Leave(SizeDescriptor descriptor)
    {
        this.context.EndPage();
    }

    public override void Visit(CloneableNode node)
    {
        this.context.GetPageWriter().PaintContentElement(node);
    }

    public override void Leave(CloneableNode node)
    {
        this.context.GetPageWriter().CloseElement(node);
    }

    public override void Visit(StyledText text)
    {
        this.context.GetPageWriter().PaintTaggedElement(text);
    }

    public override void Visit(AnnotationShape shape)
    {
        this.context.GetPageWriter().PaintBlock(shape);
    }

    public override void Visit(DrawingShape shape)
    {
        // Resolve may return null. Such a shape is skipped and nothing is painted for it.
        shape = shape.Resolve(this, this.imageBuilder, this.context.GetSettings().GetImageOptions().GetImageSettings().GetResampleMode());
        bool flag = shape != null;
        if (flag)
        {
            this.context.GetPageWriter().PaintImage(shape);
        }
    }

    public override void Visit(BookmarkAnchor anchor)
    {
        this.context.GetPageWriter().WriteLink(anchor);
    }

    public override void Visit(FieldNode field)
    {
        this.context.GetPageWriter().WriteTextRun(field);
    }

    public override void Visit(TextElement2 element)
    {
        this.context.GetFormFields().AddField(element, this.context.GetPageWriter());
    }

    public override void Visit(TextLayoutItem item)
    {
        this.context.GetFormFields().AddField(item, this.context.GetPageWriter());
    }

    public override void Visit(PositionedLayoutElement element)
    {
        this.context.GetFormFields().AddField(element, this.context.GetPageWriter());
    }

    public override void Visit(PositionedItem item)
    {
        this.context.GetFormFields().AddField(item, this.context.GetPageWriter());
    }

    public override void Visit(NamedIndexNode node)
    {
        this.context.GetPageWriter().BeginMarkedContent(node);
    }

    public override void Leave(NamedIndexNode node)
    {
        this.context.GetPageWriter().EndMarkedContent(node);
    }

    public override void Visit(Footer2 footer)
    {
        this.context.GetPageWriter().BeginArtifact(footer);
    }

    public override void Leave(Footer2 footer)
    {
        this.context.GetPageWriter().EndArtifact(footer);
    }

    public RenderContext GetContext()
    {
        return this.context;
    }

    /// <summary>
    /// Without a host this falls back to NullEventSink, so a missing host causes no null
    /// dereference here.
    /// </summary>
    public IProcessor Handle()
    {
        bool flag = this.GetContext().GetSettings().GetHost() == null;
        IProcessor result;
        if (flag)
        {
            result = NullEventSink.Instance;
        }
        else
        {
            result = this.GetContext().GetSettings().GetHost().Handle();
        }
        return result;
    }

    private readonly RenderContext context;

    private readonly ImageLayoutBuilder imageBuilder;
}
