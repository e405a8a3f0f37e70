/*
 * Builds a document node tree while a caller feeds it runs, links, records and bookmarks.
 * Containers opened by OpenKeyNode or AddLeaf go on scopeStack and take later nodes until
 * CommitPending or LeaveScope pops them; with the stack empty, nodes go to GetCurrentScope. Text
 * goes through a TextRunWriter that StartWriter pushes on the context's writer stack and EndFile
 * pops, and opening a container ends the current writer first. A link closed by CommitPending
 * stays pending, so an identical link opened next reuses its node.
 */
using System;
using System.Collections.Generic;

internal abstract class NodeWriterBase2
{
    protected TextRunWriter currentWriter;
    /// <summary>
    /// Last run that set the text context; once set, neutral runs do not replace it.
    /// </summary>
    protected FieldRun lastNode;

    /// <summary>
    /// Most recently created link, compared with the next one so identical neighbours can share a
    /// node.
    /// </summary>
    private HyperlinkData lastLink;
    /// <summary>
    /// Set by CommitPending and cleared by Visit, CreateElement, AppendNode and AddLeaf; a merge
    /// needs it to be non-null.
    /// </summary>
    private HyperlinkNode pendingLink;
    protected readonly ContextOptions context;
    protected readonly CompositeNode5 rootScope;
    protected readonly BoundsCalculator idMap;

    protected abstract CompositeNode5 GetScope(FieldRun run);

    public abstract CompositeNode5 GetCurrentScope();

    protected abstract bool ShouldNest(FieldRun run);

    protected readonly Stack<CompositeNode5> scopeStack = new Stack<CompositeNode5>();

    protected NodeWriterBase2(ContextOptions context, CompositeNode5 rootScope)
    {
        this.rootScope = rootScope;
        this.context = context;
        idMap = new BoundsCalculator();
    }

    internal void Visit(FieldRun d)
    {
        ClearPending();
        if (ShouldNest(d))
        {
            StartWriter(d);
        }
        else
        {
            TrackNode(d);
        }
    }

    internal ILineBreaker CreateElement(ShapeLayoutNode d)
    {
        ClearPending();
        return ContextFactory.Create(d, GetScope(d), context);
    }

    /// <summary>
    /// In flat mode the open text writer is closed and a fresh builder is pushed; otherwise the
    /// current scope is laid out and pushed. CloseDocument pops what is pushed here.
    /// </summary>
    internal void EndSection()
    {
        DrawingBuilder elementToInsert;
        if (context.GetSettings().IsFlatMode())
        {
            EndFile();
            elementToInsert = ContextFactory.Create();
        }
        else
        {
            elementToInsert = BuildResult();
        }
        context.GetWriterStack().Push(elementToInsert);
    }

    internal void CloseDocument()
    {
        if (context.GetSettings().IsFlatMode())
        {
            // In flat mode the top entry is cast to VisitableBinding and given bounds from idMap
            // plus the context origin before it is popped.
            VisitableBinding d = (VisitableBinding)context.GetWriterStack().Peek();
            d.SetTarget(new Context3(idMap.Calculate(d), context.GetOrigin()));
        }
        context.GetWriterStack().Pop();
    }

    internal void OpenKeyNode(HyperlinkData d)
    {
        // A merge reuses the pending node: the earlier link's id becomes its link id, the new link
        // shares that link id, and the node is pushed again rather than appended; PushNode then
        // gives it a new id.
        if (MatchesLastLink(d))
        {
            lastLink.SetLinkId(lastLink.GetId());
            d.SetLinkId(lastLink.GetLinkId());
            PushNode(pendingLink, d);
            return;
        }
        HyperlinkNode e = new HyperlinkNode(d.IsExternal(), d.GetTooltip());
        if (d.IsExternal())
        {
            e.SetAddress(d.GetAddress());
        }
        AppendNode(e);
        PushNode(e, d);
        lastLink = d;
    }

    private bool MatchesLastLink(HyperlinkData d)
    {
        if (lastLink == null || pendingLink == null)
        {
            return false;
        }
        // Addresses and tooltips are compared ordinally, and the external flag must also match.
        return (string.Equals(lastLink.GetAddress(), d.GetAddress(), StringComparison.Ordinal)
                && (lastLink.IsExternal() == d.IsExternal())
                && string.Equals(lastLink.GetTooltip(), d.GetTooltip(), StringComparison.Ordinal));
    }

