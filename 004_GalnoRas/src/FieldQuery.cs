/*
 * Search query node that restricts one child query to a named field. It is built either from a
 * field name and a child, which lowercases the name, or from a stream laid out as WriteTo produces
 * it: type tag, options, field name, then child. Formatting, match checks and matcher creation are
 * all delegated to the child, whose parent is set to this node on construction.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using GalnoRas.Search;
using GalnoRas.Search.QueryTree;

internal sealed class FieldQuery : SearchQuery
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string fieldName;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SearchQuery child;

    /// <summary>
    /// Reads options, field name and child in the order WriteTo writes them after the type tag; the
    /// tag itself is not read here.
    /// </summary>
    internal FieldQuery(Stream stream)
    {
        ReadOptions(stream);
        fieldName = BinarySerializer.ReadString(stream);
        child = SearchQuery.ReadQuery(stream);
        child.SetParent(this);
    }

    internal FieldQuery(string fieldName, SearchQuery child)
    {
        // Only this path lowercases the name; a name read from a stream is kept as stored.
        this.fieldName = fieldName.ToLower(CultureInfo.InvariantCulture);
        this.child = child;
        this.child.SetParent(this);
    }

    public override string FieldName
    {
        get
        {
            return fieldName;
        }
    }

    public override int ChildCount
    {
        get
        {
            return 1;
        }
    }

    public override SearchQuery FirstChild
    {
        get
        {
            return child;
        }
    }

    /// <summary>
    /// Any index other than 0 returns null rather than throwing, consistent with ChildCount being
    /// 1.
    /// </summary>
    public override SearchQuery GetChild(int index)
    {
        if (index == 0)
        {
            return child;
        }

        return null;
    }

    public override string ToString()
    {
        return fieldName + ":" + child.ToString();
    }

    [SpecialName]
    internal override TreeQueryType GetTreeQueryType()
    {
        return TreeQueryType.Field;
    }

    /// <summary>
    /// Detaches the child and then clears both the name and the child, so the node must not be used
    /// or detached again afterwards.
    /// </summary>
    internal override void DetachParent()
    {
        base.DetachParent();
        fieldName = null;
        child.DetachParent();
        child = null;
    }

    internal override void WriteTo(Stream stream)
    {
        BinarySerializer.WriteVarInt((int)GetTreeQueryType(), stream);
        WriteOptions(stream);
        BinarySerializer.Write(fieldName, stream);
        child.WriteTo(stream);
    }

    /// <summary>
    /// The field name plays no part in formatting or matching here; only the child is consulted.
    /// </summary>
    internal override string FormatWith(SearchContext4 context)
    {
        return child.FormatWith(context);
    }

    internal override bool CanMatch(SearchContext4 context)
    {
        return child.CanMatch(context);
    }

    internal override SearchOperation CreateMatcher(SearchContext4 context)
    {
        return child.CreateMatcher(context);
    }
}
