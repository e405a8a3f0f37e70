/*
 * Keeps an ordered list of LineSpacingRule objects. Each rule passed in is stored as the result of
 * its Clone method, and Clone copies the collection by cloning each element.
 */
using System.Collections.Generic;

internal sealed class NodeCollection2
{
    #region Constructors

    public NodeCollection2()
    {
    }

    #endregion

    #region Instance Members

    /// <summary>
    /// Makes deep copy of the collection.
    /// </summary>
    internal NodeCollection2 Clone()
    {
        NodeCollection2 copy = new NodeCollection2();

        for (int i = 0; i < GetCount(); i++)
        {
            copy.Add(this[i].Clone());
        }

        return copy;
    }

    internal void Add(LineSpacingRule item)
    {
        AddCopies(item, 1);
    }

    internal void AddCopies(LineSpacingRule item, int count)
    {
        // A count of zero or less adds nothing.
        for (int i = 0; i < count; i++) mList.Add(item.Clone());
    }

    internal void RemoveAt(int index)
    {
        mList.RemoveAt(index);
    }

    /// <summary>
    /// On an empty list this calls RemoveAt(-1), which throws ArgumentOutOfRangeException.
    /// </summary>
    internal void RemoveLast()
    {
        RemoveAt(GetCount() - 1);
    }

    internal void SetLength(int length)
    {
        // Trims rules from the end or pads with default rules. For example, with 5 rules, a length
        // of 3 removes the last 2 and a length of 7 adds 2.
        int needCount = GetCount() - length;
        if (needCount > 0)
        {
            for (int i = 0; i < needCount; i++)
            {
                RemoveLast();
            }
        }
        else if (needCount < 0)
        {
            for (int i = needCount; i < 0; i++)
            {
                Add(new LineSpacingRule());
            }
        }
    }

    /// <summary>
    /// Gives the indexer the metadata name LineSpacingRules instead of the default Item; the
    /// indexer is read-only.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("LineSpacingRules")]
    internal LineSpacingRule this[int index]
    {
        get { return mList[index]; }
    }

    internal int GetCount()
    {
        return mList.Count;
    }
    #endregion

    #region Fields
    private readonly List<LineSpacingRule> mList = new List<LineSpacingRule>();
    #endregion
}
