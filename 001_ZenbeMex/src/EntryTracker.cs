/// <summary>
/// Keeps the visitors linked to one source reader, both in a dictionary for lookup and in a doubly
/// linked list for ordered walking. TrackEntry adds a node at either end, as the policy asks; a
/// visitor that is already present is wrapped in a ForwardingEntry, so the wrapper becomes the new
/// key. Release either removes a node or, for a conditional release, counts its refCount down until
/// the last use. countedEntries counts nodes that started with a positive refCount, so a
/// conditional release can skip all work when there are none. TakeAll detaches everything at once,
/// and ContinueAll then passes the owner's completion to pinned visitors.
/// </summary>
internal sealed class EntryTracker<T> {
    /// <summary>
    /// The source reader; forwarding wrappers relay consume and reserve calls to it.
    /// </summary>
    private readonly IChainReader<T> owner;
    private readonly System.Collections.Generic.Dictionary<IChainVisitor<T>, TrackedNode> nodes = new System.Collections.Generic.Dictionary<IChainVisitor<T>, TrackedNode>();
    private TrackedNode first;
    private TrackedNode last;
    /// <summary>
    /// Number of tracked nodes created with a positive refCount.
    /// </summary>
    private int countedEntries;

    internal EntryTracker(IChainReader<T> owner) {
        this.owner = owner;
    }

    internal void TrackEntry(ref IChainVisitor<T> entry, RetryPolicy policy) {
        TrackedNode existing;
        if (nodes.TryGetValue(entry, out existing)) {
            // entry is passed by ref, so the caller gets the wrapper back and must use it as the
            // key in later Release calls.
            entry = new ForwardingEntry(owner, entry);
        }
        TrackedNode node = new TrackedNode(entry, policy);
        // An active policy appends at the tail; otherwise the node goes to the head.
        Link(node, policy.GetActive());
        nodes.Add(entry, node);
        if (node.refCount > 0) {
            countedEntries++;
        }
        TraceEvents log = TraceEvents.Log;
        if (log.IsEnabled()) {
            log.EntryLinked<T>(owner, entry);
        }
    }

    internal bool Contains(IChainVisitor<T> entry) {
        return nodes.ContainsKey(entry);
    }

    internal void Release(IChainVisitor<T> entry, bool onlyIfExhausted) {
        // With no counted nodes, a conditional release does nothing, not even for a node whose
        // refCount is 0.
        if (onlyIfExhausted && countedEntries == 0) {
            return;
        }
        ReleaseCore(entry, onlyIfExhausted);
    }

    private void ReleaseCore(IChainVisitor<T> entry, bool onlyIfExhausted) {
        TrackedNode node;
        if (nodes.TryGetValue(entry, out node)) {
            // An unconditional release always removes the node. A conditional one removes it only
            // at refCount 1 and otherwise lowers the count; for example, refCount 3 takes three
            // conditional releases, lowering it to 2, then 1, then removing it. A node at 0 is
            // never removed this way.
            if (!onlyIfExhausted || node.refCount == 1) {
                Unlink(node);
                nodes.Remove(entry);
                // A counted node keeps a positive refCount until removal, since a conditional
                // release removes it at 1 instead of lowering it to 0.
                if (node.refCount > 0) {
                    countedEntries--;
                }
                TraceEvents log = TraceEvents.Log;
                if (log.IsEnabled()) {
                    log.EntryUnlinked<T>(owner, entry);
                }
            } else if (node.refCount > 0) {
                node.refCount--;
            }
        }
    }

    internal TrackedNode TakeAll() {
        TrackedNode head = first;
        // Only the ends are cleared; the nodes keep their next links, so the returned head can
        // still be walked, for example by ContinueAll.
        first = last = null;
        nodes.Clear();
        countedEntries = 0;
        return head;
    }

    internal void ContinueAll(TrackedNode head) {
        // The owner must also be an IAsyncOperation, and so must the key of each pinned node.
        System.Threading.Tasks.Task completion = ((IAsyncOperation)owner).GetTask();
        for (TrackedNode node = head; node != null; node = node.next) {
            if (node.isPinned) {
                BlockHelper.PropagateCompletion(completion, (IAsyncOperation)node.key, BlockHelper.CompletionCallback);
            }
        }
    }

    internal TrackedNode GetFirst() {
        return first;
    }

    internal void Link(TrackedNode node, bool append) {
        // An empty list makes the node both head and tail.
        if (first == null && last == null) {
            first = last = node;
            return;
        }
        if (append) {
            node.previous = last;
            last.next = node;
            last = node;
        } else {
            node.next = first;
            first.previous = node;
            first = node;
        }
    }

