/// <summary>
/// Routes a stream of document-walk callbacks to node writers that build a tree under one root
/// node. A text item opens or reuses a writer kept per item sequence number. Most other callbacks
/// go to the current writer, unless the state proxy is active, in which case its active handler
/// takes them. Images, tables and shapes enter and leave the proxy. Every helper is built with the
/// same root, passed in through GetBinding.
/// </summary>
internal class NavigationController : IPageReader
{
    private readonly CompositeNode5 root;
    protected readonly ContextOptions context;
    private readonly NodeTreeBuilder2 treeBuilder;
    private readonly StateProxy stateProxy;
    private readonly PageRegistry pageRegistry;
    private NodeWriterBase2 currentWriter;
    private readonly NodeWriterBase2 defaultWriter;
    /// <summary>
    /// Cache of writers by item sequence number; VisitText creates a writer when the slot gives
    /// null.
    /// </summary>
    private readonly IndexedList<NodeWriterBase2> writers = new IndexedList<NodeWriterBase2>();

    public NavigationController(ContextOptions context, CompositeNode5 root)
    {
        this.context = context;
        this.root = root;
        treeBuilder = new NodeTreeBuilder2(GetBinding);
        stateProxy = new StateProxy(this.context, GetBinding);
        pageRegistry = new PageRegistry(GetBinding);
        defaultWriter = new StandardState(this.context, GetBinding);
        // Until a text item is visited, callbacks go to the default writer, and LeaveText switches
        // back to it.
        currentWriter = defaultWriter;
    }

    public void Rewind()
    {
    }

    public void Seek()
    {
    }

    public bool IsEnabled
    {
        get { return false; }
    }

    public void Skip()
    {
        treeBuilder.CloseAllLevels();
    }

    public void VisitText(ChartAxisLayoutCache item)
    {
        // Items in a hidden section are skipped both here and in LeaveText, so visit and leave
        // stay paired.
        if (IsIgnored(item))
            return;

        if (stateProxy.IsActive())
        {
            stateProxy.GetActive().VisitText(item);
            return;
        }

        // A repeated sequence number reuses its writer without restarting its frame or registering
        // its scope again.
        NodeWriterBase2 writer = writers[item.GetSequence()];
        if (writer == null)
        {
            writer = CreateWriter(item);
            writers.Set(item.GetSequence(), writer);
            // OnBeginFrame runs before the scope is read, so the registered scope is the one the
            // writer holds after starting its frame.
            writer.OnBeginFrame();
            context.RegisterScope(item, writer.GetCurrentScope());
        }

        currentWriter = writer;
    }

    /// <summary>
    /// Has three outcomes. A page target gives a writer on that target. An open tree level gives an
    /// ErrorState on its current node. Otherwise a new record at the item's outline level is added
    /// under the root.
    /// </summary>
    private NodeWriterBase2 CreateWriter(ChartAxisLayoutCache item)
    {
        pageRegistry.Register(item);
        if (pageRegistry.HasTarget())
        {
            // Open levels are closed before anything is written to a page target.
            treeBuilder.CloseAllLevels();
            return new StandardState(context, pageRegistry.GetTarget());
        }

        treeBuilder.AppendLevel(item);
        if (treeBuilder.HasOpenLevels())
            return new ErrorState(context, treeBuilder.GetCurrentNode());

        BufferedRecord record = new BufferedRecord((int)item.GetOutlineLevel());
        record.SetIdentifier(ContextFactory.Create(item.GetCustomNodeId()));
        GetBinding.AddChild(record);
        return new StandardState(context, record);
    }

    public void LeaveText(ChartAxisLayoutCache item)
    {
        if (IsIgnored(item))
            return;

        if (stateProxy.IsActive())
        {
            stateProxy.GetActive().LeaveText(item);
            return;
        }

        // Ends the frame of whichever writer VisitText selected, then falls back to the default
        // writer.
        currentWriter.OnEndFrame();
        currentWriter = defaultWriter;
    }

