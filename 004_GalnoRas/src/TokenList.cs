/*
 * Keeps a chain of selector nodes as a linked list, in which each node's parent link serves as its
 * previous pointer and its extra data points back to the owning list. That back-reference marks
 * membership: InsertBefore, Remove, RemoveRange and RemoveUpTo reject nodes whose extra data is
 * not this list, and Remove clears it. Each insert and remove updates head, tail and count
 * together, while IsEmpty checks only head. The bulk removals are built from repeated Remove
 * calls, and Render joins each node's ToString through WriteTo. Enumeration follows the live next
 * links, starting from First.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class TokenList : System.Collections.Generic.IEnumerable<SelectorNode>, System.Collections.IEnumerable
{
    /// <summary>
    /// First node, or null when the list is empty; IsEmpty and First rely on this field alone.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SelectorNode head;

    /// <summary>
    /// Last node; Append, Prepend and the removal paths keep it in step with head.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SelectorNode tail;

    /// <summary>
    /// Number of linked nodes, kept apart from the links and adjusted by each insert and remove
    /// instead of being recounted.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int count;

    internal TokenList()
    {
        this.count = 0;
    }

    internal TokenList(SelectorNode origin)
    {
        if (origin == null)
        {
            throw new System.ArgumentNullException("origin");
        }
        // The origin is detached from any earlier links so it becomes the only node, and it is
        // then tagged as belonging to this list.
        origin.SetNextSibling(null);
        origin.SetParent(null);
        this.head = origin;
        this.tail = origin;
        this.count = 1;
        origin.SetExtraData(this);
    }

    [System.Runtime.CompilerServices.IndexerName("InnerItem")]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SelectorNode this[int index]
    {
        get
        {
            // Indexes are 1-based; negative values count back from the end.
            if (index == 0)
            {
                throw new System.ArgumentOutOfRangeException("index", index, "Index is 1-based and cannot be 0");
            }
            if (this.IsEmpty())
            {
                throw new System.ArgumentOutOfRangeException("index", index, "Cannot return an HTML token by index, because this container is empty");
            }
            // With 5 nodes, index -1 gives position 5 and -2 gives 4, while -6 gives 0 and is
            // rejected below.
            int position = (index > 0) ? index : (this.count + index + 1);
            if (position < 1 || position > this.count)
            {
                throw new System.ArgumentOutOfRangeException("index", index, string.Format("Specified index '{0}' exceeds the count of all HTML tokens in this container '{1}'", index, this.count));
            }
            // Walks from the head, so the cost of a lookup grows with the position.
            SelectorNode node = this.head;
            int current = 1;
            while (current <= position)
            {
                if (current == position)
                {
                    return node;
                }
                node = node.GetNextSibling();
                current++;
            }
            throw new System.InvalidOperationException("This exception should not occur");
        }
    }

    internal void Append(SelectorNode newToken)
    {
        if (newToken == null)
        {
            throw new System.ArgumentNullException("newToken");
        }
        // An empty list takes the node as both head and tail, with its links cleared.
        if (this.IsEmpty())
        {
            this.head = newToken;
            this.tail = newToken;
            newToken.SetNextSibling(null);
            newToken.SetParent(null);
        }
        else
        {
            SelectorNode last = this.Last();
            // The new node must share the same base string object as the current last node,
            // compared by reference, not by text; a node with a null key skips this check.
            if (newToken.GetKey() != null && !object.ReferenceEquals(last.GetKey().GetBaseString(), newToken.GetKey().GetBaseString()))
            {
                throw new System.ArgumentException("Specified HTML token doesn't belong to this container", "newToken");
            }
            // Links the node after the old tail, with the old tail as its parent, or previous,
            // link.
            last.SetNextSibling(newToken);
            newToken.SetParent(last);
            newToken.SetNextSibling(null);
            this.tail = newToken;
        }
        // Tags the node with this list so the membership checks in other methods accept it.
        newToken.SetExtraData(this);
        this.count++;
    }

    internal void Prepend(SelectorNode newToken)
    {
        if (newToken == null)
        {
            throw new System.ArgumentNullException("newToken");
        }
        if (this.IsEmpty())
        {
            this.tail = newToken;
            this.head = newToken;
            newToken.SetNextSibling(null);
            newToken.SetParent(null);
        }
        else
        {
            SelectorNode first = this.First();
            // Same base-string reference check as in Append, made against the first node.
            if (newToken.GetKey() != null && !object.ReferenceEquals(first.GetKey().GetBaseString(), newToken.GetKey().GetBaseString()))
            {
                throw new System.ArgumentException("Specified HTML token doesn't belong to this container", "newToken");
            }
            // The old first node now points back to the new head, which has no previous link.
            first.SetParent(newToken);
            newToken.SetNextSibling(first);
            newToken.SetParent(null);
            this.head = newToken;
            if (this.count == 1)
            {
                this.tail = first;
            }
        }
        newToken.SetExtraData(this);
        this.count++;
    }

    internal void InsertBefore(SelectorNode newToken, SelectorNode existingToken)
    {
        if (newToken == null)
        {
            throw new System.ArgumentNullException("newToken");
        }
        if (existingToken == null)
        {
            throw new System.ArgumentNullException("existingToken");
        }
        // The existing node must belong to this list and the new node must not, judged by the
        // extra-data back-reference.
        if (!object.ReferenceEquals(existingToken.GetExtraData(), this))
        {
            throw new System.ArgumentException("Specified 'existingElement' doesn't belong to this HtmlTokensContainer instance", "existingToken");
        }
        if (object.ReferenceEquals(newToken.GetExtraData(), this))
        {
            throw new System.ArgumentException("Specified 'newElement' already belongs to this HtmlTokensContainer instance", "newToken");
        }
        if (this.IsEmpty())
        {
            throw new System.InvalidOperationException("Internal error - Invalid state of HtmlTokensContainer: it is empty, but 'existingElement' simultaneously belongs to it");
        }
        // Inserting before the head makes the new node the head; otherwise the new node is spliced
        // between the existing node and its previous node.
        if (object.ReferenceEquals(this.head, existingToken))
        {
            SelectorNode oldHead = this.head;
            this.head = newToken;
            oldHead.SetParent(newToken);
            newToken.SetNextSibling(oldHead);
            newToken.SetParent(null);
        }
        else
        {
            // A member that is not the head has a parent link, so that previous node is relinked
            // to the new one.
            SelectorNode previous = existingToken.GetParent();
            previous.SetNextSibling(newToken);
            existingToken.SetParent(newToken);
            newToken.SetParent(previous);
            newToken.SetNextSibling(existingToken);
        }
        newToken.SetExtraData(this);
        this.count++;
    }

    internal void Remove(SelectorNode element)
    {
        if (element == null)
        {
            throw new System.ArgumentNullException("element");
        }
        // Membership is judged by the back-reference, so a node from another list, or one already
        // removed, is rejected.
        if (!object.ReferenceEquals(element.GetExtraData(), this))
        {
            throw new System.ArgumentException(string.Format("Internal error - Specified HtmlTokenBase instance with position '{0}' cannot be excluded from the container, because it is not present in it", element.GetKey().ToString()), "element");
        }
        if (this.IsEmpty())
        {
            throw new System.InvalidOperationException("Internal error - This HtmlTokensContainer is empty, but specified HtmlTokenBase instance has a reference to it");
        }
        // The neighbours are captured before the element's own links and back-reference are
        // cleared, because the relinking below needs them.
        SelectorNode previous = element.GetParent();
        SelectorNode next = element.GetNextSibling();
        element.SetExtraData(null);
        element.SetNextSibling(null);
        element.SetParent(null);
        // Four cases: removing the only node empties the list, removing the head moves head to
        // next, removing the tail moves tail to previous, and an interior node is bridged over.
        if (this.GetCount() == 1 && object.ReferenceEquals(this.head, element) && object.ReferenceEquals(this.tail, element) && previous == null && next == null)
        {
            this.tail = null;
            this.head = null;
        }
        else if (object.ReferenceEquals(this.head, element) && next != null && previous == null)
        {
            this.head = next;
            next.SetParent(null);
        }
        else if (object.ReferenceEquals(this.tail, element) && previous != null && next == null)
        {
            this.tail = previous;
            previous.SetNextSibling(null);
        }
        else
        {
            // An interior node must have both neighbours and be neither head nor tail; anything
            // else means head, tail and links disagree.
            if (object.ReferenceEquals(this.head, element) || object.ReferenceEquals(this.tail, element) || next == null || previous == null)
            {
                throw new System.InvalidOperationException(string.Format("Internal error - Inconsistent state of HtmlTokensContainer while excluding element. Old previous is{0} NULL, old next is{1} NULL, the excluding element is{2} head and is{3} tail. Current count of elements is {4}", new object[]
                {
                    (previous != null) ? " not" : string.Empty,
                    (next != null) ? " not" : string.Empty,
                    (!object.ReferenceEquals(this.head, element)) ? " not" : string.Empty,
                    (!object.ReferenceEquals(this.tail, element)) ? " not" : string.Empty,
                    this.GetCount()
                }));
            }
            previous.SetNextSibling(next);
            next.SetParent(previous);
        }
        this.count--;
    }

    internal int RemoveRange(SelectorNode from, SelectorNode to, bool includeFrom, bool includeTo)
    {
        if (from == null)
        {
            throw new System.ArgumentNullException("from");
        }
        if (to == null)
        {
            throw new System.ArgumentNullException("from");
        }
        if (!object.ReferenceEquals(from.GetExtraData(), this))
        {
            throw new System.ArgumentException(string.Format("Internal error - Specified HTML token instance 'from' with position '{0}' cannot be excluded from the container, because it is not present in it", from.GetKey().ToString()), "from");
        }
        if (!object.ReferenceEquals(to.GetExtraData(), this))
        {
            throw new System.ArgumentException(string.Format("Internal error - Specified HTML token instance 'to' with position '{0}' cannot be excluded from the container, because it is not present in it", to.GetKey().ToString()), "from");
        }
        if (object.ReferenceEquals(from, to))
        {
            throw new System.ArgumentException("Specified 'from' and 'to' HTML tokens are the same");
        }
        if (this.GetCount() < 2)
        {
            throw new System.InvalidOperationException("Internal error - This HtmlTokensContainer is empty or contains only one HTML token, but specified HtmlTokenBase instances have the references to it and are different");
        }
        int removed = 0;
        // The successor is read before 'from' is removed, because Remove clears the removed node's
        // links.
        SelectorNode node = from.GetNextSibling();
        if (includeFrom)
        {
            this.Remove(from);
            removed++;
        }
        // Walks forward and removes each node until 'to' is reached or the chain ends; 'to' itself
        // is removed only when includeTo is set. For A B C D with from A and to D, both excluded,
        // B and C are removed and 2 is returned.
        while (node != null)
        {
            if (object.ReferenceEquals(node, to))
            {
                if (includeTo)
                {
                    this.Remove(to);
                    removed++;
                    break;
                }
                break;
            }
            else
            {
                SelectorNode next = node.GetNextSibling();
                this.Remove(node);
                removed++;
                node = next;
            }
        }
        // Count of removed nodes, counting 'from' and 'to' when their flags are set.
        return removed;
    }

    internal bool IsEmpty()
    {
        // Emptiness is judged by head alone, not by count.
        return this.head == null;
    }

    internal int GetCount()
    {
        return this.count;
    }

    public SelectorNode First()
    {
        if (this.head == null)
        {
            throw new System.InvalidOperationException("This container is empty");
        }
        return this.head;
    }

    public SelectorNode Last()
    {
        if (this.head == null)
        {
            throw new System.InvalidOperationException("This container is empty");
        }
        // If tail is unset, the head stands in for it.
        if (this.tail == null)
        {
            return this.head;
        }
        return this.tail;
    }

    /// <summary>
    /// Keeps the first count nodes, removes the rest, and returns how many were removed. A count at
    /// or above the current size removes nothing and returns 0, while 0 removes every node.
    /// </summary>
    public int RemoveLeading(int count)
    {
        if (count < 0)
        {
            throw new System.ArgumentOutOfRangeException("count", count, "Count cannot be a negative number");
        }
        if (count >= this.GetCount())
        {
            return 0;
        }
        int removed = 0;
        if (count == 0)
        {
            while (this.GetCount() > 0)
            {
                this.Remove(this.First());
                removed++;
            }
            return removed;
        }
        // With 5 nodes and count 2, node is the second one, and its successors 3, 4 and 5 are
        // removed one by one, returning 3.
        SelectorNode node = this[count];
        while (this.GetCount() != count)
        {
            if (node.GetNextSibling() != null)
            {
                this.Remove(node.GetNextSibling());
                removed++;
            }
        }
        return removed;
    }

    /// <summary>
    /// Removes nodes from the tail backwards until target is last, then removes target too when
    /// includeTarget is set.
    /// </summary>
    public int RemoveUpTo(SelectorNode target, bool includeTarget)
    {
        if (target == null)
        {
            throw new System.ArgumentNullException("target");
        }
        if (!object.ReferenceEquals(target.GetExtraData(), this))
        {
            throw new System.ArgumentException(string.Format("Internal error - Specified HtmlTokenBase instance with position '{0}' cannot be excluded from the container, because it is not present in it", target.GetKey().ToString()), "target");
        }
        if (this.IsEmpty())
        {
            throw new System.InvalidOperationException("Internal error - This HtmlTokensContainer is empty, but specified HtmlTokenBase instance has a reference to it");
        }
        int removed = 0;
        // For A B C D with target B, D and C are removed and 2 is returned, or 3 with
        // includeTarget.
        while (!object.ReferenceEquals(this.Last(), target))
        {
            removed++;
            this.Remove(this.Last());
        }
        if (includeTarget)
        {
            this.Remove(target);
            return removed + 1;
        }
        return removed;
    }

    public void WriteTo(System.IO.TextWriter output)
    {
        if (output == null)
        {
            throw new System.ArgumentNullException("output");
        }
        if (this.IsEmpty())
        {
            return;
        }
        // Writes each node's ToString in order, with no separator.
        for (SelectorNode node = this.First(); node != null; node = node.GetNextSibling())
        {
            output.Write(node.ToString());
        }
    }

    public string Render()
    {
        // The builder is rented from a pool, and the string that Return gives back for the same
        // builder is the method's result.
        System.Text.StringBuilder buffer = StringBuilderPool2.Rent();
        System.IO.StringWriter stringWriter = new System.IO.StringWriter(buffer);
        // The writer is disposed in finally, so it is closed even if a node's ToString throws.
        try
        {
            this.WriteTo(stringWriter);
            stringWriter.Flush();
        }
        finally
        {
            if (stringWriter != null)
            {
                ((System.IDisposable)stringWriter).Dispose();
            }
        }
        return StringBuilderPool2.Return(buffer);
    }

    public System.Collections.Generic.IEnumerator<SelectorNode> GetEnumerator()
    {
        return new TokenList.TokenEnumerator(this);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>
    /// Walks the live chain from First through next links; a null current means before the first
    /// node until finished is set.
    /// </summary>
    private sealed class TokenEnumerator : System.Collections.Generic.IEnumerator<SelectorNode>, System.IDisposable, System.Collections.IEnumerator
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly TokenList list;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private SelectorNode current;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool finished;

        internal TokenEnumerator(TokenList list)
        {
            this.list = list;
            this.current = null;
        }

        public bool MoveNext()
        {
            if (this.finished)
            {
                return false;
            }
            // A null current with finished unset means the walk has not started, so it begins at
            // the head.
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
            else
            {
                // Remove clears a removed node's next link, so removing the current node during
                // enumeration ends the walk at the next MoveNext.
                if (this.current.GetNextSibling() != null)
                {
                    this.current = this.current.GetNextSibling();
                    return true;
                }
                // At the end, current goes back to null, so Current reads null once enumeration
                // finishes.
                this.finished = true;
                this.current = null;
                return false;
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Returns to the before-start state, so the next MoveNext starts at the head again.
        /// </summary>
        public void Reset()
        {
            this.current = null;
            this.finished = false;
        }

        public SelectorNode Current
        {
            get
            {
                return this.current;
            }
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return this.current;
            }
        }
    }
}
