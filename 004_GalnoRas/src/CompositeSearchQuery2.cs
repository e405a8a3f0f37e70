/*
 * Represents an AND of two child queries in a search query tree and takes ownership of both
 * children by becoming their parent. WriteTo writes the type code, the options, the first child
 * and then the second child. The stream constructor reads the same sequence back. CreateMatcher
 * turns the pair into one search operation, choosing Union, Join or Intersect from the children's
 * shape. Whenever the session is cancelled partway, it returns whatever partial matcher it already
 * has.
 */
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using GalnoRas.Search;
using GalnoRas.Search.QueryTree;

sealed class CompositeSearchQuery2 : SearchQuery
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SearchQuery first;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SearchQuery second;

    /// <summary>
    /// Reading starts at the options, so the stream must already be positioned past the type code
    /// that WriteTo emits first.
    /// </summary>
    internal CompositeSearchQuery2(Stream stream)
    {
        ReadOptions(stream);
        first = ReadQuery(stream);
        first.SetParent(this);
        second = ReadQuery(stream);
        second.SetParent(this);
    }

    internal CompositeSearchQuery2(SearchQuery firstChild, SearchQuery secondChild)
    {
        first = firstChild;
        first.SetParent(this);
        second = secondChild;
        second.SetParent(this);
    }

    public override int ChildCount
    {
        get { return 2; }
    }

    public override SearchQuery FirstChild
    {
        get { return first; }
    }

    public override SearchQuery SecondChild
    {
        get { return second; }
    }

    public override SearchQuery GetChild(int index)
    {
        if (index == 0)
            return first;
        if (index == 1)
            return second;
        return null;
    }

    public override string ToString()
    {
        // A null child concatenates as an empty string, so a detached node prints as "( AND )".
        return "(" + (first != null ? first.ToString() : null) + " AND " +
               (second != null ? second.ToString() : null) + ")";
    }

    [SpecialName]
    internal override TreeQueryType GetTreeQueryType()
    {
        return TreeQueryType.And;
    }

    /// <summary>
    /// Children are detached and dropped after the base call. WriteTo, FormatWith and CreateMatcher
    /// dereference first and second, so they are not to be used on the node afterwards.
    /// </summary>
    internal override void DetachParent()
    {
        base.DetachParent();

        first.DetachParent();
        first = null;
        second.DetachParent();
        second = null;
    }

    internal override void WriteTo(Stream stream)
    {
        BinarySerializer.WriteVarInt((int)GetTreeQueryType(), stream);
        WriteOptions(stream);
        first.WriteTo(stream);
        second.WriteTo(stream);
    }

    internal override string FormatWith(SearchContext4 session)
    {
        var a = first.FormatWith(session);
        var b = second.FormatWith(session);

        return JoinNonNull(a, b);
    }

    internal override SearchOperation CreateMatcher(SearchContext4 session)
    {
        // A session that is already cancelled gets a basic searcher without either child being
        // built.
        if (session.IsCancelled())
            return CreateBasicSearcher(session);

        if (first.CanMatch(session) || second.CanMatch(session))
        {
            var resultX = first.CreateMatcher(session);
            // After cancellation only the first matcher is returned, so the result may cover just
            // part of the query.
            if (session.IsCancelled())
                return resultX;
            var resultY = second.CreateMatcher(session);
            if (session.IsCancelled())
                return resultX;

            return resultX.Union(this, resultY);
        }

        // When the second child is a leaf query, the matcher of its FirstChild is joined onto the
        // first child's matcher.
        if (second.IsLeafQuery())
        {
            var resultFirst = first.CreateMatcher(session);
            if (session.IsCancelled())
                return resultFirst;
            var resultSecond = second.FirstChild.CreateMatcher(session);
            if (session.IsCancelled())
                return resultFirst;

            return resultFirst.Join(this, resultSecond);
        }

        // This is the mirror case: the second child's matcher is the base, and the matcher of the
        // first child's FirstChild is joined onto it.
        if (first.IsLeafQuery())
        {
            var resultFirst = second.CreateMatcher(session);
            if (session.IsCancelled())
                return resultFirst;
            var resultSecond = first.FirstChild.CreateMatcher(session);
            if (session.IsCancelled())
                return resultFirst;

            return resultFirst.Join(this, resultSecond);
        }
        else
        {
            var resultX = first.CreateMatcher(session);
            if (session.IsCancelled())
                return resultX;
            var resultY = second.CreateMatcher(session);
            if (session.IsCancelled())
                return resultX;

            return resultX.Intersect(this, resultY);
        }
    }
}
