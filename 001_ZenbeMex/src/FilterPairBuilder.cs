/*
 * Gathers nodes into two optional lists and turns each into an Asn1Collection, returned together
 * as a ValuePair5. The first list takes items and fields, the second links and values; a list
 * exists only when at least one of its sources is given.
 */
using System.Collections.Generic;

internal sealed class FilterPairBuilder
{
    private readonly List<NodeBase2> mFirstFilters;

    private readonly List<NodeBase2> mSecondFilters;

    public FilterPairBuilder(ContentItem2 item)
    {
        // Single-item form: the first list holds just item.dwff(), cast to NodeBase2, and the
        // second side stays null.
        mFirstFilters = new List<NodeBase2>() { (NodeBase2)item.dwff() };
        mSecondFilters = null;
    }

    public FilterPairBuilder(IMatchEnumerator<ContentItem2> items) : this(items, null, null, null) { }

    public FilterPairBuilder(IMatchEnumerator<ContentItem2> items, IMatchEnumerator<CertificateInfo> links) : this(items, links, null, null) { }

    public FilterPairBuilder(IMatchEnumerator<ContentItem2> items, IMatchEnumerator<CertificateInfo> links, IMatchEnumerator<DocumentSecurity> fields, IMatchEnumerator<NodeValuePair> values)
    {
        List<NodeBase2> first = null;
        // A side stays null when both its sources are null, and BuildFilters passes that on as a
        // null result; an empty but non-null source still yields a list.
        if (items != null || fields != null)
        {
            first = new List<NodeBase2>();
            if (items != null)
                DocumentConversionHelpers.AddElements(first, items);
            if (fields != null)
                DocumentConversionHelpers.AddElements(first, fields);
        }

        List<NodeBase2> second = null;
        if (links != null || values != null)
        {
            second = new List<NodeBase2>();
            if (links != null)
                DocumentConversionHelpers.AddElements(second, links);
            if (values != null)
                DocumentConversionHelpers.AddElements(second, values);
        }

        mFirstFilters = first;
        mSecondFilters = second;
    }

    /// <summary>
    /// Converts on every call; e.g. with only items given the result is (collection of items,
    /// null).
    /// </summary>
    public ValuePair5 BuildFilters()
    {
        List<NodeBase2> first = mFirstFilters;
        Asn1Collection firstResult;
        if (first == null)
            firstResult = null;
        else
            firstResult = DocumentConversionHelpers.ToListResult(first);
        List<NodeBase2> second = mSecondFilters;
        Asn1Collection secondResult;
        if (second == null)
            secondResult = null;
        else
            secondResult = DocumentConversionHelpers.ToListResult(second);
        return new ValuePair5(firstResult, secondResult);
    }
}
