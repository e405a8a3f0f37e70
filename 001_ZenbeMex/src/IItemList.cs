/*
 * Mutable, indexed list of TreeNode3 items with add, insert, remove, clear, count and index
 * lookup. Find and FindRange search by name and return ElementNode4; FindRange limits the search
 * to a start and a count.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal interface IItemList : IEnumerable<TreeNode3>, IEnumerable
{
    void Add(TreeNode3 item);

    void Insert(int index, TreeNode3 item);

    void Remove(TreeNode3 item);

    ElementNode4 Find(string name);

    ElementNode4 FindRange(string name, int start, int count);

    void Clear();

    int IndexOf(TreeNode3 item);

    int Count();

    [IndexerName("fkjv")]
    TreeNode3 this[int index] { get; }
}
