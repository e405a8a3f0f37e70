internal sealed partial class WorkerPool : IWorkerPool
{
    private long nextOffset;

    private readonly System.Collections.Generic.List<System.Threading.Thread> workers = new System.Collections.Generic.List<System.Threading.Thread>();

    /// <summary>
    /// Queues are keyed by the node's GetFlags value. IsQueueAvailable treats a key in activeKeys
    /// as busy, which keeps nodes with the same key from running side by side.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, System.Collections.Generic.Queue<IDocumentNode>> queues = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Queue<IDocumentNode>>();

    private readonly WorkerPool.KeySet<int> activeKeys = new WorkerPool.KeySet<int>();

    private readonly System.Threading.ManualResetEvent signal = new System.Threading.ManualResetEvent(false);

    public WorkerPool(int threadCount)
    {
        // A count of zero or less means one thread per processor. Each thread starts at once and
        // loops until an exception ends it, and that exception is swallowed.
        for (int total = threadCount > 0 ? threadCount : System.Environment.ProcessorCount, index = 0; index < total; index++) {
            System.Threading.Thread worker = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                try {
                    while (true) {
                        IDocumentNode node = DequeueNext();

                        // Null means nothing was taken this round, so the loop tries again.
                        if (node == null) {
                            continue;
                        }

                        try {
                            node.Detach();
                        } catch (System.Exception) {
                        }

                        // The key is released only after Detach returns, so no other node with
                        // that key can be picked while this one runs.
                        lock (activeKeys) {
                            activeKeys.Remove(node.GetFlags());
                            signal.Set();
                        }
                    }
                } catch (System.Exception) {
                    // ignored
                }
            }));

            workers.Add(worker);

            worker.Start();
        }
    }

    [System.Runtime.CompilerServices.SpecialName]

    public long GetPendingCount()
    {
        // The queues lock is always taken before activeKeys, both here and in WaitUntilIdle, so
        // the two cannot deadlock each other.
        lock (queues) {
            lock (activeKeys) {
                long total = 0L;

                foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Queue<IDocumentNode>> entry
                    in queues) {
                    // This sums GetLength over the queued nodes, not the number of nodes. Nodes
                    // already taken by a worker are not counted.
                    total += SequenceHelper.Sum<IDocumentNode>(entry.Value,
                        WorkerPool.Selectors.CostSelector ?? (WorkerPool.Selectors.CostSelector = new Converter2<long, IDocumentNode>(WorkerPool.Selectors.Instance.MeasurePending)));
                }

                return total;
            }
        }
    }

    public void Enqueue(IDocumentNode node)
    {
        lock (queues) {
            System.Collections.Generic.Queue<IDocumentNode> queue;

            if (!queues.TryGetValue(node.GetFlags(), out queue)) {
                queue = new System.Collections.Generic.Queue<IDocumentNode>();

                queues.Add(node.GetFlags(), queue);
            }

            // Offsets are unique and follow enqueue order: the first node gets 0, the next 1, and
            // so on.
            node.SetOffset(nextOffset);

            nextOffset++;

            queue.Enqueue(node);

            signal.Set();
        }
    }

    /// <summary>
    /// Yields with Sleep(0) and checks again until every queue is empty and no key is active. Nodes
    /// enqueued in the meantime keep it waiting.
    /// </summary>
    public void WaitUntilIdle()
    {
        bool busy;

        do {
            lock (queues) {
                lock (activeKeys) {
                    busy = SequenceHelper.Sum<System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Queue<IDocumentNode>>>(
                        queues,
                        new Converter2
                        <int, System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Queue<IDocumentNode>>>(
                            (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Queue<IDocumentNode>> entry) =>
                            {
                                return entry.Value.Count;
                            })) > 0 || activeKeys.Count > 0;
                }
            }

            System.Threading.Thread.Sleep(0);
        } while (busy);
    }

    private bool IsQueueAvailable(System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Queue<IDocumentNode>> entry)
    {
        // A queue whose key is still running is skipped even if it holds nodes.
        if (activeKeys.Contains(entry.Key)) {
            return false;
        }

        return entry.Value.Count != 0;
    }

    [System.Serializable]
    private sealed class Selectors
    {
        public static Converter2<long, IDocumentNode> CostSelector;

        public static Converter2<int, System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Queue<IDocumentNode>>>
            KeySelector;

        public static
            Transformer<System.Collections.Generic.Queue<IDocumentNode>, System.Collections.Generic.KeyValuePair<int,
                System.Collections.Generic.Queue<IDocumentNode>>> QueueSelector;

        public static readonly WorkerPool.Selectors Instance = new WorkerPool.Selectors();

        internal long MeasurePending(IDocumentNode node)
        {
            return node.GetLength();
        }

        internal System.Collections.Generic.Queue<IDocumentNode> SelectQueue(
            System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Queue<IDocumentNode>> entry)
        {
            return entry.Value;
        }
    }

    internal sealed class KeySet<T> : System.Collections.Generic.ICollection<T>,
        System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable
    {
        private readonly System.Collections.Generic.Dictionary<T, object> items;

        public KeySet()
        {
            items = new System.Collections.Generic.Dictionary<T, object>();
        }

        public KeySet(System.Collections.Generic.IEnumerable<T> source) : this()
        {
            if (source == null) {
                return;
            }

            foreach (T item in source) {
                Add(item);
            }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public WorkerPool.KeySet<T> CreateEmpty()
        {
            return new WorkerPool.KeySet<T>();
        }

        public void Add(T item)
        {
            // Null is rejected only for reference types. Adding an item that is already present is
            // not an error.
            if (!(item is System.ValueType) && item == null) {
                throw new System.ArgumentNullException(StringDecoder.DecodeString(312821828));
            }

            items[item] = null;
        }

        public void Clear()
        {
            items.Clear();
        }

        public bool Contains(T item)
        {
            return items.ContainsKey(item);
        }

        public bool Remove(T item)
        {
            return items.Remove(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            if (array == null) {
                throw new System.ArgumentNullException(StringDecoder.DecodeString(312821851));
            }

            // arrayIndex must fall inside the array even when the set is empty, so a zero-length
            // array is always rejected.
            if (arrayIndex < 0 || arrayIndex >= array.Length || array.Length - arrayIndex < Count) {
                throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312821870));
            }

            items.Keys.CopyTo(array, arrayIndex);
        }

        public System.Collections.Generic.IEnumerator<T> GetEnumerator()
        {
            return items.Keys.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public System.Collections.Generic.List<T> ToList()
        {
            return new System.Collections.Generic.List<T>(this);
        }
    }
}
