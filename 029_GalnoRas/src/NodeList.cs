/*
 * Keeps layout nodes in a doubly linked chain, using each node's Next link to go forward and its
 * Parent link to go back, while the list tracks head, tail and count. A node's Metadata is set to
 * the list holding it and cleared on removal, and InsertNodeBefore, RemoveNode, RemoveRange and
 * RemoveUntil use it to confirm membership. Append and Prepend refuse a node whose owner's source
 * differs from that of the current tail or head. Bulk removals go through RemoveNode one node at a
 * time, so count and links stay consistent at each step, while enumeration, WriteTo and ToText
 * walk forward from First along Next links.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Doubly linked list of layout nodes.
/// </summary>
internal sealed class NodeList : IReadOnlyCollection<LayoutNode2>
{
    #region Fields

    /// <summary>
    /// A null head means the list is empty; IsEmpty, First and Last all test this field.
    /// </summary>
    private LayoutNode2 first;
    private LayoutNode2 last;
    /// <summary>
    /// Every add and remove updates this, and the indexer, TrimTo and RemoveRange depend on it
    /// matching the chain's real length.
    /// </summary>
    private Int32 count;

    #endregion

    #region Constructors and Destructors

    internal NodeList()
    {
        this.count = 0;
    }

    /// <summary>
    /// Builds a one-node list. The node's links are cleared so neighbours from any earlier chain
    /// are dropped, and its Metadata is pointed here.
    /// </summary>
    internal NodeList(LayoutNode2 node)
    {
        if (node == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678623771));
        }

        node.SetNext(null);
        node.SetParent(null);
        this.first = this.last = node;
        this.count = 1;
        node.SetMetadata(this);
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the node at the 1-based position; negative positions count from the end.
    /// </summary>
    internal LayoutNode2 this[Int32 index]
    {
        get
        {
            if (index == 0)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678623760), index, StringTable.Lookup(678623853));
            }

            if (this.IsEmpty())
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678623814), index, StringTable.Lookup(678623827));
            }

            // Negative indexes count from the end: with count 5, index -1 gives position 5 and -2
            // gives position 4, while 6 or -6 fall outside 1 to 5 and throw. The walk from the
            // head is linear in the position.
            Int32 position = index > 0 ? index : this.count + index + 1;
            if (position < 1 || position > this.count)
            {
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678623727), index, String.Format(StringTable.Lookup(678623716), index, this.count));
            }

            LayoutNode2 current = this.first;
            for (Int32 step = 1; step <= position; step++)
            {
                if (step == position)
                {
                    return current;
                }

                current = current.GetNext();
            }

            throw new InvalidOperationException(StringTable.Lookup(678623491));
        }
    }

    public Int32 Count => this.count;

    #endregion

    #region Public Methods and Operators

    internal void AppendNode(LayoutNode2 node)
    {
        if (node == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678623589));
        }

        if (this.IsEmpty())
        {
            this.first = this.last = node;
            node.SetNext(null);
            node.SetParent(null);
        }
        else
        {
            LayoutNode2 tail = this.Last();
            // When the list is not empty, a node with an owner must share its source with the
            // current tail. Nodes without an owner, or a tail without one, skip this check.
            if (node.GetOwner() != null && tail.GetOwner() != null && !ReferenceEquals(tail.GetOwner().GetSource(), node.GetOwner().GetSource()))
            {
                throw new ArgumentException(StringTable.Lookup(678623602), StringTable.Lookup(678623422));
            }

            // The old tail's Next and the new node's Parent are linked to each other, and the
            // node's Next is cleared so the node ends the chain.
            tail.SetNext(node);
            node.SetParent(tail);
            node.SetNext(null);
            this.last = node;
        }

        node.SetMetadata(this);
        this.count++;
    }

    internal void PrependNode(LayoutNode2 node)
    {
        if (node == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678623371));
        }

        if (this.IsEmpty())
        {
            this.first = this.last = node;
            node.SetNext(null);
            node.SetParent(null);
        }
        else
        {
            LayoutNode2 head = this.First();
            // The same source check as in AppendNode, made against the current head instead of the
            // tail.
            if (node.GetOwner() != null && head.GetOwner() != null && !ReferenceEquals(head.GetOwner().GetSource(), node.GetOwner().GetSource()))
            {
                throw new ArgumentException(StringTable.Lookup(678623602), StringTable.Lookup(678623360));
            }

            head.SetParent(node);
            node.SetNext(head);
            node.SetParent(null);
            this.first = node;
            // With a single node, the old head is also the tail, so last is set to it explicitly.
            if (this.count == 1)
            {
                this.last = head;
            }
        }

        node.SetMetadata(this);
        this.count++;
    }

    internal void InsertNodeBefore(LayoutNode2 node, LayoutNode2 before)
    {
        if (node == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678623389));
        }

        if (before == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678623466));
        }

        // before must already belong to this list and node must not, judged by Metadata.
        if (!ReferenceEquals(before.GetMetadata(), this))
        {
            throw new ArgumentException(StringTable.Lookup(678623463), StringTable.Lookup(678623241));
        }

        if (ReferenceEquals(node.GetMetadata(), this))
        {
            throw new ArgumentException(StringTable.Lookup(678623238), StringTable.Lookup(678623316));
        }

        if (this.IsEmpty())
        {
            throw new InvalidOperationException(StringTable.Lookup(678625185));
        }

        // Inserting before the head makes node the new head. Otherwise node goes between before
        // and before's Parent, which exists because before is not the head.
        if (ReferenceEquals(this.first, before))
        {
            LayoutNode2 oldFirst = this.first;
            this.first = node;
            oldFirst.SetParent(node);
            node.SetNext(oldFirst);
            node.SetParent(null);
        }
        else
        {
            LayoutNode2 previous = before.GetParent();
            previous.SetNext(node);
            before.SetParent(node);
            node.SetParent(previous);
            node.SetNext(before);
        }

        node.SetMetadata(this);
        this.count++;
    }

    internal void RemoveNode(LayoutNode2 node)
    {
        if (node == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678625068));
        }

        if (!ReferenceEquals(node.GetMetadata(), this))
        {
            throw new ArgumentException(String.Format(StringTable.Lookup(678625081), node.GetOwner().ToString()), StringTable.Lookup(678624910));
        }

        if (this.IsEmpty())
        {
            throw new InvalidOperationException(StringTable.Lookup(678624923));
        }

        // The neighbours are saved before the node's own links and Metadata are cleared, because
        // the cases below relink around the node using these saved values.
        LayoutNode2 previous = node.GetParent();
        LayoutNode2 next = node.GetNext();
        node.SetMetadata(null);
        node.SetNext(null);
        node.SetParent(null);

        // Four shapes are handled: sole node, head, tail and interior node. Any other mix of links
        // and head or tail references throws, and count is not changed.
        if (this.Count == 1 && ReferenceEquals(this.first, node) && ReferenceEquals(this.last, node) && previous == null && next == null)
        {
            this.first = this.last = null;
        }
        else if (ReferenceEquals(this.first, node) && next != null && previous == null)
        {
            this.first = next;
            next.SetParent(null);
        }
        else if (ReferenceEquals(this.last, node) && previous != null && next == null)
        {
            this.last = previous;
            previous.SetNext(null);
        }
        else if (!ReferenceEquals(this.first, node) && !ReferenceEquals(this.last, node) && next != null && previous != null)
        {
            previous.SetNext(next);
            next.SetParent(previous);
        }
        else
        {
            throw new InvalidOperationException(String.Format(
                StringTable.Lookup(678624782),
                previous != null ? StringTable.Lookup(678624724) : String.Empty,
                next != null ? StringTable.Lookup(678624724) : String.Empty,
                !ReferenceEquals(this.first, node) ? StringTable.Lookup(678624724) : String.Empty,
                !ReferenceEquals(this.last, node) ? StringTable.Lookup(678624724) : String.Empty,
                this.Count));
        }

        this.count--;
    }

    internal Int32 RemoveRange(LayoutNode2 start, LayoutNode2 end, Boolean includeStart, Boolean includeEnd)
    {
        if (start == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678624545));
        }

        if (end == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678624574));
        }

        if (!ReferenceEquals(start.GetMetadata(), this))
        {
            throw new ArgumentException(String.Format(StringTable.Lookup(678624523), start.GetOwner().ToString()), StringTable.Lookup(678624412));
        }

        if (!ReferenceEquals(end.GetMetadata(), this))
        {
            throw new ArgumentException(String.Format(StringTable.Lookup(678624489), end.GetOwner().ToString()), StringTable.Lookup(678624380));
        }

        if (ReferenceEquals(start, end))
        {
            throw new ArgumentException(StringTable.Lookup(678624329));
        }

        // A range needs two distinct members, so lists with fewer than two nodes are refused.
        if (this.Count < 2)
        {
            throw new InvalidOperationException(StringTable.Lookup(678622128));
        }

        Int32 removed = 0;
        // start's successor is read before start may be removed, because RemoveNode clears start's
        // Next.
        LayoutNode2 current = start.GetNext();
        if (includeStart)
        {
            this.RemoveNode(start);
            removed++;
        }

        // The walk goes forward from start, so end must come after start; if end is never met,
        // every node up to the tail is removed. Example: in A B C D, RemoveRange(A, D, false,
        // true) removes B, C and D and returns 3.
        while (current != null)
        {
            if (ReferenceEquals(current, end))
            {
                if (includeEnd)
                {
                    this.RemoveNode(end);
                    removed++;
                }

                break;
            }

            LayoutNode2 next = current.GetNext();
            this.RemoveNode(current);
            removed++;
            current = next;
        }

        return removed;
    }

    internal Boolean IsEmpty()
    {
        return this.first == null;
    }

    public LayoutNode2 First()
    {
        if (this.first == null)
        {
            throw new InvalidOperationException(StringTable.Lookup(678622060));
        }

        return this.first;
    }

    public LayoutNode2 Last()
    {
        if (this.first == null)
        {
            throw new InvalidOperationException(StringTable.Lookup(678622060));
        }

        // A null tail with a non-null head is answered with the head.
        if (this.last == null)
        {
            return this.first;
        }

        return this.last;
    }

    /// <summary>
    /// Returns null for an empty list. Otherwise it returns a span in the first node owner's
    /// source, from that owner's start to the last node owner's end.
    /// </summary>
    public StringSlice GetSpan()
    {
        if (this.IsEmpty())
        {
            return null;
        }

        return StringSlice.CreateBetween(this.First().GetOwner().GetSource(), this.First().GetOwner().GetStart(), this.Last().GetOwner().GetEnd());
    }

    /// <summary>
    /// Keeps the first length nodes and returns how many were removed. Example: with 5 nodes,
    /// TrimTo(2) finds node 2 and removes its successor three times, returning 3. TrimTo(5) or more
    /// returns 0, and TrimTo(0) empties the list.
    /// </summary>
    public Int32 TrimTo(Int32 length)
    {
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678622030), length, StringTable.Lookup(678622043));
        }

        if (length >= this.Count)
        {
            return 0;
        }

        Int32 removed = 0;
        if (length == 0)
        {
            while (this.Count > 0)
            {
                this.RemoveNode(this.First());
                removed++;
            }

            return removed;
        }

        LayoutNode2 keep = this[length];
        while (this.Count != length)
        {
            if (keep.GetNext() != null)
            {
                this.RemoveNode(keep.GetNext());
                removed++;
            }
        }

        return removed;
    }

    /// <summary>
    /// Removes nodes from the tail backwards until node is the tail, and then node itself when
    /// inclusive is true; the result counts every removal. Example: in A B C D, RemoveUntil(B,
    /// true) removes D, C and B and returns 3.
    /// </summary>
    public Int32 RemoveUntil(LayoutNode2 node, Boolean inclusive)
    {
        if (node == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678621875));
        }

        if (!ReferenceEquals(node.GetMetadata(), this))
        {
            throw new ArgumentException(String.Format(StringTable.Lookup(678625081), node.GetOwner().ToString()), StringTable.Lookup(678621832));
        }

        if (this.IsEmpty())
        {
            throw new InvalidOperationException(StringTable.Lookup(678624923));
        }

        Int32 removed = 0;
        while (!ReferenceEquals(this.Last(), node))
        {
            removed++;
            this.RemoveNode(this.Last());
        }

        if (inclusive)
        {
            this.RemoveNode(node);
            return removed + 1;
        }

        return removed;
    }

    public void WriteTo(TextWriter writer)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678621829));
        }

        if (this.IsEmpty())
        {
            return;
        }

        for (LayoutNode2 node = this.First(); node != null; node = node.GetNext())
        {
            writer.Write(node.ToString());
        }
    }

    public String ToText()
    {
        // The writer is flushed and disposed before ReturnBuilder, so the builder holds the full
        // text when it is handed back, and the string ReturnBuilder gives is the result.
        StringBuilder builder = StringBuilderPool.RentBuilder();
        using (StringWriter writer = new StringWriter(builder))
        {
            this.WriteTo(writer);
            writer.Flush();
        }

        return StringBuilderPool.ReturnBuilder(builder);
    }

    public IEnumerator<LayoutNode2> GetEnumerator()
    {
        return new NodeEnumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    #endregion

    #region Nested Types

    /// <summary>
    /// A null current with finished false means enumeration has not started, so the first MoveNext
    /// takes First. Once the end is reached, finished keeps MoveNext returning false until Reset.
    /// Each step follows the live Next link, so changes to the list during enumeration are seen.
    /// </summary>
    private sealed class NodeEnumerator : IEnumerator<LayoutNode2>
    {
        private readonly NodeList list;
        private LayoutNode2 current;
        private Boolean finished;

        internal NodeEnumerator(NodeList list)
        {
            this.list = list;
            this.current = null;
        }

        public LayoutNode2 Current => this.current;

        Object IEnumerator.Current => this.Current;

        public Boolean MoveNext()
        {
            if (this.finished)
            {
                return false;
            }

            if (this.current == null)
            {
                if (this.list.IsEmpty())
                {
                    this.finished = true;
                    return false;
                }

                this.current = this.list.First();
                return true;
            }

            if (this.current.GetNext() != null)
            {
                this.current = this.current.GetNext();
                return true;
            }

            this.finished = true;
            this.current = null;
            return false;
        }

        public void Dispose()
        {
        }

        public void Reset()
        {
            this.current = null;
            this.finished = false;
        }
    }

    #endregion
}
