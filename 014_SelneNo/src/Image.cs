/*
 * Supplies small eager LINQ-like helpers, a thread-pool parallel loop, a file-backed stream
 * source, a one-shot thread wrapper and an EMF MaskBlt record reader. Most helpers copy their
 * results into a new List or array, so they do not run lazily; WhereIterator and the pass-through
 * case of Cast hand back an enumerable that reads the source as it is enumerated. ParallelFor
 * queues one work item per index and blocks on a reset event for each. Exceptions from the workers
 * are collected in a shared WorkBody and rethrown once all have finished. MaskBltRecordHandler
 * reads the fixed fields of the record in order, then reads the source and mask bitmaps by offsets
 * from the start of the record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;

/// <summary>
/// A struct that is both the sequence and its enumerator, filtering the source lazily with the
/// predicate.
/// </summary>
internal struct WhereIterator<T> : IEnumerable<T>, IEnumerator<T>, IEnumerator, IDisposable
{
    public WhereIterator(IEnumerable<T> source, ItemPredicate<T, bool> predicate)
    {
        _predicate = predicate;
        _enumerator = source.GetEnumerator();
    }

    readonly ItemPredicate<T, bool> _predicate;
    readonly IEnumerator<T> _enumerator;

    public T Current { get { return _enumerator.Current; } }

    object IEnumerator.Current { get { return Current; } }

    /// <summary>
    /// Advances the source until an item passes the predicate; Current then returns that item.
    /// </summary>
    public bool MoveNext()
    {
        while (_enumerator.MoveNext())
            if (_predicate(_enumerator.Current))
                return true;
        return false;
    }

    public void Reset()
    {
        _enumerator.Reset();
    }

    /// <summary>
    /// Returns itself, so every enumeration shares the single source enumerator taken in the
    /// constructor; a second pass continues from where the first stopped unless Reset succeeds.
    /// </summary>
    public IEnumerator<T> GetEnumerator()
    {
        return this;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Dispose()
    {
        _enumerator.Dispose();
    }
}

internal sealed class CollectionUtils
{
    /// <summary>
    /// A null source counts as 0; otherwise the items are counted by walking a fresh enumerator.
    /// </summary>
    public static int Count(IEnumerable source)
    {
        int num = 0;
        if (source == null)
        {
            return num;
        }
        IEnumerator enumerator = source.GetEnumerator();
        while (enumerator.MoveNext())
        {
            num++;
        }
        return num;
    }

    /// <summary>
    /// A null source throws, an empty one gives default(TSource), and an IList is read by index
    /// without being enumerated.
    /// </summary>
    public static TSource First<TSource>(IEnumerable<TSource> source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312907292));
        }
        IList<TSource> list = source as IList<TSource>;
        if (list != null)
        {
            if (list.Count <= 0)
            {
                return default(TSource);
            }
            return list[0];
        }
        using (IEnumerator<TSource> enumerator = source.GetEnumerator())
        {
            if (enumerator.MoveNext())
            {
                return enumerator.Current;
            }
        }
        return default(TSource);
    }

    /// <summary>
    /// Keeps the first occurrence of each item in order, first from source and then from
    /// mergeSource, using IndexOf on the growing list, so each lookup is linear.
    /// </summary>
    public static IEnumerable<T> Union<T>(IEnumerable<T> source, IEnumerable<T> mergeSource)
    {
        List<T> list = new List<T>();
        foreach (T current in source)
        {
            bool flag = list.IndexOf(current) == -1;
            if (flag)
            {
                list.Add(current);
            }
        }
        foreach (T current in mergeSource)
        {
            bool flag = list.IndexOf(current) == -1;
            if (flag)
            {
                list.Add(current);
            }
        }
        return list;
    }

    public static bool AnyMatch<T>(IEnumerable<T> source, PredicateFunc<T> predicate)
    {
        foreach (T current in source)
        {
            if (predicate(current))
            {
                return true;
            }
        }
        return false;
    }

    public static List<T> ToLagList<T>(IEnumerable<T> source)
    {
        List<T> list = new List<T>();
        foreach (T current in source)
        {
            list.Add(current);
        }
        return list;
    }

    /// <summary>
    /// Enumerates the source twice, once in Count to size the array and once to fill it, so the
    /// source must yield the same items both times.
    /// </summary>
    public static T[] ToArray<T>(IEnumerable<T> source)
    {
        T[] array = new T[CollectionUtils.Count(source)];
        int num = 0;
        foreach (T current in source)
        {
            array[num++] = current;
        }
        return array;
    }

    /// <summary>
    /// Runs func for each index in [fromInc, toExc) on the thread pool and blocks until every index
    /// has finished; an empty range returns at once, and a null func throws before anything is
    /// queued.
    /// </summary>
    public static void ParallelFor(int fromInc, int toExc, Action1<int> func)
    {
        var body = new CollectionUtils.WorkBody
        {
            Body = func
        };
        bool flag = body.Body == null;
        if (flag)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312907283));
        }
        List<ManualResetEvent> list = new List<ManualResetEvent>();
        // Each index gets its own WorkItem and event, all sharing one WorkBody.
        for (int i = fromInc; i < toExc; i++)
        {
            var workItem = new CollectionUtils.WorkItem();
            workItem.context = body;
            workItem.done = new ManualResetEvent(false);
            ThreadPool.QueueUserWorkItem(new WaitCallback(workItem.Execute), i);
            list.Add(workItem.done);
        }
        // Waiting on every event before returning ensures that no worker still runs when the
        // caller reads shared results.
        foreach (ManualResetEvent current in list)
        {
            current.WaitOne();
            current.Close();
        }
        // Only the first failure recorded by a worker is thrown, and only after all the workers
        // have finished.
        if (body.Failure != null)
        {
            throw body.Failure;
        }
    }

    /// <summary>
    /// A null action is checked for each item, so the source is still enumerated and no call is
    /// made.
    /// </summary>
    public static void ForEach<T>(IEnumerable<T> source, Action1<T> action)
    {
        foreach (T current in source)
        {
            if (action == null)
            {
                continue;
            }
            action(current);
        }
    }

    public static IEnumerable<TResult> Select<TResult, TInit>(IEnumerable<TInit> source, Transformer<TResult, TInit> quavalior)
    {
        List<TResult> list = new List<TResult>();
        foreach (TInit current in source)
        {
            list.Add(quavalior(current));
        }
        return list;
    }

    /// <summary>
    /// Checked addition throws OverflowException when the running int total overflows; the long
    /// overload behaves the same.
    /// </summary>
    public static int Sum<T>(IEnumerable<T> source, Converter2<int, T> selector)
    {
        bool flag = source == null;
        if (flag)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312907302));
        }
        bool flag2 = selector == null;
        if (flag2)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312907325));
        }
        int num = 0;
        foreach (T current in source)
        {
            num = checked(num + selector(current));
        }
        return num;
    }

    public static long Sum<T>(IEnumerable<T> source, Converter2<long, T> selector)
    {
        bool flag = source == null;
        if (flag)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312907312));
        }
        bool flag2 = selector == null;
        if (flag2)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312908231));
        }
        long num = 0L;
        foreach (T current in source)
        {
            num = checked(num + selector(current));
        }
        return num;
    }

    /// <summary>
    /// Floating-point sum, not checked, so a large total becomes infinity rather than throwing.
    /// </summary>
    public static double Sum<T>(IEnumerable<T> source, Converter2<double, T> selector)
    {
        bool flag = source == null;
        if (flag)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312908250));
        }
        bool flag2 = selector == null;
        if (flag2)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312908241));
        }
        double num = 0.0;
        foreach (T current in source)
        {
            num += selector(current);
        }
        return num;
    }

    /// <summary>
    /// A source that already implements IEnumerable&lt;TResult&gt; is returned as is; otherwise
    /// every element is cast at once, and one incompatible element throws InvalidCastException.
    /// </summary>
    public static IEnumerable<TResult> Cast<TResult>(IEnumerable source)
    {
        bool flag = source == null;
        if (flag)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312908260));
        }
        IEnumerable<TResult> enumerable = source as IEnumerable<TResult>;
        if (enumerable != null)
        {
            return enumerable;
        }
        List<TResult> list = new List<TResult>();
        foreach (object current in source)
        {
            list.Add((TResult)current);
        }
        return list;
    }

    /// <summary>
    /// Drops the first n items; an n of 0 or less keeps them all.
    /// </summary>
    public static IEnumerable<T> Skip<T>(IEnumerable<T> source, int n)
    {
        int num = 0;
        List<T> list = new List<T>();
        foreach (T current in source)
        {
            bool flag = num >= n;
            if (flag)
            {
                list.Add(current);
            }
            num++;
        }
        return list;
    }

    /// <summary>
    /// Skips top20 items, then takes up to count items: with count 2 and top20 3, the items at
    /// positions 3 and 4 are returned, and a count of 0 returns an empty list.
    /// </summary>
    public static IEnumerable<T> Page<T>(IEnumerable<T> _this, int count, int top20)
    {
        int num = 0;
        List<T> list = new List<T>();
        if (count == 0)
        {
            return list;
        }
        foreach (T current in _this)
        {
            bool flag = num >= top20;
            if (flag)
            {
                list.Add(current);
            }
            bool flag2 = list.Count == count;
            if (flag2)
            {
                break;
            }
            num++;
        }
        return list;
    }

    /// <summary>
    /// Throws ArgumentException when count is below 1 or from is negative; otherwise gives from,
    /// from + 1, and so on.
    /// </summary>
    public static IEnumerable<int> Range(int from, int count)
    {
        int[] array = new int[count];
        bool flag = count < 1;
        if (flag)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312903902));
        }
        bool flag2 = from < 0;
        if (flag2)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312903930));
        }
        for (int i = 0; i < count; i++)
        {
            array[i] = from + i;
        }
        return array;
    }

    public static IEnumerable<int> Range(int from, int count, int step)
    {
        int[] array = new int[count];
        bool flag = count < 1;
        if (flag)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312903902));
        }
        bool flag2 = from < 0;
        if (flag2)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312903930));
        }
        for (int i = 0; i < count; i++)
        {
            // From 2, count 3 and step 5, this gives 2, 7 and 12.
            array[i] = from + i * step;
        }
        return array;
    }

    /// <summary>
    /// Uniqueness is decided by the comparer through a Dictionary, and the keys are copied to an
    /// array afterwards.
    /// </summary>
    public static IEnumerable<TSource> Distinct<TSource>(IEnumerable<TSource> source, IEqualityComparer<TSource> comparer)
    {
        Dictionary<TSource, string> dictionary = new Dictionary<TSource, string>(comparer);
        foreach (TSource current in source)
        {
            if (dictionary.ContainsKey(current))
            {
                continue;
            }
            dictionary.Add(current, string.Empty);
        }
        TSource[] array = new TSource[dictionary.Keys.Count];
        dictionary.Keys.CopyTo(array, 0);
        return array;
    }

    /// <summary>
    /// An exact type match only; an instance of a derived type returns false.
    /// </summary>
    private static bool IsOfType<T>(T value, Type type)
    {
        return value.GetType() == type;
    }

    /// <summary>
    /// Gives collectionSelector the zero-based position of each outer item, then pairs that item
    /// with each inner element through selector.
    /// </summary>
    private static IEnumerable<TResult> SelectMany<TSource, TCollection, TResult>(IEnumerable<TSource> source, BinaryFunc<TSource, int, IEnumerable<TCollection>> collectionSelector, BinaryFunc<TSource, TCollection, TResult> selector)
    {
        int num = 0;
        List<TResult> list = new List<TResult>();
        foreach (TSource current in source)
        {
            foreach (TCollection current2 in collectionSelector(current, num++))
            {
                list.Add(selector(current, current2));
            }
        }
        return list;
    }

    private sealed class WorkItem
    {
        public ManualResetEvent done;

        public CollectionUtils.WorkBody context;

        internal void Execute(object index)
        {
            // done is set only after Body returns or throws, so ParallelFor treats an index as
            // finished only once its work is complete.
            try
            {
                this.context.Body((int)index);
            }
            catch (Exception ex)
            {
                // Only the first exception is stored; a later one is dropped, because Failure is
                // already non-null.
                Interlocked.CompareExchange(ref this.context.Failure, ex, null);
            }
            finally
            {
                this.done.Set();
            }
        }
    }

    /// <summary>
    /// Adapts a selector that takes only the item to the index-taking form that SelectMany expects,
    /// ignoring the index.
    /// </summary>
    private sealed class SelectManyClosure<T0, T1>
    {
        public ResultFunc<T0, IEnumerable<T1>> selector;

        internal IEnumerable<T1> SelectCollection(T0 x, int _)
        {
            return this.selector(x);
        }
    }

    [Serializable]
    private sealed class IdentityClosure<T0, T1>
    {
        public static readonly CollectionUtils.IdentityClosure<T0, T1> Instance = new CollectionUtils.IdentityClosure<T0, T1>();

        public static BinaryFunc<T0, T1, T1> combiner;

        /// <summary>
        /// Returns the second argument unchanged, ignoring the first.
        /// </summary>
        internal T1 Identity(T0 _, T1 prev)
        {
            return prev;
        }
    }

    /// <summary>
    /// Shared by all the work items of one ParallelFor call: Body is what they run and Failure is
    /// the first exception any of them threw.
    /// </summary>
    private sealed class WorkBody
    {
        public Action1<int> Body;
        public Exception Failure;
    }
}

internal sealed class FontFile4 : StreamSource2
{
    private readonly string fileName;

    public FontFile4(string fileName)
    {
        this.fileName = fileName;
    }

    public string FileName
    {
        get
        {
            return this.fileName;
        }
    }

    /// <summary>
    /// Opens read-only, and FileShare.ReadWrite lets other handles keep the file open for reading
    /// or writing.
    /// </summary>
    public override Stream OpenStream()
    {
        return new FileStream(this.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
    }

    /// <summary>
    /// A missing file or a null name gives a size of 0 instead of throwing; otherwise the file
    /// length is cast to int.
    /// </summary>
    [PortingHint(false)]
    public override int GetSize()
    {
        if (!this.IsAvailable())
        {
            return 0;
        }
        FileInfo fileInfo = new FileInfo(this.FileName);
        return (int)fileInfo.Length;
    }

    /// <summary>
    /// A null name is treated as unavailable before File.Exists is called.
    /// </summary>
    [PortingHint(false)]
    public override bool IsAvailable()
    {
        if (this.FileName == null)
        {
            return false;
        }
        return File.Exists(this.FileName);
    }
}

/// <summary>
/// Runs the handler on a dedicated thread with a typed argument; the argument passes through as
/// object and is cast back in Run.
/// </summary>
internal sealed class Dispatcher<T0>
{
    private readonly ActionHandler<T0> handler;
    private readonly Thread thread;

    public Dispatcher(ActionHandler<T0> handler)
    {
        this.handler = handler;
        // The thread is created here but starts only in Start, and a Thread can be started only
        // once.
        this.thread = new Thread(new ParameterizedThreadStart(this.Run));
    }

    public Thread GetThread()
    {
        return this.thread;
    }

    public void Start(T0 argument)
    {
        this.thread.Start(argument);
    }

    private void Run(object argument)
    {
        this.handler((T0)argument);
    }
}

/// <summary>
/// Reads an EMF MaskBlt record into an EmfMaskBlt, including the decoded source and mask bitmaps.
/// </summary>
internal sealed class MaskBltRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        // The 8-byte record type and size have already been read, so stepping back 8 gives the
        // record start, which the bitmap offsets are measured from.
        long recordStart = reader.BaseStream.Position - 8L;
        EmfMaskBlt maskBlt = new EmfMaskBlt(record);
        maskBlt.Bounds = RectangleIO.ReadRectangle(reader);
        maskBlt.XDest = reader.ReadInt32();
        maskBlt.YDest = reader.ReadInt32();
        maskBlt.CxDest = reader.ReadInt32();
        maskBlt.CyDest = reader.ReadInt32();
        maskBlt.Rop4 = new EmfRop4(reader.ReadInt32());
        maskBlt.XSrc = reader.ReadInt32();
        maskBlt.YSrc = reader.ReadInt32();
        maskBlt.XformSrc = MatrixIO.ReadMatrix(reader);
        maskBlt.Argb32BkColorSrc = ColorIO.ReadColor(reader);
        maskBlt.UsageSrc = (EmfDibColors)reader.ReadInt32();
        int offBmiSrc = reader.ReadInt32();
        int cbBmiSrc = reader.ReadInt32();
        int offBitsSrc = reader.ReadInt32();
        int cbBitsSrc = reader.ReadInt32();
        maskBlt.XMask = reader.ReadInt32();
        maskBlt.YMask = reader.ReadInt32();
        maskBlt.UsageMask = (EmfDibColors)reader.ReadInt32();
        int offBmiMask = reader.ReadInt32();
        int cbBmiMask = reader.ReadInt32();
        int offBitsMask = reader.ReadInt32();
        int cbBitsMask = reader.ReadInt32();
        // The source and mask bitmaps are each located by their header offset, header size, bits
        // offset and bits size relative to recordStart, with the color usage cast to the WMF
        // enumeration.
        WmfDibRecord sourceRecord = new WmfDibRecord(recordStart, maskBlt.Size, offBmiSrc, cbBmiSrc, offBitsSrc, cbBitsSrc, (WmfColorUsageEnum)maskBlt.UsageSrc);
        maskBlt.SourceBitmap = sourceRecord.ReadBitmap(reader);
        WmfDibRecord maskRecord = new WmfDibRecord(recordStart, maskBlt.Size, offBmiMask, cbBmiMask, offBitsMask, cbBitsMask, (WmfColorUsageEnum)maskBlt.UsageMask);
        maskBlt.MaskBitmap = maskRecord.ReadBitmap(reader);
        // Replaces the caller's generic record with the parsed MaskBlt; this method always reports
        // success.
        record = maskBlt;
        return true;
    }
}
