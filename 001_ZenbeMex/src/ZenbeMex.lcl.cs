/// <summary>
/// Writes layout content through an XML writer over a caller stream, sending each node type either
/// to the session or to the markup renderer. The public constructor builds the writer with the
/// options' encoding and formatting, wraps it in a RenderSession, and gives that session plus a
/// SessionWriter to the base. SetOptions must run before Prepare for part indexes to be collected.
/// Images are simplified by PrepareImage and, when the save options ask for it, drawn into a
/// separate in-memory source first.
/// </summary>
internal sealed class StreamRenderer : StreamBase3
{
    /// <summary>
    /// Initializes a new instance of the <see cref="StreamRenderer"/> class.
    /// </summary>
    /// <param name="stream">The stream to write to.</param>
    /// <param name="options">Image save options.</param>
    public StreamRenderer(System.IO.Stream stream, ImageRenderOptions options)
        : this(new XmlDocumentWriter(stream, CustomEncoderFallback2.WithCustomFallback(options.GetEncoding()), options.GetPrettyFormat()), options)
    {
    }

    private StreamRenderer(XmlDocumentWriter s, ImageRenderOptions options)
        : this(new RenderSession(s, options))
    {
    }

    private StreamRenderer(RenderSession sr)
        : base(sr, new SessionWriter(sr))
    {
        session = sr;
        cloneMap = new System.Collections.Generic.Dictionary<object, object>();
    }

    /// <summary>
    /// Collects part indices from the current options, if any.
    /// </summary>
    protected override void Prepare()
    {
        // Stays null when no options were set, and then Render(IndexedNameNode) does nothing.
        if (options != null)
        {
            indexVisitor = new PartIndexVisitor();
            options.Accept(indexVisitor);
        }
    }

    /// <summary>
    /// Renders the part with the node's index.
    /// </summary>
    /// <param name="brickDocument">The node to render.</param>
    public override void Render(IndexedNameNode brickDocument)
    {
        if (indexVisitor != null)
        {
            session.OpenSource(indexVisitor.GetPartStream(brickDocument.GetIndex()));
        }
    }

    /// <summary>
    /// Renders an image node.
    /// </summary>
    /// <param name="brick">Node to render.</param>
    public override void Render(ImageNode2 brick)
    {
        brick = PrepareImage(brick);
        if (GetContext().GetSession().GetSaveOptions().RenderImagesSeparately())
        {
            // Taken now because RenderImage below can replace brick or return null.
            System.Drawing.PointF location = brick.GetLocation();
            System.Drawing.SizeF size = brick.GetSize();
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            // A layout item sized like the image and an empty group wrap the drawing; the
            // EndRender calls close them in reverse order of opening.
            TextStreamSource value = session.OpenSource(memoryStream);
            LayoutItem2 value2 = new LayoutItem2(brick.GetSize().Width, brick.GetSize().Height);
            GroupShape4 layoutEntity = new GroupShape4(null);
            value.StartWriting();
            value.Render(value2);
            value.Render(layoutEntity);
            brick = ImageVisibility.RenderImage(brick, value, GetCursor(), GetStateStack().Peek());
            value.EndRender(layoutEntity);
            value.EndRender(value2);
            value.FinishWriting();
            MarkupRenderer markupRenderer = (MarkupRenderer)GetWriter().GetRenderer();
            // A non-null result is written as a node. Null means the drawing went into
            // memoryStream, which is rewound and written as image data at the saved position and
            // size.
            if (brick != null)
            {
                markupRenderer.Visit(brick);
                return;
            }

            memoryStream.Position = 0L;
            markupRenderer.WriteImage(memoryStream, location, size, true);
        }
        else
        {
            base.Render(brick);
        }
    }

    public override void Render(ChartOptions layoutEntities)
    {
        GetWriter().GetRenderer().Visit(layoutEntities);
    }

    public override void Render(SelectableRegion drawDocument)
    {
        GetWriter().GetRenderer().Visit(drawDocument);
    }

    public VisitableGroup GetOptions()
    {
        return options;
    }

    public void SetOptions(VisitableGroup value)
    {
        options = value;
    }

    private ImageNode2 PrepareImage(ImageNode2 brick)
    {
        GroupShape4 group = brick.GetContent() as GroupShape4;
        if (group != null && group.GetTransform() != null)
        {
            // Clones through the shared cloneMap and clears the transform on the clone only, so
            // the source group keeps its transform.
            group = (GroupShape4)group.Clone(cloneMap);
            group.SetTransform(null);
        }

        // Only a vector image without bytes whose group has nested content is rasterized; anything
        // else is returned as passed in.
        if (brick.HasImageBytes() || brick.GetImageKind() != BlockKind3.Vector || group == null || !EmptinessChecks.HasNestedValue(group))
        {
            return brick;
        }

        System.Drawing.RectangleF rectangleF = BrushBounds.ToRectangle(group.GetBounds());
        byte[] src = GroupRasterizer.Rasterize(group, rectangleF, 512f, session.GetOptions().GetImageOptions().GetRenderingQuality());
        return new ImageNode2(rectangleF.Location, rectangleF.Size, src);
    }

    private PartIndexVisitor indexVisitor;

    private VisitableGroup options;

    private readonly RenderSession session;

    private readonly System.Collections.Generic.Dictionary<object, object> cloneMap;
}
