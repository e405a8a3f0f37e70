/*
 * Binary OR node of a search query tree with exactly two children, each of which is given this
 * node as its parent. It can be read from or written to a stream in the same order: options, then
 * left, then right. Its formatted text and its matcher combine the results from both children.
 */
using GalnoRas.Search;
using GalnoRas.Search.QueryTree;
using System.IO;

internal sealed class OrQuery : GalnoRas.Search.SearchQuery
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private GalnoRas.Search.SearchQuery left;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private GalnoRas.Search.SearchQuery right;

    internal OrQuery(Stream input)
    {
        // The type tag that WriteTo emits first is not read here, so the caller must already have
        // consumed it before this constructor runs.
        this.ReadOptions(input);
        this.left = global::GalnoRas.Search.SearchQuery.ReadQuery(input);
        this.left.SetParent(this);
        this.right = global::GalnoRas.Search.SearchQuery.ReadQuery(input);
        this.right.SetParent(this);
    }

    internal OrQuery(GalnoRas.Search.SearchQuery first, GalnoRas.Search.SearchQuery second)
    {
        this.left = first;
        this.left.SetParent(this);
        this.right = second;
        this.right.SetParent(this);
    }

    public override int ChildCount
    {
        get
        {
            return 2;
        }
    }

    public override GalnoRas.Search.SearchQuery FirstChild
    {
        get
        {
            return this.left;
        }
    }

    public override GalnoRas.Search.SearchQuery SecondChild
    {
        get
        {
            return this.right;
        }
    }

    public override GalnoRas.Search.SearchQuery GetChild(int index)
    {
        if (index == 0)
        {
            return this.left;
        }
        if (index == 1)
        {
            return this.right;
        }
        // Indexes other than 0 and 1 return null instead of throwing.
        return null;
    }

    public override string ToString()
    {
        // A null child concatenates as an empty string, giving for example "(a OR )".
        return "(" + (this.left?.ToString() ?? null) + " OR " + (this.right?.ToString() ?? null) + ")";
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override TreeQueryType GetTreeQueryType()
    {
        return TreeQueryType.Or;
    }

    internal override void DetachParent()
    {
        base.DetachParent();
        // Both children are detached and cleared, so WriteTo, FormatWith and CreateMatcher cannot
        // be used on this node afterwards.
        this.left.DetachParent();
        this.left = null;
        this.right.DetachParent();
        this.right = null;
    }

    internal override void WriteTo(Stream output)
    {
        BinarySerializer.WriteVarInt((int)this.GetTreeQueryType(), output);
        base.WriteOptions(output);
        this.left.WriteTo(output);
        this.right.WriteTo(output);
    }

    internal override string FormatWith(SearchContext4 n)
    {
        string first = this.left.FormatWith(n);
        string second = this.right.FormatWith(n);
        return base.JoinNonNull(first, second);
    }

    internal override SearchOperation CreateMatcher(SearchContext4 n)
    {
        // Checks for cancellation between steps. If cancelled before any work, it uses the base's
        // basic searcher. If cancelled after either child, it returns only the left matcher and
        // discards the right one.
        if (n.IsCancelled())
        {
            return base.CreateBasicSearcher(n);
        }
        var first = this.left.CreateMatcher(n);
        if (n.IsCancelled())
        {
            return first;
        }
        var second = this.right.CreateMatcher(n);
        if (n.IsCancelled())
        {
            return first;
        }
        return first.Union(this, second);
    }
}
