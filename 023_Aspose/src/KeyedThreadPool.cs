/*
 * Executes submitted jobs on a fixed set of background threads. Process appends a job to its key's
 * FIFO queue and signals resetEvent. Each worker waits on that event, takes the head of a queue
 * whose key is not in running, marks the key, runs the job, then clears the key and signals again.
 * Wherever both locks are held, tasks is locked before running. GetLength and WaitUntilIdle take
 * both locks the same way to read a consistent state.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Threading;

/// <summary>
/// Runs queued jobs on worker threads, never two jobs with the same key at once.
/// </summary>
internal sealed class KeyedThreadPool : IStreamSource
{
    /// <summary>
    /// Incremented under the tasks lock, so jobs are stamped 0, 1, 2 and so on in submission order.
    /// </summary>
    private long sequence;
    /// <summary>
    /// Passing 0 makes the pool use one worker per processor.
    /// </summary>
    public KeyedThreadPool() : this(0)
    {
    }

    private readonly List<Thread> threads = new List<Thread>();
    /// <summary>
    /// One FIFO queue per key. Queues are never removed, so a key's emptied queue stays in the
    /// dictionary.
    /// </summary>
    private readonly Dictionary<int, Queue<IJobHandle>> tasks = new Dictionary<int, Queue<IJobHandle>>();
    /// <summary>
    /// Keys whose job is executing right now; a key listed here blocks its queue.
    /// </summary>
    private readonly KeySet<int> running = new KeySet<int>();

    /// <summary>
    /// Set when a job is queued or finishes, and reset by a worker that finds nothing ready, so
    /// idle workers block instead of spinning.
    /// </summary>
    private readonly ManualResetEvent resetEvent = new ManualResetEvent(false);

    /// <summary>
    /// A max of zero or less falls back to Environment.ProcessorCount. Background threads do not
    /// keep the process alive, and each one starts looping at once.
    /// </summary>
    public KeyedThreadPool(int max)
    {
        int num = max > 0 ? max : Environment.ProcessorCount;
        for (int i = 0; i < num; i++)
        {
            Thread t = new Thread(Work);
            t.IsBackground = true;

            threads.Add(t);

            t.Start();
        }

    }

    /// <summary>
    /// Gets the total length of the queued jobs.
    /// </summary>
    public long GetLength()
    {
        // Sums GetLength over queued jobs only; jobs already taken by a worker no longer count.
        lock (tasks)
        {
            lock (this.running)
            {
                long count = 0;
                foreach (KeyValuePair<int, Queue<IJobHandle>> pair in tasks)
                {
                    count += pair.Value.Sum(c => c.GetLength());
                }

                return count;
            }

        }
    }


    /// <summary>
    /// Adds a job to the queue of its key
    /// </summary>
    /// <param name="task"></param>
    public void Process(IJobHandle task)
    {
        lock (tasks)
        {
            Queue<IJobHandle> queue = null;
            if (!tasks.TryGetValue(task.GetKey(), out queue))
            {
                queue = new Queue<IJobHandle>();
                tasks.Add(task.GetKey(), queue);
            }
            task.SetSequence(sequence);
            sequence++;
            queue.Enqueue(task);
            // Wakes blocked workers; the job still waits if its key is running.
            resetEvent.Set();
        }
    }

    /// <summary>
    /// Polls until every queue is empty and no key is running. Thread.Sleep(0) only yields, so the
    /// caller keeps a CPU busy while it waits.
    /// </summary>
    public void WaitUntilIdle()
    {
        bool rn;
        do
        {
            lock (tasks)
            {
                lock (running)
                {
                    rn = tasks.Sum(t => t.Value.Count) > 0 || running.Count > 0;
                }
            }
            Thread.Sleep(0);
        } while (rn);

    }

    private void Work()
    {
        try
        {
            while (true)
            {
                IJobHandle j = this.TakeNext();
                if (j != null)
                {
                    try
                    {
                        // Exceptions from a job are swallowed so that the worker survives and the
                        // key is still released.
                        j.Run();
                    }
                    catch (Exception)
                    {
                    }
                    lock (running)
                    {
                        running.Remove(j.GetKey());
                        // Signalling after release lets a waiting worker pick up the next job of
                        // the same key.
                        resetEvent.Set();
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Takes the first ready queue in the dictionary's enumeration order, which is not necessarily
    /// the one with the oldest job. The key is marked running inside the same locks, so no second
    /// worker can take that key. When nothing is ready, the event is reset and null is returned,
    /// and Work then calls again and blocks.
    /// </summary>
    private IJobHandle TakeNext()
    {
        resetEvent.WaitOne();
        lock (tasks)
        {
            lock (running)
            {
                Queue<IJobHandle> queue = tasks
                    .Where(IsReady)
                    .Select(d => d.Value).FirstOrDefault();

                if (queue != null)
                {
                    IJobHandle entry = queue.Dequeue();
                    running.Add(entry.GetKey());
                    return entry;
                }
                else
                {
                    resetEvent.Reset();
                    return null;
                }
            }
        }
    }
    private bool IsReady(KeyValuePair<int, Queue<IJobHandle>> pair)
    {
        return !running.Contains(pair.Key) && pair.Value.Count != 0;
    }


    /// <summary>
    /// A collection that ensures uniqueness of stored typed elements by its hash code.
    /// Provides enlisting methods required by <see cref="ICollection{T}"/>
    /// </summary>
    /// <typeparam name="T">Specified element type to store.</typeparam>
    internal sealed class KeySet<T> : ICollection<T>, IEnumerable<T>, IEnumerable
    {
        /// <summary>
        /// Stores data about elements
        /// </summary>
        private readonly Dictionary<T, object> storage;
        public KeySet()
        {
            storage = new Dictionary<T, object>();
        }
        public KeySet(IEnumerable<T> collection) : this()
        {
            if (collection == null)
                return;
            foreach (T e in collection)
                Add(e);
        }
        public int Count
        {
            get
            {
                return storage.Count;
            }
        }
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a new empty collection
        /// </summary>
        /// <returns>new collection instance</returns>
        public KeySet<T> CreateEmpty()
        {
            return new KeySet<T>();
        }
        public void Add(T item)
        {
            // Null is rejected only for reference and nullable types. Adding a duplicate just
            // overwrites its entry, so each element appears once.
            if (!(item is ValueType) && item == null)
                throw new ArgumentNullException(nameof(item));
            storage[item] = null;
        }
        public void Clear()
        {
            storage.Clear();
        }
        public bool Contains(T item)
        {
            return storage.ContainsKey(item);
        }
        public bool Remove(T item)
        {
            return storage.Remove(item);
        }
        public void CopyTo(T[] array, int index)
        {
            if (array == null)
                throw new ArgumentNullException(nameof(array));
            // index may equal array.Length; Keys.CopyTo still throws if the remaining space is too
            // small.
            if (index < 0 || index > array.Length)
                throw new ArgumentOutOfRangeException(nameof(index));
            this.storage.Keys.CopyTo(array, index);
        }
        public IEnumerator<T> GetEnumerator()
        {
            return storage.Keys.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        public List<T> ToList()
        {
            return new List<T>(this);
        }
    }

}
