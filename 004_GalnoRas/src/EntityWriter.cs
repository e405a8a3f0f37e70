/*
 * Serializes the entities of a change tracker. Write walks the object graph with a fresh traversal
 * state, then emits the pending items and deferred actions the walk gathered, completes the walker
 * and disposes the serializer. Resolve always answers None, so all output for pending items
 * happens afterward in WritePending.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class EntityWriter : ChainedTerm, RenderResult
{
    private readonly ChangeTracker tracker;
    private readonly bool writeTitles;

    internal EntityWriter(ChangeTracker settings, bool writeTitles) : base(new ObjectPair())
    {
        this.tracker = settings;
        this.writeTitles = writeTitles;
    }

    bool RenderResult.Write(ISerializer context)
    {
        var resourceHandler = new TraversalState(context, this.tracker);
        this.Traverse(context, (IDictionary) null, resourceHandler);
        this.WritePending(context, resourceHandler);
        // The result has to be read before the serializer is disposed. Write returns true when the
        // tracker's items do not already contain it.
        var notTracked = !this.tracker.GetItems().Contains(context.GetResult());
        context.Dispose();
        return notTracked;
    }

    protected sealed override ScopeBinder.ResolveResult Resolve(ISerializer context, ObjectPair pair, IDictionary values, TraversalState state) => ScopeBinder.ResolveResult.None;

    private void WritePending(ISerializer context1, TraversalState context2)
    {
        // Pending items are written only after a modification. They are written first as one
        // element list, with titles if requested, and then each is emitted as completed.
        if (this.tracker.IsModified())
        {
            IEnumerable titledElements = new EntityWriter.SourceEnumerator(context2.PendingItems());
            context1.WriteElements(titledElements, this.writeTitles);
            foreach (ObjectPair element in context2.PendingItems())
                this.Emit(ScopeBinder.ResolveResult.Completed, context1, element, context2);
        }
        if (context2.ObjectQueue() != null)
        {
            var defferredActions = context2.ObjectQueue();
            foreach (object action in defferredActions)
                context1.WriteDeferred(action);
        }
        context2.Walker().Complete();
    }

    private sealed partial class SourceEnumerator : IEnumerable, IEnumerator
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly EnumeratorWrapper<ObjectPair> source;

        internal SourceEnumerator(IEnumerable<ObjectPair> items) => this.source = new EnumeratorWrapper<ObjectPair>(items.GetEnumerator());
    }
}
