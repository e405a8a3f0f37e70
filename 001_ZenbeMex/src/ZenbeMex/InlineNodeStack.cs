using System;
using System.Collections.Generic;

namespace ZenbeMex
{
    /// <summary>
    /// A stack of inline nodes that can also be read by index from the bottom.
    /// </summary>
    internal sealed class InlineNodeStack
    {
        private readonly List<InlineNode> items;

        internal InlineNodeStack()
        {
            items = new List<InlineNode>();
        }

        internal void Push(InlineNode node)
        {
            items.Add(node);
        }

        /// <summary>
        /// Throws when the stack is empty: Peek gives null and RemoveAt(-1) then throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal InlineNode Pop()
        {
            InlineNode top = Peek();
            items.RemoveAt(items.Count - 1);
            return top;
        }

        /// <summary>
        /// Returns null on an empty stack instead of throwing, so callers must check the result.
        /// </summary>
        internal InlineNode Peek()
        {
            if (items.Count <= 0)
                return null;

            return items[items.Count - 1];
        }

        /// <summary>
        /// Index 0 is the bottom and the last item is the top, so this places the node under every
        /// existing entry.
        /// </summary>
        internal void InsertAtBottom(InlineNode node)
        {
            items.Insert(0, node);
        }

        internal bool Contains(InlineNode node)
        {
            return items.Contains(node);
        }

        /// <summary>
        /// Returns the number of leading entries whose kinds match in both stacks.
        /// </summary>
        internal int GetCommonPrefixLength(InlineNodeStack other)
        {
            int count = Math.Min(GetCount(), other.GetCount());
            for (int index = 0; index < count; index++)
            {
                if (this[index].GetKind() != other[index].GetKind())
                    return index;
            }

            return count;
        }

        /// <summary>
        /// Index 0 is the bottom of the stack, not the top.
        /// </summary>
        internal InlineNode this[int index]
        {
            get { return items[index]; }
        }

        internal int GetCount()
        {
            return items.Count;
        }
    }
}
