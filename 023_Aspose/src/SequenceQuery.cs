/*
 * Wraps any IEnumerable in a chainable query with LINQ-style operators. Select, SelectMany, Where,
 * Skip and Take each build a new SequenceQuery around a wrapping enumerable and give it
 * resources.v() as its resource holder. Aggregates, sums, minimums, maximums and averages delegate
 * to lN, while counts, element picks and conversions iterate source themselves. Resources
 * registered with DisposeWith are handed to the next enumerator made by GetEnumerator, which
 * disposes them along with itself. Terminal methods such as Count, First or ToList iterate source
 * directly rather than through GetEnumerator, so they leave registered resources in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

internal sealed class SequenceQuery<T0> : IEnumerable<T0>, IEnumerable
{
    private readonly IEnumerable<T0> source;
    /// <summary>
    /// Its bmd list holds the resources added by DisposeWith until GetEnumerator passes them to a
    /// DisposingEnumerator and clears the list.
    /// </summary>
    private EN resources = new EN();

    public SequenceQuery(IEnumerable<T0> source)
    {
        // A null source fails here, when the query is built, not when it is used.
        if (source == null)
        {
            throw new ArgumentNullException(@"source");
        }
        this.source = source;
    }

    /// <summary>
    /// The Aggregate overloads pass source and func straight to lN without any null check of their
    /// own.
    /// </summary>
    public T0 Aggregate(ha<T0, T0, T0> func)
    {
        return lN.d<T0>(source, func);
    }

    public TAccumulate AggregateWithSeed<TAccumulate>(TAccumulate seed, ha<TAccumulate, T0, TAccumulate> func)
    {
        return lN.v<T0, TAccumulate>(source, seed, func);
    }

    public TResult AggregateWithResult<TAccumulate, TResult>(TAccumulate seed, ha<TAccumulate, T0, TAccumulate> func, Converter2<TAccumulate, TResult> resultSelector)
    {
        return lN.c<T0, TAccumulate, TResult>(source, seed, func, resultSelector);
    }

    public SequenceQuery<TTo> Cast<TTo>()
    {
        // Casting source through object lets the as-test succeed whenever the runtime sequence
        // already implements IEnumerable<TTo>, for example a List<string> seen as
        // IEnumerable<object>. In that case no per-item conversion is added.
        IEnumerable<TTo> typed = (object)source as IEnumerable<TTo>;
        if (typed != null)
        {
            return new SequenceQuery<TTo>(typed){resources = resources.v()};
        }
        // Value types go through Convert.ChangeType with the invariant culture, so an int 3
        // becomes a long 3L where an unboxing cast would throw. A value that cannot be converted
        // throws from ChangeType.
        if (typeof (T0).IsValueType)
        {
            Type targetType = typeof (TTo);
            return Select<TTo>(item => (TTo)System.Convert.ChangeType(item, targetType, CultureInfo.InvariantCulture));
        }
        // Reference types are cast per item through object, so any element that is not a TTo
        // throws InvalidCastException when it is converted.
        return Select<TTo>(item => (TTo)(object)item);
    }

    public SequenceQuery<TTo> OfType<TTo>()
    {
        IEnumerable<TTo> typed = (object)source as IEnumerable<TTo>;
        if (typed != null)
        {
            return new SequenceQuery<TTo>(typed){resources = resources.v()};
        }
        // The is-test drops null items and items of other types before Cast runs. For an int
        // sequence, OfType<long> therefore yields nothing, while Cast<long> converts every item.
        return Where(item => (object)item is TTo).Cast<TTo>();
    }

    public SequenceQuery<TTo> Select<TTo>(Converter2<T0, TTo> selector)
    {
        // A null selector fails at call time, before any wrapping enumerable is built.
        if (selector == null)
        {
            throw new ArgumentNullException(@"selector");
        }
        return new SequenceQuery<TTo>(new SelectEnumerator<T0, TTo>(source, selector)){resources = resources.v()};
    }

    public SequenceQuery<TTo> SelectMany<TTo>(Converter2<T0, IEnumerable<TTo>> selector)
    {
        if (selector == null)
        {
            throw new ArgumentNullException(@"selector");
        }
        return new SequenceQuery<TTo>(new FlattenEnumerator<T0, TTo>(source, selector)){resources = resources.v()};
    }

    public SequenceQuery<T0> Where(Converter2<T0, bool> predicate)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException("predicate");
        }
        return new SequenceQuery<T0>(new xN<T0>(source, predicate)){resources = resources.v()};
    }

    public int SumInt(Converter2<T0, int> selector)
    {
        return lN.d(Select(selector));
    }

    public long SumLong(Converter2<T0, long> selector)
    {
        return lN.d(Select(selector));
    }

    public float SumFloat(Converter2<T0, float> selector)
    {
        return lN.d(Select(selector));
    }

    public double SumDouble(Converter2<T0, double> selector)
    {
        return lN.d(Select(selector));
    }

    public decimal SumDecimal(Converter2<T0, decimal> selector)
    {
        return lN.d(Select(selector));
    }

    public T0 Sum()
    {
        Type type = typeof (T0);
        // Each test compares the exact runtime type of T0 and then casts through object, so source
        // can reach the matching numeric lN.d overload and the total can be turned back into T0.
        if (type == typeof (int))
        {
            return (T0)(object)lN.d((IEnumerable<int>)(object) source);
        }
        if (type == typeof (long))
        {
            return (T0)(object)lN.d((IEnumerable<long>)(object) source);
        }
        if (type == typeof (float))
        {
            return (T0)(object)lN.d((IEnumerable<float>)(object) source);
        }
        if (type == typeof (double))
        {
            return (T0)(object)lN.d((IEnumerable<double>)(object) source);
        }
        if (type == typeof (decimal))
        {
            return (T0)(object)lN.d((IEnumerable<decimal>)(object) source);
        }
        return MaxWithComparer(Comparer<T0>.Default);
    }

    public T0 MaxWithComparer(IComparer<T0> comparer)
    {
        if (comparer == null)
        {
            throw new ArgumentNullException(@"iComparer", @"IComparer is null");
        }
        return lN.t(source, comparer);
    }

    public int MinInt(Converter2<T0, int> selector)
    {
        return lN.v(Select(selector));
    }

    public long MinLong(Converter2<T0, long> selector)
    {
        return lN.v(Select(selector));
    }

    public float MinFloat(Converter2<T0, float> selector)
    {
        return lN.v(Select(selector));
    }

    public double MinDouble(Converter2<T0, double> selector)
    {
        return lN.v(Select(selector));
    }

    public decimal MinDecimal(Converter2<T0, decimal> selector)
    {
        return lN.v(Select(selector));
    }

    public T0 Min()
    {
        // Uses the same exact-type dispatch as Sum but with the lN.v overloads. Any other T0,
        // including nullable numbers, is compared with Comparer<T0>.Default.
        Type type = typeof (T0);
        if (type == typeof (int))
        {
            return (T0)(object)lN.v((IEnumerable<int>)(object) source);
        }
        if (type == typeof (long))
        {
            return (T0)(object)lN.v((IEnumerable<long>)(object) source);
        }
        if (type == typeof (float))
        {
            return (T0)(object)lN.v((IEnumerable<float>)(object) source);
        }
        if (type == typeof (double))
        {
            return (T0)(object)lN.v((IEnumerable<double>)(object) source);
        }
        if (type == typeof (decimal))
        {
            return (T0)(object)lN.v((IEnumerable<decimal>)(object) source);
        }
        return MinWithComparer(Comparer<T0>.Default);
    }

    public T0 MinWithComparer(IComparer<T0> comparer)
    {
        if (comparer == null)
        {
            throw new ArgumentNullException(@"iComparer", @"IComparer is null");
        }
        return lN.n(source, comparer);
    }

    public float AverageFloat(Converter2<T0, float> selector)
    {
        return lN.c(Select(selector));
    }

    public double AverageDouble(Converter2<T0, double> selector)
    {
        return lN.c(Select(selector));
    }

    public int AverageInt(Converter2<T0, int> selector)
    {
        return lN.c(Select(selector));
    }

    public long AverageLong(Converter2<T0, long> selector)
    {
        return lN.c(Select(selector));
    }

    public float MaxFloat(Converter2<T0, float> selector)
    {
        return lN.t(Select(selector));
    }

    public double MaxDouble(Converter2<T0, double> selector)
    {
        return lN.t(Select(selector));
    }

    public decimal AverageDecimal(Converter2<T0, decimal> selector)
    {
        return lN.c(Select(selector));
    }

    public float LowestFloat(Converter2<T0, float> selector)
    {
        return lN.n(Select(selector));
    }

    public double LowestDouble(Converter2<T0, double> selector)
    {
        return lN.n(Select(selector));
    }

    public bool All(Converter2<T0, bool> predicate)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException(@"predicate");
        }
        // Returns true for an empty source and stops at the first item the predicate rejects.
        foreach (T0 item in source)
        {
            if (!predicate(item))
            {
                return false;
            }
        }
        return true;
    }

    public bool Any()
    {
        // Arrays answer from Length. Any other source has at most one item pulled, and the using
        // block disposes its enumerator.
        if (source is T0[])
        {
            return ((T0[]) source).Length != 0;
        }
        using (IEnumerator<T0> enumerator = source.GetEnumerator())
        {
            return enumerator.MoveNext();
        }
    }

    public bool AnyMatching(Converter2<T0, bool> predicate)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException(@"predicate");
        }
        // Returns false for an empty source and stops at the first match.
        foreach (T0 item in source)
        {
            if (predicate(item))
            {
                return true;
            }
        }
        return false;
    }

    public int Count()
    {
        // Arrays and IList<T0> answer without enumerating; any other source is walked to its end.
        if (source is T0[])
        {
            return ((T0[])source).Length;
        }
        if (source is IList<T0>)
        {
            return ((IList<T0>)source).Count;
        }
        int num = 0;
        using (IEnumerator<T0> enumerator = source.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                num++;
            }
        }
        return num;
    }

    public int CountWhere(Converter2<T0, bool> predicate)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException(@"predicate");
        }
        int num = 0;
        // The predicate runs once per item, and the whole source is always walked.
        foreach (T0 item in source)
        {
            if (predicate(item))
            {
                num++;
            }
        }
        return num;
    }

    public IEnumerator<T0> GetEnumerator()
    {
        if (resources.bmd.Count > 0)
        {
            // The enumerator copies the registered list into its own list at construction, so
            // clearing afterwards does not take the resources away from it. Clearing first would
            // hand it nothing.
            DisposingEnumerator enumerator = new DisposingEnumerator(source, resources.bmd);
            // After clearing, later calls return a plain source enumerator unless more resources
            // are added.
            resources.bmd.Clear();
            return enumerator;
        }
        return source.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public SequenceQuery<T0> DisposeWith(IDisposable resource)
    {
        // Null resources are ignored. Returning this lets calls be chained.
        if (resource != null)
        {
            resources.bmd.Add(resource);
        }
        return this;
    }

    public T0[] ToArray2()
    {
        // An array source is copied rather than returned, so writes to the result never reach the
        // source array.
        if (source is T0[])
        {
            T0[] array = (T0[])source;
            T0[] array2 = new T0[array.Length];
            Array.Copy(array, array2, array.Length);
            return array2;
        }
        if (source is List<T0>)
        {
            return ((List<T0>)source).ToArray();
        }
        List<T0> list = new List<T0>();
        foreach (T0 item in source)
        {
            list.Add(item);
        }
        return list.ToArray();
    }

    public List<T0> ToList()
    {
        // Always builds a new list, even when source is already a List<T0>.
        List<T0> list = new List<T0>();
        foreach (T0 item in source)
        {
            list.Add(item);
        }
        return list;
    }

    public T0 First()
    {
        // An empty source throws ArgumentException. For non-arrays the foreach returns on the
        // first item, and leaving the loop disposes the enumerator after a single MoveNext.
        if (source is T0[])
        {
            T0[] array = (T0[])source;
            if (array.Length == 0)
            {
                throw new ArgumentException(@"Sequence contains no elements");
            }
            return array[0];
        }
        foreach (T0 item in source)
        {
            return item;
        }
        throw new ArgumentException(@"Sequence contains no elements");
    }

    public T0 FirstWhere(Converter2<T0, bool> predicate)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException(@"predicate");
        }
        // Stops at the first match; if nothing matches, ArgumentException is thrown after the
        // whole source has been walked.
        foreach (T0 item in source)
        {
            if (predicate(item))
            {
                return item;
            }
        }
        throw new ArgumentException(@"No element satisfies the condition");
    }

    public T0 FirstOrDefault()
    {
        // For value types an empty source and a leading default element give the same result; for
        // example, an int sequence starting with 0 returns 0 either way.
        if (source is T0[])
        {
            T0[] array = (T0[])source;
            if (array.Length == 0)
            {
                return default(T0);
            }
            return array[0];
        }
        foreach (T0 item in source)
        {
            return item;
        }
        return default(T0);
    }

    public T0 FirstOrDefaultWhere(Converter2<T0, bool> predicate)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException(@"predicate");
        }
        foreach (T0 item in source)
        {
            if (predicate(item))
            {
                return item;
            }
        }
        return default(T0);
    }

    public T0 Last()
    {
        if (source is T0[])
        {
            T0[] array = (T0[])source;
            if (array.Length == 0)
            {
                throw new ArgumentException(@"Sequence contains no elements");
            }
            return array[array.Length - 1];
        }
        // Non-array sources are walked to the end. flag tells an empty source apart from one whose
        // last item equals default.
        bool flag = false;
        T0 result = default(T0);
        foreach (T0 item in source)
        {
            flag = true;
            result = item;
        }
        if (!flag)
        {
            throw new ArgumentException(@"Sequence contains no elements");
        }
        return result;
    }

    public T0 LastWhere(Converter2<T0, bool> predicate)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException(@"predicate");
        }
        bool flag = false;
        T0 result = default(T0);
        // result is overwritten on each match, so the final match wins, and flag records whether
        // anything matched at all.
        foreach (T0 item in source)
        {
            if (predicate(item))
            {
                result = item;
                flag = true;
            }
        }
        if (!flag)
        {
            throw new ArgumentException(@"No element satisfies the condition");
        }
        return result;
    }

    public T0 LastOrDefault()
    {
        if (source is T0[])
        {
            T0[] array = (T0[])source;
            if (array.Length == 0)
            {
                return default(T0);
            }
            return array[array.Length - 1];
        }
        // An empty source leaves result at default; otherwise the loop keeps the last item seen.
        T0 result = default(T0);
        foreach (T0 item in source)
        {
            result = item;
        }
        return result;
    }

    public T0 LastOrDefaultWhere(Converter2<T0, bool> predicate)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException(@"predicate");
        }
        // Returns the last matching item, or default when none match. The predicate still runs on
        // every item.
        T0 result = default(T0);
        foreach (T0 item in source)
        {
            if (predicate(item))
            {
                result = item;
            }
        }
        return result;
    }

    public SequenceQuery<T0> Skip(int count)
    {
        // The SkipEnumerator constructor gets source's enumerator and advances it immediately, so
        // the skipped items are pulled during this call, not when the result is enumerated.
        return new SequenceQuery<T0>(new SkipEnumerator(source, count)){resources = resources.v()};
    }

    public SequenceQuery<T0> Take(int count)
    {
        // The TakeEnumerator constructor already calls source.GetEnumerator, so enumeration of
        // source begins during this call.
        return new SequenceQuery<T0>(new TakeEnumerator(source, count)){resources = resources.v()};
    }

    /// <summary>
    /// The first GetEnumerator call returns this instance; each later call returns a new walk over
    /// the source.
    /// </summary>
    private sealed class TakeEnumerator : IEnumerable<T0>, IEnumerable, IEnumerator<T0>, System.Collections.IEnumerator, IDisposable
    {
        private readonly IEnumerable<T0> source;

        /// <summary>
        /// Created once in the constructor and used by this instance's own walk. Each fresh
        /// TakeEnumerator made by GetEnumerator gets an enumerator of its own.
        /// </summary>
        private readonly IEnumerator<T0> inner;

        private readonly int limit;

        /// <summary>
        /// Counts the MoveNext calls that passed the limit check since construction or the last
        /// Reset.
        /// </summary>
        private int taken;

        private bool handedOut;

        public TakeEnumerator(IEnumerable<T0> source, int count)
        {
            this.source = source;
            this.inner = source.GetEnumerator();
            limit = count;
            ResetCount();
        }

        public T0 Current => inner.Current;

        object System.Collections.IEnumerator.Current => Current;

        public bool MoveNext()
        {
            // taken rises before inner moves, so the limit caps calls rather than items. With
            // limit 2 over [a, b, c], the calls yield a, then b, then false without ever pulling
            // c. A limit of 0 or less yields nothing.
            if (taken >= limit)
            {
                return false;
            }
            taken++;
            return inner.MoveNext();
        }

        public void Reset()
        {
            // inner is rewound before the count is cleared, so an exception from inner.Reset
            // leaves taken unchanged.
            inner.Reset();
            ResetCount();
        }

        public IEnumerator<T0> GetEnumerator()
        {
            // handedOut stops a second consumer from sharing this instance's cursor with the
            // first.
            if (handedOut)
            {
                return new TakeEnumerator(source, limit);
            }

            handedOut = true;
            return this;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            // Only inner is disposed; enumerators handed out later dispose their own.
            inner.Dispose();
        }

        private void ResetCount()
        {
            taken = 0;
        }
    }

    /// <summary>
    /// Like TakeEnumerator, this is its own first enumerator. Reset rewinds the inner enumerator
    /// and skips the leading items again.
    /// </summary>
    private sealed class SkipEnumerator : IEnumerable<T0>, IEnumerable, IEnumerator<T0>, System.Collections.IEnumerator, IDisposable
    {
        private readonly IEnumerable<T0> source;

        private readonly IEnumerator<T0> inner;

        private readonly int skipCount;

        private bool handedOut;

        public SkipEnumerator(IEnumerable<T0> source, int count)
        {
            this.source = source;
            // The constructor both opens inner and skips the leading items, so the skipping
            // happens as soon as the instance exists.
            this.inner = source.GetEnumerator();
            skipCount = count;
            SkipLeading();
        }

        public T0 Current => inner.Current;

        object System.Collections.IEnumerator.Current => Current;

        public bool MoveNext()
        {
            // The leading items were already consumed by SkipLeading, so MoveNext only forwards.
            return inner.MoveNext();
        }

        public void Reset()
        {
            inner.Reset();
            SkipLeading();
        }

        public IEnumerator<T0> GetEnumerator()
        {
            if (handedOut)
            {
                return new SkipEnumerator(source, skipCount);
            }

            handedOut = true;
            return this;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            inner.Dispose();
        }

        private void SkipLeading()
        {
            // MoveNext's result is ignored, so a count beyond the length leaves inner at its end.
            // For example, skipping 5 over [a, b, c] makes the first MoveNext find nothing. A
            // count of 0 or less skips nothing.
            int num = skipCount;
            while (num-- > 0)
            {
                inner.MoveNext();
            }
        }
    }

    /// <summary>
    /// Forwards enumeration to its own enumerator of source. When disposed through DisposableBase,
    /// it also disposes the resources it was given.
    /// </summary>
    private sealed class DisposingEnumerator : DisposableBase, IEnumerator<T0>, System.Collections.IEnumerator, IDisposable
    {
        private readonly IEnumerator<T0> inner;

        private readonly List<IDisposable> owned;

        public DisposingEnumerator(IEnumerable<T0> source, IEnumerable<IDisposable> resources)
        {
            this.inner = source.GetEnumerator();
            // The copy keeps owned intact when GetEnumerator clears the registered list right
            // after this constructor runs.
            this.owned = new List<IDisposable>(resources);
        }

        object System.Collections.IEnumerator.Current => inner.Current;

        public T0 Current => inner.Current;

        public bool MoveNext()
        {
            return inner.MoveNext();
        }

        public void Reset()
        {
            inner.Reset();
        }

        protected override void ReleaseManaged()
        {
            // Resources are disposed in registration order before inner. An exception from one
            // Dispose leaves the later resources, inner and base.ReleaseManaged undone.
            foreach (IDisposable item in owned)
            {
                item.Dispose();
            }
            inner.Dispose();
            base.ReleaseManaged();
        }
    }
}
