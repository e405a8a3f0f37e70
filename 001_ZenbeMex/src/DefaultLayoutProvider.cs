/// <summary>
/// Chooses which layout node a run belongs to. If the inherited fbiu is non-empty, its Peek result
/// wins; otherwise runPr.ajlw() selects the leading layout, and any other case falls to the
/// appended one, which the parameterless overload always returns. Each layout is created lazily and
/// handed to fbiw.cndi once, the leading one with index 0, so later calls reuse the same instance.
/// RequiresUpdate is true when fbjb says so, or when runPr and fbir resolve to different instances,
/// compared by reference.
/// </summary>
internal sealed class DefaultLayoutProvider : ScopeResolverBase
{
    private LeadingLayout m_LeadingLayout;
    private AppendedLayout m_AppendedLayout;

    public DefaultLayoutProvider(DocumentSource2 docFactory, LoadOptions2 nodeFactory) : base(docFactory, nodeFactory)
    {
    }

    protected override VisitableNode2 ResolveLayout(BookmarkInfo runPr)
    {
        if (this.fbiu.Count > 0)
        {
            return this.fbiu.Peek();
        }
        if (runPr.ajlw())
        {
            return this.GetLeadingLayout();
        }
        return this.GetAppendedLayout();
    }

    public override VisitableNode2 ResolveLayout() => 
        this.GetAppendedLayout();

    protected override bool RequiresUpdate(BookmarkInfo runPr)
    {
        if (this.fbjb(runPr))
        {
            return true;
        }
        return (this.ResolveLayout(runPr) != this.ResolveLayout(this.fbir));
    }

    private VisitableNode2 GetLeadingLayout()
    {
        if (this.m_LeadingLayout == null)
        {
            this.m_LeadingLayout = new LeadingLayout();
            this.fbiw.cndi(0, this.m_LeadingLayout);
        }
        return this.m_LeadingLayout;
    }

    private VisitableNode2 GetAppendedLayout()
    {
        if (this.m_AppendedLayout == null)
        {
            this.m_AppendedLayout = new AppendedLayout();
            this.fbiw.cndi(this.m_AppendedLayout);
        }
        return this.m_AppendedLayout;
    }
}
