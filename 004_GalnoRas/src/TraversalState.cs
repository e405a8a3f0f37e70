/*
 * Bundles the state shared while walking objects: a queue of objects that exists only when the
 * serializer reports being enabled, a MergeTracker2 built from that serializer, the given
 * ChangeTracker, and a list of pending ObjectPair items.
 */
using System.Collections.Generic;

internal sealed class TraversalState
{
    private readonly System.Collections.Generic.LinkedList<object> objectQueue;        private readonly MergeTracker2 walker;        private readonly ChangeTracker options;        private readonly System.Collections.Generic.LinkedList<ObjectPair> pendingItems;                internal TraversalState(ISerializer serializer, ChangeTracker tracker)
    {
        // objectQueue is null when serializer.IsEnabled() returns false, so whoever uses
        // ObjectQueue must check for null first; the accessors return the live collections, not
        // copies.
        this.objectQueue = serializer.IsEnabled() ? new LinkedList<object>() : null;
        this.walker = new MergeTracker2(serializer);
        this.options = tracker;
        this.pendingItems = new System.Collections.Generic.LinkedList<ObjectPair>();
    }

    internal LinkedList<object> ObjectQueue()
    {
        return this.objectQueue;
    }

    internal MergeTracker2 Walker()
    {
        return this.walker;
    }

    internal ChangeTracker Options()
    {
        return this.options;
    }

    internal LinkedList<ObjectPair> PendingItems()
    {
        return this.pendingItems;
    }
}
