            /*
             * Implements a tree in which each node is linked to its siblings through previous and
             * next inside its Owner, and heads its own child list through first and last. Derived
             * types attach and detach children only through the static Insert and Remove, which
             * keep the owner's end fields and the sibling links in step. Enumerating a node walks
             * its children from first to last as T.
             */
            namespace ZenbeMex
            {
                using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

                using System;
                internal abstract class LinkedNode<T> : IEnumerable<T>, IEnumerable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal LinkedNode<T> Owner { get; private set; }
    internal bool HasChildren() => FirstChild() != null;
    internal T FirstChild() => Cast(first);
    /// <summary>
    /// Children are stored as LinkedNode&lt;T&gt;, so each one must also be a T or this cast
    /// throws.
    /// </summary>
    private static T Cast(object node) => (T)node;
    /// <summary>
    /// A null reference stands for the owner's last child when after is true or its first when
    /// false, so the node is appended or prepended; an empty owner gets the node as its only child.
    /// Otherwise the reference must already belong to owner, because RelinkNeighbor goes through
    /// its Owner. Example: inserting C after A in A,B sets B.previous to C, then C.next to B,
    /// C.previous to A and A.next to C.
    /// </summary>
    protected static void Insert(LinkedNode<T> owner, LinkedNode<T> reference, LinkedNode<T> node, bool after)
    {  if (reference == null) {  reference = owner.GetEnd(after);  }  if (reference == null) {  owner.first = node;  owner.last = node;  node.previous = null;  node.next = null;  }   else  {  reference.RelinkNeighbor(after, node); node.SetSibling(after, reference.GetSibling(after)); node.SetSibling(!after, reference); reference.SetSibling(after, node); }  node.Owner = owner; }
    /// <summary>
    /// Nodes with no Owner are ignored. OnRemoving runs while the node is still linked, then each
    /// neighbour, or the owner's end field where the node was first or last, is joined across the
    /// gap.
    /// </summary>
    protected static void Remove(LinkedNode<T> node)
    {  if (node.Owner == null) { return; }  node.OnRemoving(); node.RelinkNeighbor(false, node.next); node.RelinkNeighbor(true, node.previous); node.Owner = null; }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LinkedNode<T> previous;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LinkedNode<T> next;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LinkedNode<T> first;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LinkedNode<T> last;
    protected virtual void OnRemoving() {}
    /// <summary>
    /// The neighbour in direction forward gets its link back toward this node replaced by node;
    /// when this node is the owner's end in that direction, the owner's end field is replaced
    /// instead.
    /// </summary>
    private void RelinkNeighbor(bool forward, LinkedNode<T> node)
    {  if ((object)this == (object)Owner.GetEnd(forward)) { Owner.SetEnd(forward, node); }   else  { GetSibling(forward).SetSibling(!forward, node);  } }
    private LinkedNode<T> GetSibling(bool forward) => forward ? next : previous;
    private void SetSibling(bool forward, LinkedNode<T> node)
    {  if (forward) { next = node; }   else  { previous = node;  } }
    private LinkedNode<T> GetEnd(bool atLast) => atLast ? last : first;
    private void SetEnd(bool atLast, LinkedNode<T> node)
    {  if (atLast) { last = node; }   else  { first = node;  } }
    public System.Collections.Generic.IEnumerator<T> GetEnumerator() => new Enumerator(this);
    System.Collections.IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    protected LinkedNode() { }
    /// <summary>
    /// A null current means before the first child or past the last; Current throws in both states.
    /// </summary>
    private sealed class Enumerator : IEnumerator<T>, System.Collections.IEnumerator, IDisposable
    {  [DebuggerBrowsable(DebuggerBrowsableState.Never)]   private readonly LinkedNode<T> list; [DebuggerBrowsable(DebuggerBrowsableState.Never)]    private LinkedNode<T> current; internal Enumerator(LinkedNode<T> list) { this.list = list; } public T Current => current == null ? throw new InvalidOperationException() : Cast(current); public void Dispose() { } object System.Collections.IEnumerator.Current => Current; bool System.Collections.IEnumerator.MoveNext() { current = current == null ? list.first : current.next; return current != null; } void System.Collections.IEnumerator.Reset() { current = null; } }
                }
            }
