/*
 * Base for tree nodes that hold links to their parent, first and last child and both siblings. The
 * static b inserts a node beside a reference child or at either end, and m unlinks it. Both use
 * ReplaceLink to redirect whichever pointer referred to the reference node, whether the parent's
 * end slot or a neighbour's sibling field, so both link directions stay consistent. Enumeration
 * walks the children from firstChild along nextSibling and casts each node to T.
 */
namespace ZenbeMex.Services.Ioc;

using System;
using System.Collections;
using System.Collections.Generic;
using ZenbeMex;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

internal abstract class JUW<T> : IEnumerable<T>, IEnumerable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private JUW<T> parentNode;

    static JUW()
    {
    }

    /// <summary>
    /// When reference is null, the node goes at the end of parent's children that after selects:
    /// last for true, first for false.
    /// </summary>
    protected static void b(JUW<T> parent, JUW<T> reference, JUW<T> node, bool after)
    {
        if (reference == null)
            reference = parent.GetChild(after);

        // The parent has no children, so the node becomes both the first and the last child.
        if (reference == null)
        {
            parent.firstChild = node;
            parent.lastChild = node;
            node.previousSibling = null;
            node.nextSibling = null;
        }
        else
        {
            // ReplaceLink must run before reference's sibling on the after side is overwritten,
            // because it follows that sibling to redirect its back-pointer to node.
            reference.ReplaceLink(after, node);
            node.SetSibling(after, reference.GetSibling(after));
            node.SetSibling(!after, reference);
            reference.SetSibling(after, node);
        }

        node.d = parent;
    }

    /// <summary>
    /// The node's own sibling fields are left as they are; b overwrites both when the node is
    /// inserted again.
    /// </summary>
    protected static void m(JUW<T> node)
    {
        if (node.d == null)
            return;

        // Cleanup runs while the node is still linked, so overrides can still see its parent and
        // siblings.
        node.Cleanup();
        // For a node that is the only child, the two calls set the parent's first and last slots
        // to null.
        node.ReplaceLink(false, node.nextSibling);
        node.ReplaceLink(true, node.previousSibling);
        node.d = null;
    }

    protected virtual void Cleanup()
    {
    }

    /// <summary>
    /// If this node is the parent's end child on that side, the parent slot moves to node.
    /// Otherwise the neighbour on that side gets its opposite link pointed at node. This needs d to
    /// be non-null.
    /// </summary>
    private void ReplaceLink(bool after, JUW<T> node)
    {
        if (this == this.d.GetChild(after))
            this.d.SetChild(after, node);
        else
            this.GetSibling(after).SetSibling(!after, node);
    }

    private JUW<T> GetSibling(bool after)
    {
        return after ? this.nextSibling : this.previousSibling;
    }

    private void SetSibling(bool after, JUW<T> node)
    {
        if (after)
        {
            this.nextSibling = node;
            return;
        }
        this.previousSibling = node;
    }

    private JUW<T> GetChild(bool last)
    {
        return !last ? this.firstChild : this.lastChild;
    }

    private void SetChild(bool last, JUW<T> node)
    {
        if (last)
        {
            this.lastChild = node;
            return;
        }
        this.firstChild = node;
    }

    public IEnumerator<T> GetEnumerator()
    {
        return new Enumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal JUW<T> d
    {
        get { return parentNode; }
        private set { parentNode = value; }
    }

    /// <summary>
    /// True when there is at least one child; this relies on I() returning null for an empty list.
    /// </summary>
    internal bool K()
    {
        return I() != null;
    }

    internal T I()
    {
        return Cast(firstChild);
    }

    /// <summary>
    /// The cast goes through object, so it throws InvalidCastException for a node that is not a T.
    /// </summary>
    private static T Cast(object node)
    {
        return (T)node;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [XAttr.rCM]
    private JUW<T> previousSibling;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private JUW<T> nextSibling;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private JUW<T> firstChild;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private JUW<T> lastChild;

    private sealed class Enumerator : IEnumerator<T>, IEnumerator, IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly JUW<T> owner;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private JUW<T> current;

        internal Enumerator(JUW<T> owner)
        {
            this.owner = owner;
        }

        public void Dispose()
        {
        }

        bool IEnumerator.MoveNext()
        {
            // A null current marks the position before the first child, which Reset restores.
            this.current = this.current == null ? this.owner.firstChild : this.current.nextSibling;
            return this.current != null;
        }

        void IEnumerator.Reset()
        {
            this.current = null;
        }

        public T Current
        {
            get
            {
                // Throws before the first MoveNext and after the enumeration has passed the last
                // child.
                if (this.current == null)
                    throw new InvalidOperationException();
                return Cast(this.current);
            }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }
    }
}
