/*
 * Runs queued items on background threads so that items with the same int key from QNiFd() run one
 * at a time in enqueue order, while different keys may run in parallel. Enqueue files an item
 * under its key, stamps it and sets the shared event. A worker waiting in Take then claims the
 * first key that has items and is not in _running, calls the item, and frees the key. Every path
 * takes the _queue lock before the _running lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

/// <summary>
/// Runs work items on worker threads, one at a time within each group.
/// </summary>
internal sealed class KeyedWorkScheduler : SchedulerBase
{
    /// <summary>
    /// Counter shared by every group and changed only under the _queue lock.
    /// </summary>
    private long _nextId;

    /// <summary>
    /// Worker threads.
    /// </summary>
    private readonly List<Thread> _threads = new List<Thread>();

    /// <summary>
    /// Queue of work items for each group id.
    /// </summary>
    private readonly Dictionary<int, Queue<WorkItem>> _queue = new Dictionary<int, Queue<WorkItem>>();

    /// <summary>
    /// Group ids currently running.
    /// </summary>
    private readonly UniqueSet<int> _running = new UniqueSet<int>();

    /// <summary>
    /// Work notifier
    /// </summary>
    private readonly ManualResetEvent _resetEvent = new ManualResetEvent(false);

    public KeyedWorkScheduler() : this(0)
    {
    }

    /// <summary>
    /// Launches the worker threads.
    /// </summary>
    public KeyedWorkScheduler(int threads)
    {
        // A count of zero or less starts one worker per processor. Background threads do not keep
        // the process alive.
        int nThreads = threads > 0 ? threads : Environment.ProcessorCount;
        for (int i = 0; i < nThreads; i++)
        {
            var thread = new Thread(Run);
            thread.IsBackground = true;
            _threads.Add(thread);
            thread.Start();
        }
    }

    /// <summary>
    /// Adds up each queued item's QNiFv() value rather than counting items, and leaves out items a
    /// worker has already taken.
    /// </summary>
    public long PendingCount()
    {
        long n;
        lock (_queue)
        {
            lock (_running)
            {
                n = 0;
                foreach (var q in _queue)
                {
                    n += q.Value.Sum(v => v.QNiFv());
                }

                return n;
            }
        }
    }

    // Sequential FIFO within group
    public void Enqueue(WorkItem job)
    {
        lock (_queue)
        {
            Queue<WorkItem> group = null;
            // Groups are created on first use and never removed, so an emptied group stays in the
            // dictionary with no items.
            if (!_queue.TryGetValue(job.QNiFd(), out group))
            {
                group = new Queue<WorkItem>();
                _queue.Add(job.QNiFd(), group);
            }

            // Ids rise across all groups: enqueueing into groups 5, 7 and then 5 stamps 0, 1 and
            // 2.
            job.QNiFd(_nextId);
            _nextId++;
            group.Enqueue(job);
            // The event is manual-reset, so it stays set and can release several workers until a
            // Take finds nothing to claim.
            _resetEvent.Set();
        }

    }

    /// <summary>
    /// Polls, giving up the time slice with Sleep(0), until every queue is empty and no group is
    /// running. The idle flag is true while work remains.
    /// </summary>
    public void WaitForIdle()
    {
        bool idle;
        do
        {
            lock (_queue)
            {
                lock (_running)
                {
                    idle = _queue.Sum(q => q.Value.Count) > 0 || _running.Count > 0;
                }
            }

            Thread.Sleep(0);
        } while (idle);
    }

    private void Run()
    {
        try
        {
            // When Take returns null the inner loop ends, and the next Take blocks on the event it
            // has just reset.
            while (true)
            {
                WorkItem work;
                while ((work = Take()) != null)
                {
                    try
                    {
                        work.QNiFd();
                    }
                    catch (Exception)
                    {
                    }
                    // Freeing the key and setting the event lets a worker claim this group's next
                    // item, which Match skipped while the group was running.
                    lock (_running)
                    {
                        _running.Remove(work.QNiFd());
                        _resetEvent.Set();
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }

    // Ensures sequential run within group
    private WorkItem Take()
    {
        // Several workers may pass at once, and the locks below decide which of them claims a
        // group.
        _resetEvent.WaitOne();
        lock (_queue)
        {
            lock (_running)
            {
                // first group that is not running and has pending work
                Queue<WorkItem> group = _queue
                    .Where(Match)
                    .Select(q => q.Value)
                    .FirstOrDefault();

                if (group != null)
                {
                    WorkItem job = group.Dequeue();
                    _running.Add(job.QNiFd());
                    return job;
                }

                // The reset happens only after a scan under both locks finds no eligible group.
                // The next Enqueue or finished item sets the event again.
                _resetEvent.Reset();
                return null;
            }
        }
    }

    private bool Match(KeyValuePair<int, Queue<WorkItem>> q)
    {
        return !_running.Contains(q.Key) && q.Value.Count != 0;
    }

    /// <summary>
    /// A set stored as the keys of a Dictionary whose values are all null, so membership follows
    /// the dictionary's key equality.
    /// </summary>
    internal sealed class UniqueSet<T> : ICollection<T>
    {
        private readonly IDictionary<T, Object> _dictionary;

        public UniqueSet()
        {
            _dictionary = new Dictionary<T, Object>();
        }

        public UniqueSet(IEnumerable<T> enumerable) : this()
        {
            if (enumerable == null)
            {
                return;
            }

            foreach (var item in enumerable)
            {
                Add(item);
            }
        }

        public int Count { get => _dictionary.Count; }

        public bool IsReadOnly { get { return false; } }

        public UniqueSet<T> CreateEmpty()
        {
            return new UniqueSet<T>();
        }

        public void Add(T item)
        {
            // A null element is rejected. Re-adding an element that is already present overwrites
            // its entry, so duplicates are dropped without error.
            if (!(item is ValueType) && item == null)
            {
                throw new ArgumentNullException("Cannot add a null element to the set");
            }

            _dictionary[item] = null;
        }

        public void Clear()
        {
            _dictionary.Clear();
        }

        public bool Contains(T item) { return _dictionary.ContainsKey(item); }

        public bool Remove(T item) { return _dictionary.Remove(item); }

        public void CopyTo(T[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("Cannot copy to a null array. Did you mean to create an empty set instead?");
            }
            // An index past the end of the array is rejected; the copy itself checks that the
            // elements fit.
            if (arrayIndex < 0 || arrayIndex > array.Length)
            {
                throw new ArgumentOutOfRangeException("Array index must be greater than 0 but less than the length of the array");
            }

            _dictionary.Keys.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _dictionary.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }

        public List<T> ToList()
        {
            return new List<T>(this);
        }
    }
}
