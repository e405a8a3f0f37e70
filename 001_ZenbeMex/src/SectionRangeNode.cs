/// <summary>
/// Immutable visitable node that holds first-page and last-page flags and a start and end offset,
/// each exposed through a plain getter.
/// </summary>
internal sealed class SectionRangeNode : VisitableNode2
{
    private readonly bool firstPage;
    private readonly bool lastPage;
    private readonly int startOffset;
    private readonly int endOffset;

    public SectionRangeNode(
        bool firstPage,
        bool lastPage,
        int startOffset,
        int endOffset)
    {
        this.firstPage = firstPage;
        this.lastPage = lastPage;
        this.startOffset = startOffset;
        this.endOffset = endOffset;
    }

    /// <summary>
    /// The visitor gets the range start before base.Accept runs and the range end after it, so the
    /// two calls bracket whatever the base class visits.
    /// </summary>
    public override void Accept(ElementVisitor visitor)
    {
        visitor.VisitSectionRangeStart(this);
        base.Accept(visitor);
        visitor.VisitSectionRangeEnd(this);
    }

    public bool GetFirstPage()
    {
        return firstPage;
    }

    public bool GetLastPage()
    {
        return lastPage;
    }

    public int GetStartOffset()
    {
        return startOffset;
    }

    public int GetEndOffset()
    {
        return endOffset;
    }
}
