/*
 * Wraps a list of bookmark targets as a stack whose top is the list's last element, and adds
 * indexed access, insertion and removal by value.
 */
using System.Collections.Generic;

namespace ZenbeMex.Internal;

internal sealed class ItemStack
{
    private readonly List<IBookmarkTarget> items = new List<IBookmarkTarget>();

    public ItemStack()
    {
    }

    internal void Push(IBookmarkTarget item) => this.items.Add(item);

    /// <summary>
    /// Peek and Pop on an empty stack throw from the list's index check.
    /// </summary>
    internal IBookmarkTarget Peek() => this.items[this.items.Count - 1];

    internal void Pop() => this.items.RemoveAt(this.items.Count - 1);

    /// <summary>
    /// Keeps the first count items; a count larger than Count throws.
    /// </summary>
    internal void TruncateTo(int count) => this.items.RemoveRange(count, this.items.Count - count);

    internal void Remove(IBookmarkTarget item) => this.items.Remove(item);

    internal IBookmarkTarget this[int index]
    {
      get => this.items[index];
      set => this.items[index] = value;
    }

    internal void InsertAt(int index, IBookmarkTarget item) => this.items.Insert(index, item);

    internal void Clear() => this.items.Clear();

    internal bool IsEmpty() => this.items.Count == 0;

    internal int IndexOfItem(IBookmarkTarget item) => this.items.IndexOf(item);

    internal bool Contains(IBookmarkTarget item) => this.items.Contains(item);

    internal int Count() => this.items.Count;
}
