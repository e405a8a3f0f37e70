/*
 * A leaf search query that holds a wildcard with a minimum and a maximum count, each from 0 to
 * 255. It has no children and no formatted form, and it cannot create a matcher. For the binary
 * form, WriteTo writes its tree-query type code, then the base options, then min and max as
 * variable-length integers. The stream constructor reads options, min and max in that same order,
 * so the type code must already have been read by whoever chose this class.
 */
using System;
using System.IO;
using GalnoRas.Search;
using GalnoRas.Search.QueryTree;

internal sealed class WildcardQuery : SearchQuery
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static string Wildcard;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int minCount;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int maxCount;
    /// <summary>
    /// The stream path copies min and max exactly as read and does not apply the range and ordering
    /// checks that the int constructor makes.
    /// </summary>
    internal WildcardQuery(System.IO.Stream input)
    {
        this.ReadOptions(input);
        this.minCount = BinarySerializer.ReadVarInt(input);
        this.maxCount = BinarySerializer.ReadVarInt(input);
    }

    internal WildcardQuery(int minCount, int maxCount)
    {
        // The checks run in order: min range, then max range, then ordering. For example, (3, 2)
        // fails only the last check, while (2, 2) is accepted.
        if (minCount < 0 || minCount > 255)
        {
            throw new System.ArgumentOutOfRangeException("minCount", "The minimum value must be in the range from 0 to 255.");
        }
        if (maxCount < 0 || maxCount > 255)
        {
            throw new System.ArgumentOutOfRangeException("maxCount", "The maximum value must be in the range from 0 to 255.");
        }
        if (maxCount < minCount)
        {
            throw new System.ArgumentOutOfRangeException("maxCount", "The maximum value can not be less than the minimum value.");
        }
        this.minCount = minCount;
        this.maxCount = maxCount;
    }
    static WildcardQuery()
    {
        string text = "*";
        WildcardQuery.Wildcard = text;
    }
    public int GetMinCount()
    {
        return this.minCount;
    }

    public int GetMaxCount()
    {
        return this.maxCount;
    }
    public override SearchQuery GetChild(int index)
    {
        return null;
    }
    public override string ToString()
    {
        // Equal counts print as one number, so (3, 3) gives "*3"; otherwise both are joined, so
        // (1, 4) gives "*1~~4".
        if (this.minCount == this.maxCount)
        {
            string text = "*";
            string result = text + this.minCount.ToString();
            return result;
        }
        return "*" + this.minCount.ToString() + "~~" + this.maxCount.ToString();
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool IsTermQuery()
    {
        return true;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override TreeQueryType GetTreeQueryType()
    {
        return TreeQueryType.Wildcard;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool IsCompositeQuery()
    {
        return false;
    }
    internal override void WriteTo(System.IO.Stream output)
    {
        // The type code is written first, before the fields the stream constructor reads, so that
        // a reader can pick this class before reading them.
        BinarySerializer.WriteVarInt((int)this.GetTreeQueryType(), output);
        base.WriteOptions(output);
        BinarySerializer.WriteVarInt(this.minCount, output);
        BinarySerializer.WriteVarInt(this.maxCount, output);
    }
    internal override string FormatWith(SearchContext4 context)
    {
        return null;
    }
    /// <summary>
    /// This query type cannot be matched directly; asking for a matcher always throws
    /// NotSupportedException.
    /// </summary>
    internal override SearchOperation CreateMatcher(SearchContext4 context)
    {
        throw new System.NotSupportedException();
    }
}
