/*
 * Runs document-node commands on a pool of background threads, keeping one FIFO queue per rank.
 * Attach stamps each command with a sequence number and wakes the workers. Each worker runs one
 * command at a time and then releases its rank from activeRanks. IsReady treats a queue as
 * runnable only when it has items and its rank is not active, which allows one command per rank at
 * a time. GetTicks and WaitForIdle lock queues before activeRanks, while workers lock only
 * activeRanks, so the locks are always taken in one order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed partial class KeyedWorkQueue : IPacketSink
{
    /// <summary>
    /// Guarded by the queues lock in Attach, so the sequence numbers are unique and follow the
    /// order of Attach calls.
    /// </summary>
    private long nextSequence;

    private readonly List<Thread> workers = new List<Thread>();
    private readonly Dictionary<int, Queue<IDocumentNode>> queues = new Dictionary<int, Queue<IDocumentNode>>();
    /// <summary>
    /// Ranks whose command is currently running; a worker removes the rank once its command
    /// returns, even if the command threw.
    /// </summary>
    private readonly UniqueSet<int> activeRanks = new UniqueSet<int>();
    /// <summary>
    /// Manual-reset event that Attach and finishing workers set; nothing shown here resets it.
    /// </summary>
    private readonly ManualResetEvent workAvailable = new ManualResetEvent(initialState: false);
    /// <summary>
    /// A set built on dictionary keys: a duplicate Add overwrites the existing key, so the count
    /// stays the same, and null items are rejected.
    /// </summary>
    internal sealed class UniqueSet<T> : ICollection<T>, System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable
    {
        private readonly Dictionary<T, object> items;

        public UniqueSet()
        {
            items = new Dictionary<T, object>();
        }

        public UniqueSet(IEnumerable<T> collection)
            : this()
        {
            if (collection == null)
            {
                return;
            }

            foreach (T item in collection)
            {
                Add(item);
            }
        }

        public int Count => items.Count;

        public bool IsReadOnly => false;

        public void Add(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(-923738743));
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
            if (array == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(-923738722));
            }

            // An index past the end of the array is rejected; the copy itself checks that the
            // elements fit.
            if (arrayIndex < 0 || arrayIndex > array.Length)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923738781));
            }

            items.Keys.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.Keys.GetEnumerator();
        }

        public List<T> ToList()
        {
            return new List<T>(this);
        }

        public UniqueSet<T> CreateEmpty()
        {
            return new UniqueSet<T>();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public KeyedWorkQueue(int numCPUs)
    {
        // A count of zero or less falls back to the processor count; for example, 0 on an 8-core
        // machine starts 8 workers.
        int num = ((numCPUs <= 0) ? Environment.ProcessorCount : numCPUs);
        for (int i = 0; i < num; i++)
        {
            Thread thread = new Thread(WorkerLoop);
            // Background threads do not keep the process alive after the foreground threads exit.
            thread.IsBackground = true;
            workers.Add(thread);
            thread.Start();
        }
    }

    public long GetTicks()
    {
        long result;
        lock (queues)
        {
            lock (activeRanks)
            {
                result = 0L;
                foreach (KeyValuePair<int, Queue<IDocumentNode>> item in queues)
                {
                    // Adds up GetOffset over every queued command that has not been taken yet;
                    // commands already running are not counted.
                    result += SequenceExtensions.Sum<IDocumentNode>(item.Value, (IDocumentNode t) => t.GetOffset());
                }

                return result;
            }
        }
    }

    public void Attach(IDocumentNode command)
    {
        lock (queues)
        {
            // The first command for a rank creates that rank's queue; queues are never removed
            // here.
            if (!queues.TryGetValue(command.GetRank(), out var queue))
            {
                queue = new Queue<IDocumentNode>();
                queues.Add(command.GetRank(), queue);
            }

            command.SetSize(nextSequence);
            nextSequence++;
            queue.Enqueue(command);
            workAvailable.Set();
        }
    }

    public void WaitForIdle()
    {
        bool flag;
        do
        {
            lock (queues)
            {
                lock (activeRanks)
                {
                    // The queues are idle only when every queue is empty and no rank is still
                    // running.
                    flag = SequenceExtensions.Sum<KeyValuePair<int, Queue<IDocumentNode>>>(queues, (KeyValuePair<int, Queue<IDocumentNode>> q) => q.Value.Count) > 0 || activeRanks.Count > 0;
                }
            }

            // Yields the rest of the time slice instead of blocking, so this method busy-polls
            // until idle.
            Thread.Sleep(0);
        }
        while (flag);
    }

    private void WorkerLoop()
    {
        try
        {
            while (true)
            {
                IDocumentNode command = dlaf();
                if (command == null)
                {
                    // No runnable command was returned, so the loop polls again.
                    continue;
                }
                
                try
                {
                    command.Reset();
                }
                catch (Exception)
                {
                }
                lock (activeRanks)
                {
                    activeRanks.Remove(command.GetRank());
                    // Wakes the other workers, because a queue held back by this rank may now be
                    // runnable.
                    workAvailable.Set();
                }
            }
        }
        catch (Exception ex)
        {
            // Only failures outside the command call reach here; the message is printed and this
            // worker thread ends.
            Console.WriteLine(ex.Message);
        }
    }

    private bool IsReady(KeyValuePair<int, Queue<IDocumentNode>> q)
    {
        if (activeRanks.Contains(q.Key))
        {
            return false;
        }

        return q.Value.Count > 0;
    }
}