    public void VisitImage(ElementInfo item)
    {
        // An image closes open levels and clears page registrations before handing control to the
        // proxy.
        treeBuilder.CloseAllLevels();
        pageRegistry.Clear();
        stateProxy.Enter(item);
    }

    public void LeaveImage(ElementInfo item)
    {
        stateProxy.Exit(item);
    }

    public void VisitTable(AttachArgs item)
    {
        stateProxy.Enter(item);
    }

    public void LeaveTable(AttachArgs item)
    {
        stateProxy.Exit(item);
    }

    public void VisitShape(BorderLayoutItem item)
    {
        stateProxy.Enter(item);
    }

    public void LeaveShape(BorderLayoutItem item)
    {
        // Shapes leave through Close, whereas images and tables leave through Exit.
        stateProxy.Close(item);
    }

    public void VisitList(HyperlinkData item)
    {
        if (stateProxy.IsActive())
        {
            stateProxy.GetActive().VisitList(item);
            return;
        }

        currentWriter.OpenKeyNode(item);
    }

    public void Advance()
    {
        if (stateProxy.IsActive())
        {
            stateProxy.GetActive().Advance();
            return;
        }

        currentWriter.CommitPending();
    }

    public void VisitField(ImageShape item)
    {
        if (stateProxy.IsActive())
        {
            stateProxy.GetActive().VisitField(item);
            return;
        }

        currentWriter.AddLeaf((DisplayInfo)item);
    }

    public void Commit()
    {
        if (stateProxy.IsActive())
        {
            stateProxy.GetActive().Commit();
            return;
        }

        currentWriter.LeaveScope();
    }

    public void VisitRun(FieldRun item)
    {
        if (stateProxy.IsActive())
        {
            stateProxy.GetActive().VisitRun(item);
            return;
        }

        currentWriter.Visit(item);
    }

    public void Rollback()
    {
        // The call is delegated only when the proxy is both active and pending; otherwise the
        // current writer ends the file.
        if (stateProxy.IsActive() && stateProxy.IsPending())
        {
            stateProxy.GetActive().Rollback();
            return;
        }

        currentWriter.EndFile();
    }

    public ILineBreaker VisitParagraph(ShapeLayoutNode item)
    {
        // When the item has no revision flag and tracking is off, the default writer handles the
        // paragraph, bypassing both the proxy and the current writer.
        if (!item.HasRevisionFlag() && !context.GetFlags().IsTrackingEnabled())
            return defaultWriter.CreateElement(item);

        if (!stateProxy.IsActive())
            return currentWriter.CreateElement(item);

        return stateProxy.GetActive().VisitParagraph(item);
    }

    public void Lock()
    {
        if (stateProxy.IsActive())
        {
            stateProxy.GetActive().Lock();
            return;
        }

        currentWriter.EndSection();
    }

    public void Unlock()
    {
        if (stateProxy.IsActive())
        {
            stateProxy.GetActive().Unlock();
            return;
        }

        currentWriter.CloseDocument();
    }

    public DrawingBuilder GetPosition()
    {
        if (!stateProxy.IsActive())
            return currentWriter.BuildResult();

        return stateProxy.GetActive().GetPosition();
    }

    /// <summary>
    /// Returns a newly created builder that does not depend on any writer.
    /// </summary>
    public DrawingBuilder GetLength()
    {
        return ContextFactory.Create();
    }

    public CompositeNode5 GetCurrent()
    {
        if (!stateProxy.IsActive())
            return currentWriter.GetCurrentScope();

        return stateProxy.GetActive().GetCurrent();
    }

    public void VisitBookmark(BookmarkNode item)
    {
        if (stateProxy.IsActive())
        {
            stateProxy.GetActive().VisitBookmark(item);
            return;
        }

        currentWriter.AddEntry(item);
    }

    private static bool IsIgnored(ChartAxisLayoutCache item)
    {
        return item.GetSection().IsHidden();
    }

    public CompositeNode5 GetBinding
    {
        get { return root; }
    }
}