    internal void Unlink(TrackedNode node) {
        // Both neighbours are saved before the node's links are cleared; this handles head, tail,
        // middle and a lone node.
        TrackedNode previous = node.previous;
        TrackedNode next = node.next;
        if (node.previous != null) {
            node.previous.next = next;
            node.previous = null;
        }
        if (node.next != null) {
            node.next.previous = previous;
            node.next = null;
        }
        if ((object)first == (object)node) {
            first = next;
        }
        if ((object)last == (object)node) {
            last = previous;
        }
    }

    private int GetCount() {
        return nodes.Count;
    }

    private IChainVisitor<T>[] GetEntries() {
        // The array is sized from the dictionary but filled by walking the list, which relies on
        // the two holding the same nodes.
        IChainVisitor<T>[] entries = new IChainVisitor<T>[GetCount()];
        int index = 0;
        for (TrackedNode node = first; node != null; node = node.next) {
            entries[index++] = node.key;
        }
        return entries;
    }

    private sealed class KeySource {
        private readonly EntryTracker<T> tracker;

        public KeySource(EntryTracker<T> tracker) {
            this.tracker = tracker;
        }

        public IChainVisitor<T>[] GetKeys() {
            return tracker.GetEntries();
        }
    }

    /// <summary>
    /// Stands in for a visitor that was linked twice. It presents itself as both visitor and
    /// reader: offers name it as the sender, so follow-up consume, reserve and release calls come
    /// back to it and reach the owner with the wrapper as the visitor.
    /// </summary>
    private sealed class ForwardingEntry : IPropagator<T, T>, IChainVisitor<T>, IAsyncOperation, IChainReader<T>, IBoxed {
        private readonly IChainReader<T> source;
        private readonly IChainVisitor<T> target;

        internal ForwardingEntry(IChainReader<T> source, IChainVisitor<T> target) {
            this.source = source;
            this.target = target;
        }

        OfferResult IChainVisitor<T>.Offer(MessageHeader header, T message, IChainReader<T> sender, bool consumeToAccept) {
            return target.Offer(header, message, this, consumeToAccept);
        }

        T IChainReader<T>.Consume(MessageHeader header, IChainVisitor<T> visitor, out bool consumed) {
            return source.Consume(header, this, out consumed);
        }

        bool IChainReader<T>.Reserve(MessageHeader header, IChainVisitor<T> visitor) {
            return source.Reserve(header, this);
        }

        void IChainReader<T>.ReleaseReservation(MessageHeader header, IChainVisitor<T> visitor) {
            source.ReleaseReservation(header, this);
        }

        System.Threading.Tasks.Task IAsyncOperation.GetTask() {
            // The task is the source's, while Complete and Fail go to the wrapped target.
            return ((IAsyncOperation)source).GetTask();
        }

        void IAsyncOperation.Complete() {
            target.Complete();
        }

        void IAsyncOperation.Fail(System.Exception error) {
            ((IAsyncOperation)target).Fail(error);
        }

        System.IDisposable IChainReader<T>.LinkTo(IChainVisitor<T> visitor, RetryPolicy policy) {
            throw new System.NotSupportedException(LocalizedStrings2.LocalizedText12());
        }

        private object GetDisplayContent() {
            IBoxed boxedSource = (object)source as IBoxed, boxedTarget = (object)target as IBoxed;
            // Display text built from this wrapper's name plus the boxed content of source and
            // target where they provide it, or the objects themselves otherwise.
            return string.Format(StringTable2.Lookup(-2077880420), BlockHelper.GetDisplayName((IAsyncOperation)this, (TaskSettings)null), boxedSource != null ? boxedSource.GetContent() : source, boxedTarget != null ? boxedTarget.GetContent() : target);
        }

        object IBoxed.GetContent() {
            return GetDisplayContent();
        }

        internal sealed class ForwardingKeyAccessor {
            private readonly ForwardingEntry entry;

            public ForwardingKeyAccessor(ForwardingEntry entry) {
                this.entry = entry;
            }

            public IChainVisitor<T> GetKey() {
                return entry.target;
            }
        }
    }

    internal sealed class TrackedNode {
        internal readonly IChainVisitor<T> key;
        /// <summary>
        /// isPinned comes from the policy's enabled flag and refCount starts at the policy's retry
        /// count.
        /// </summary>
        internal readonly bool isPinned;
        internal int refCount;
        internal TrackedNode previous;
        internal TrackedNode next;

        internal TrackedNode(IChainVisitor<T> key, RetryPolicy policy) {
            this.key = key;
            isPinned = policy.GetEnabled();
            refCount = policy.GetRetryCount();
        }
    }
}
