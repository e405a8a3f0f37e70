/*
 * Represents a NOT node in the search query tree, which wraps one operand and becomes that
 * operand's parent. The node is read from a stream as options followed by the operand, and is
 * written back as a varint type tag, options and operand. CreateMatcher evaluates the operand,
 * then gathers every indexed and pending document that the operand fails to match into a hit set,
 * checking for cancellation between these stages.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using GalnoRas.Search;
using GalnoRas.Search.Options;
using GalnoRas.Search.QueryTree;

internal sealed class NotSearchQuery : SearchQuery
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SearchQuery operand;

    public override int ChildCount => 1;

    public override SearchQuery FirstChild
    {
        get
        {
            return operand;
        }
    }

    internal NotSearchQuery(Stream stream)
    {
        // The read order mirrors WriteTo: options first, then the nested operand.
        this.ReadOptions(stream);
        operand = SearchQuery.ReadQuery(stream);
        operand.SetParent(this);
    }

    internal NotSearchQuery(SearchQuery notOperand)
    {
        operand = notOperand;
        operand.SetParent(this);
    }

    public override SearchQuery GetChild(int index)
    {
        if (index == 0)
        {
            return operand;
        }
        return null;
    }

    public override string ToString()
    {
        return "NOT " + operand.ToString();
    }

    [SpecialName]
    internal override bool IsLeafQuery()
    {
        return true;
    }

    [SpecialName]
    internal override TreeQueryType GetTreeQueryType()
    {
        return TreeQueryType.Not;
    }

    /// <summary>
    /// Detaching recurses into the operand and then drops it. Members that use the operand, such as
    /// ToString, WriteTo and CreateMatcher, must not be called afterwards.
    /// </summary>
    internal override void DetachParent()
    {
        base.DetachParent();
        operand.DetachParent();
        operand = null;
    }

    internal override void WriteTo(Stream stream)
    {
        BinarySerializer.WriteVarInt((int)GetTreeQueryType(), stream);
        this.WriteOptions(stream);
        operand.WriteTo(stream);
    }

    internal override string FormatWith(SearchContext4 search)
    {
        return operand.FormatWith(search);
    }

    internal override bool CanMatch(SearchContext4 search)
    {
        return operand.CanMatch(search);
    }

    internal override SearchOperation CreateMatcher(SearchContext4 search)
    {
        // On cancellation it returns a partial result instead of a NOT hit set. After the operand
        // has been matched, that partial result is the operand's own matcher.
        if (search.IsCancelled())
        {
            return this.CreateBasicSearcher(search);
        }
        SearchOperation node = operand.CreateMatcher(search);
        if (search.IsCancelled())
        {
            return node;
        }
        // Maps each non-matching document index to an empty nested map.
        Dictionary<int, Dictionary<int, Dictionary<string, int>>> notMatches = new Dictionary<int, Dictionary<int, Dictionary<string, int>>>();
        foreach (int docIndex in search.GetIndexLookup().GetIndexedDocuments().Keys)
        {
            if (!node.IsMatchAt(docIndex))
            {
                Dictionary<int, Dictionary<string, int>> value = new Dictionary<int, Dictionary<string, int>>(0);
                notMatches.Add(docIndex, value);
            }
        }

        if (search.IsCancelled())
        {
            return node;
        }
        // Pending documents are scanned too. Dictionary.Add throws if the same index appears in
        // both the indexed and pending sets.
        foreach (int docIndex2 in search.GetIndexLookup().GetPendingDocuments().Keys)
        {
            if (!node.IsMatchAt(docIndex2))
            {
                Dictionary<int, Dictionary<string, int>> value2 = new Dictionary<int, Dictionary<string, int>>(0);
                notMatches.Add(docIndex2, value2);
            }
        }

        SearchOptions options = search.GetSearchOptions();
        // The hit set takes the total and per-term occurrence limits from the search options, plus
        // the search's current matches.
        return new LightHitSet(this, options.MaxTotalOccurrenceCount, options.MaxOccurrenceCountPerTerm, search.GetMatches(), notMatches);
    }
}