    private void ClearPending()
    {
        pendingLink = null;
    }

    private void AppendNode(ContainerNode d)
    {
        ClearPending();
        // With no open container, children go to the scope the subclass reports.
        CompositeNode5 topStack = (scopeStack.Count > 0) ? scopeStack.Peek() : GetCurrentScope();
        topStack.AddChild(d);
    }

    /// <summary>
    /// Closes any text writer so later text starts inside the new container, then gives the node
    /// and its display info the same fresh id.
    /// </summary>
    private void PushNode(ContainerNode d, DisplayInfo e)
    {
        EndFile();
        e.SetId(context.NextId());
        d.GetAttributes().SetId(e.GetId());
        scopeStack.Push(d);
    }

    internal void CommitPending()
    {
        // Expects a hyperlink on top of the stack; any other node type there fails the cast.
        pendingLink = (HyperlinkNode)scopeStack.Peek();
        PopScope();
    }

    private void PopScope()
    {
        scopeStack.Pop();
    }

    internal void AddLeaf(DisplayInfo d)
    {
        ClearPending();
        RecordBuilder e = new RecordBuilder();
        AppendNode(e);
        PushNode(e, d);
    }

    internal void LeaveScope()
    {
        PopScope();
    }

    /// <summary>
    /// A bookmark gets a node in the current container but is not pushed, so that node never
    /// receives children.
    /// </summary>
    public void AddEntry(BookmarkNode d)
    {
        ScopeNode2 e = new ScopeNode2();
        d.SetId(context.NextId());
        e.GetAttributes().SetId(d.GetId());
        AppendNode(e);
    }

    internal void OnBeginFrame() { }
    internal void OnEndFrame() { }

    /// <summary>
    /// The run's character count selects the name. With name groups on, the writer is unnamed and
    /// its buffer is wrapped in a named group, unless the run is an ElementHandler or the name
    /// equals the default.
    /// </summary>
    private void StartWriter(FieldRun d)
    {
        EndFile();
        string e = IdentifierLookup.GetPrimaryName(d.GetCharacterCount());
        currentWriter = new TextRunWriter(context.GetSettings().UsesNameGroups() ? string.Empty : e, context.NextId());
        IDeepCopyable x = new ParentedItem(currentWriter.GetBuffer());
        if (context.GetSettings().UsesNameGroups() && !(d is ElementHandler) && !StringHelper.AreEqual(e, context.GetSettings().GetDefaultName()))
        {
            NamedGroupNode by = new NamedGroupNode(e);
            by.AddChild(x);
            x = by;
        }
        GetScope(d).AddChild(x);
        lastNode = d;
        context.GetWriterStack().Push(currentWriter);
    }

    internal void EndFile()
    {
        // Does nothing when no writer is open, so callers can call it without checking first.
        if (currentWriter == null)
        {
            return;
        }
        context.GetWriterStack().Pop();
        currentWriter = null;
        lastNode = null;
    }

    internal DrawingBuilder BuildResult()
    {
        return new LineLayout(context, GetCurrentScope(), string.Empty).BreakLine();
    }

    /// <summary>
    /// A run is neutral when its text is empty or its format is zero-width.
    /// </summary>
    private static bool IsNeutral(FieldRun d)
    {
        return StringHelper.IsEmpty(d.GetDisplayText()) || CharWidths.IsZeroWidth(d.GetFormatId());
    }

    private void TrackNode(FieldRun d)
    {
        if (lastNode == null || !IsNeutral(d))
        {
            lastNode = d;
        }
    }

    /// <summary>
    /// Example: last run count 1 and a new non-neutral run with count 2 need a new writer; a
    /// neutral run with count 2 does not.
    /// </summary>
    protected bool NeedsNewFile(FieldRun d)
    {
        if (currentWriter == null || lastNode == null)
        {
            return true;
        }
        return (lastNode.GetCharacterCount() != d.GetCharacterCount() && !IsNeutral(d));
    }
}
