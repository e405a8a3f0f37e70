/*
 * Acts as a list of TreeNode3 items that is always empty and cannot change. Add, Insert, Remove,
 * FindRange and the indexer throw InvalidOperationException, while Find returns null, IndexOf
 * returns -1, Count returns 0, Clear does nothing and enumeration yields no items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class EmptyItemList : IItemList, IEnumerable<TreeNode3>, IEnumerable
{
    public EmptyItemList()
    {
    }

    public void Add(TreeNode3 node)
    {
        throw new InvalidOperationException();
    }

    public void Insert(int index, TreeNode3 node)
    {
        throw new InvalidOperationException();
    }

    public void Remove(TreeNode3 node)
    {
        throw new InvalidOperationException();
    }

    public ElementNode4 Find(string name)
    {
        return null;
    }

    /// <summary>
    /// Find answers null, but this ranged search throws even though there is nothing to search.
    /// </summary>
    public ElementNode4 FindRange(string name, int start, int count)
    {
        throw new InvalidOperationException();
    }

    public void Clear()
    {
    }

    public int IndexOf(TreeNode3 node)
    {
        return -1;
    }

    [SpecialName]
    public int Count()
    {
        return 0;
    }

    [IndexerName("Item")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public TreeNode3 this[int index]
    {
        get
        {
            throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// A new empty List is created on each call, so every enumerator ends at once.
    /// </summary>
    public IEnumerator<TreeNode3> GetEnumerator()
    {
        return new List<TreeNode3>().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }
}
