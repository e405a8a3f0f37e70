/*
 * Walks a search-criteria expression and resets the caches of every image criterion in it. And and
 * Or nodes visit their left operand and then their right, and Not visits its single inner
 * criterion. Every other leaf kind is left untouched, so the only effect is the cache reset at
 * image leaves, however deeply they are nested.
 */
using GalnoRas.Watermark.Search.SearchCriteria;

internal sealed class SearchCriteriaVisitor : ISearchCriteriaVisitor
{
    public void Visit(AndSearchCriteria searchCriteria)
    {
        VisitOperands(searchCriteria);
    }

    public void Visit(OrSearchCriteria searchCriteria)
    {
        VisitOperands(searchCriteria);
    }

    public void Visit(NotSearchCriteria searchCriteria)
    {
        searchCriteria.GetInner().Accept(this);
    }

    public void Visit(TextSearchCriteria searchCriteria)
    {
    }

    public void Visit(ImageSearchCriteria searchCriteria)
    {
        searchCriteria.ResetCaches();
    }

    public void Visit(IsTextSearchCriteria searchCriteria)
    {
    }

    public void Visit(IsImageSearchCriteria searchCriteria)
    {
    }

    public void Visit(RotateAngleSearchCriteria searchCriteria)
    {
    }

    public void Visit(SizeSearchCriteria searchCriteria)
    {
    }

    public void Visit(AllWatermarksCriteria searchCriteria)
    {
    }

    public void Visit(TextFormattingSearchCriteria searchCriteria)
    {
    }

    public void Visit(VectorSearchCriteria searchCriteria)
    {
    }

    /// <summary>
    /// And and Or share this path because both are binary criteria; recursion ends at leaves whose
    /// Visit does nothing or only resets caches.
    /// </summary>
    private void VisitOperands(BinarySearchCriteria searchCriteria)
    {
        searchCriteria.Left.Accept(this);
        searchCriteria.Right.Accept(this);
    }
}
