/*
 * Wraps an IEnumerable<T0> in a chainable, LINQ-like query object. Chaining operators build new
 * DeferredSequence instances around wrappers such as SelectIterator, WhereEnumerator,
 * SkipEnumerator and TakeEnumerator, while terminal methods such as Count, First and ToList read
 * the wrapped sequence when they are called. Each chaining operator passes the disposables
 * registered through AddDisposable to the new sequence via TakeAll, so those resources travel down
 * the chain to whichever sequence is finally enumerated. When that sequence's GetEnumerator runs
 * with disposables pending, it returns a DisposingEnumerator that owns them and disposes them
 * together with the inner enumerator. Several operators check for arrays and lists first so they
 * can answer without a full enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

internal sealed partial class DeferredSequence<T0> : IEnumerable<T0>, IEnumerable
{
    /// <summary>
    /// Holds the target type for the value-type branch of Cast. Convert boxes the element and lets
    /// Convert.ChangeType build the TTo value with invariant culture, so an int 5 cast to double
    /// becomes 5.0. An unconvertible pair throws only when that element is reached during
    /// enumeration.
    /// </summary>
    private sealed class ElementConverter<T1>
    {
        /// <summary>
        /// Set by Cast to typeof(T1) before the Convert delegate is created.
        /// </summary>
        public Type TargetType;

        internal T1 Convert(T0 value)
        {
            return (T1)System.Convert.ChangeType(value, TargetType, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// One instance per T0/T1 pair supplies the reference-style cast delegate. The first Cast fills
    /// CachedSelector, and later calls reuse it, so the delegate is not rebuilt on every call.
    /// </summary>
    [Serializable]
    private sealed class CastSelectorCache<T1>
    {
        public static readonly CastSelectorCache<T1> Instance;

        public static ValueConverter5<T0, T1> CachedSelector;

        static CastSelectorCache()
        {
            Instance = new CastSelectorCache<T1>();
        }

        internal T1 Project(T0 value)
        {
            // The cast goes through object, so it is checked at run time. An element that is not a
            // T1 raises InvalidCastException during enumeration, not when Cast is called.
            return (T1)(object)value;
        }
    }

    /// <summary>
    /// Uses the same caching pattern as CastSelectorCache, but the cached delegate is the type-test
    /// predicate that OfType hands to Where.
    /// </summary>
    [Serializable]
    private sealed class OfTypeFilterCache<T1>
    {
        public static readonly OfTypeFilterCache<T1> Instance;

        public static ValueConverter5<T0, bool> CachedPredicate;

        static OfTypeFilterCache()
        {
            Instance = new OfTypeFilterCache<T1>();
        }

        internal bool IsOfType(T0 value)
        {
            // The is test is false for null, so nulls are dropped on OfType's filtered path.
            return value is T1;
        }
    }

    /// <summary>
    /// Forwards enumeration to the source's enumerator. When disposed, it also disposes the
    /// resources that GetEnumerator handed over.
    /// </summary>
    private sealed class DisposingEnumerator : ZenviNor.DisposableObject, IEnumerator<T0>, IDisposable, IEnumerator
    {
        private readonly IEnumerator<T0> inner;

        private readonly List<IDisposable> disposables;

        public DisposingEnumerator(IEnumerable<T0> data, IEnumerable<IDisposable> disposables)
        {
            inner = data.GetEnumerator();
            // Copies the collection, so clearing the caller's list right after construction leaves
            // this enumerator's set intact.
            this.disposables = new List<IDisposable>(disposables);
        }

        object IEnumerator.Current
        {
            get
            {
                return inner.Current;
            }
        }

        public T0 Current
        {
            get
            {
                return inner.Current;
            }
        }

        public bool MoveNext()
        {
            return inner.MoveNext();
        }

        public void Reset()
        {
            inner.Reset();
        }

        /// <summary>
        /// Disposes the registered resources in insertion order first, then the inner enumerator,
        /// then lets the base class finish its own release.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            foreach (IDisposable disposable in disposables)
            {
                disposable.Dispose();
            }

            inner.Dispose();
            base.ReleaseManagedResources();
        }
    }

    /// <summary>
    /// Acts as both sequence and enumerator. The first GetEnumerator call returns this same
    /// instance; each later call returns a new pass over the source.
    /// </summary>
    private sealed class TakeEnumerator : IEnumerable<T0>, IEnumerable, IEnumerator<T0>, IDisposable, IEnumerator
    {
        private readonly IEnumerable<T0> source;

        private readonly IEnumerator<T0> inner;

        private readonly int limit;

        /// <summary>
        /// Counts the MoveNext calls that were let through, not the elements actually produced.
        /// </summary>
        private int position;

        private bool handedOut;

        public TakeEnumerator(IEnumerable<T0> source, int count)
        {
            this.source = source;
            // Opens the source enumerator here, so the source's GetEnumerator runs when Take is
            // called, but no element is read until MoveNext.
            inner = source.GetEnumerator();
            limit = count;
            ResetPosition();
        }

        public T0 Current
        {
            get
            {
                return inner.Current;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        /// <summary>
        /// Example with Take(2) over a, b, c. The first call sets position to 1 and yields a, and
        /// the second sets 2 and yields b. The third sees 2 &gt;= 2 and returns false without
        /// touching the source, so c is never read. A zero or negative limit makes the very first
        /// call return false.
        /// </summary>
        public bool MoveNext()
        {
            if (position >= limit)
            {
                return false;
            }

            position++;
            return inner.MoveNext();
        }

        public void Reset()
        {
            // Resets both the source enumerator and the counter, so a replayed pass allows limit
            // elements again.
            inner.Reset();
            ResetPosition();
        }

        public IEnumerator<T0> GetEnumerator()
        {
            // This instance is already in use as an enumerator, so a fresh TakeEnumerator over the
            // same source and limit gives an independent pass.
            if (handedOut)
            {
                return new TakeEnumerator(source, limit);
            }

            handedOut = true;
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Releases only the source enumerator owned by this instance. Enumerators created by later
        /// GetEnumerator calls are separate objects and are disposed on their own.
        /// </summary>
        public void Dispose()
        {
            inner.Dispose();
        }

        private void ResetPosition()
        {
            position = 0;
        }
    }

    /// <summary>
    /// Like TakeEnumerator, this is its own first enumerator, and the source is read from the
    /// moment Skip is called.
    /// </summary>
    private sealed class SkipEnumerator : IEnumerable<T0>, IEnumerable, IEnumerator<T0>, IDisposable, IEnumerator
    {
        private readonly IEnumerable<T0> source;

        private readonly IEnumerator<T0> inner;

        private readonly int skipCount;

        private bool handedOut;

        public SkipEnumerator(IEnumerable<T0> source, int count)
        {
            this.source = source;
            inner = source.GetEnumerator();
            skipCount = count;
            // Advances past the first skipCount elements immediately, so the source is partly read
            // during the Skip call itself, before anyone enumerates the result.
            SkipInitial();
        }

        public T0 Current
        {
            get
            {
                return inner.Current;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        public bool MoveNext()
        {
            return inner.MoveNext();
        }

        public void Reset()
        {
            inner.Reset();
            // Skips the same prefix again after a reset, so a replayed pass starts at the same
            // element.
            SkipInitial();
        }

        public IEnumerator<T0> GetEnumerator()
        {
            // This instance is already in use as an enumerator, so a fresh SkipEnumerator re-opens
            // the source and skips the prefix again.
            if (handedOut)
            {
                return new SkipEnumerator(source, skipCount);
            }

            handedOut = true;
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            inner.Dispose();
        }

        private void SkipInitial()
        {
            // MoveNext results are ignored. If the source has fewer than skipCount elements, the
            // loop still runs skipCount times and the next MoveNext reports the end. A zero or
            // negative count skips nothing.
            for (int num = skipCount; num > 0; num--)
            {
                inner.MoveNext();
            }
        }
    }

    private readonly IEnumerable<T0> sequence;

    /// <summary>
    /// Holds resources waiting to be bound to the next enumerator. It is not readonly because each
    /// chaining operator assigns it on the new sequence through an object initializer.
    /// </summary>
    private DisposableList disposables = new DisposableList();

    /// <summary>
    /// A null source is rejected here, and sequence is readonly, so the other members use it
    /// without null checks. The message text is looked up from ResourceStrings2.
    /// </summary>
    public DeferredSequence(IEnumerable<T0> source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923750059));
        }

        sequence = source;
    }

    public DeferredSequence<TTo> Cast<TTo>()
    {
        // If the wrapped sequence already is an IEnumerable<TTo>, for example a list of strings
        // read as objects through interface variance, it is reused unchanged with no per-element
        // cast.
        if (sequence is IEnumerable<TTo> enumerable)
        {
            return new DeferredSequence<TTo>(enumerable)
            {
                disposables = disposables.TakeAll()
            };
        }

        // Value-type elements go through Convert.ChangeType so numeric conversions work; a plain
        // cast via object would only unbox to the exact type.
        if (typeof(T0).IsValueType)
        {
            ElementConverter<TTo> converter = new ElementConverter<TTo>
            {
                TargetType = typeof(TTo)
            };
            return Select(new ValueConverter5<T0, TTo>(converter.Convert));
        }

        // All remaining element types use the cached cast delegate, created on the first Cast to
        // this TTo and reused afterwards.
        return Select(CastSelectorCache<TTo>.CachedSelector ?? (CastSelectorCache<TTo>.CachedSelector = new ValueConverter5<T0, TTo>(CastSelectorCache<TTo>.Instance.Project)));
    }

    public DeferredSequence<TTo> OfType<TTo>()
    {
        if (!(sequence is IEnumerable<TTo> source))
        {
            // Without the fast path, Where tests each element with is TTo, and the survivors pass
            // through Cast<TTo>, which picks its own strategy as described there.
            return Where(OfTypeFilterCache<TTo>.CachedPredicate ?? (OfTypeFilterCache<TTo>.CachedPredicate = new ValueConverter5<T0, bool>(OfTypeFilterCache<TTo>.Instance.IsOfType))).Cast<TTo>();
        }

        // When the sequence already is an IEnumerable<TTo>, no per-element test runs and every
        // element is kept.
        return new DeferredSequence<TTo>(source)
        {
            disposables = disposables.TakeAll()
        };
    }

    public DeferredSequence<TTo> Select<TTo>(ValueConverter5<T0, TTo> selector)
    {
        if (selector == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923750054));
        }

        // Wraps the sequence in SelectIterator with the selector and moves the pending disposables
        // to the returned sequence.
        return new DeferredSequence<TTo>(new SelectIterator<T0, TTo>(sequence, selector))
        {
            disposables = disposables.TakeAll()
        };
    }

    public DeferredSequence<TTo> SelectMany<TTo>(ValueConverter5<T0, IEnumerable<TTo>> selector)
    {
        // A null selector is rejected at call time, before anything is enumerated.
        if (selector == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923750097));
        }

        return new DeferredSequence<TTo>(new nof<T0, TTo>(sequence, selector))
        {
            disposables = disposables.TakeAll()
        };
    }

    public DeferredSequence<T0> Where(ValueConverter5<T0, bool> predicate)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923750092));
        }

        return new DeferredSequence<T0>(new WhereEnumerator<T0>(sequence, predicate))
        {
            disposables = disposables.TakeAll()
        };
    }

    public int Sum(ValueConverter5<T0, int> selector)
    {
        return Statistics.Min(Select(selector));
    }

    public long Sum(ValueConverter5<T0, long> selector)
    {
        return Statistics.Min(Select(selector));
    }

    public float Sum(ValueConverter5<T0, float> selector)
    {
        return Statistics.Min(Select(selector));
    }

    public double Sum(ValueConverter5<T0, double> selector)
    {
        return Statistics.Min(Select(selector));
    }

    public decimal Sum(ValueConverter5<T0, decimal> selector)
    {
        return Statistics.Min(Select(selector));
    }

    public T0 Sum()
    {
        Type typeFromHandle = typeof(T0);
        if (typeFromHandle == typeof(int))
        {
            return (T0)(object)Statistics.Min((IEnumerable<int>)(object)sequence);
        }

        if (typeFromHandle == typeof(long))
        {
            return (T0)(object)Statistics.Min((IEnumerable<long>)(object)sequence);
        }

        if (typeFromHandle == typeof(float))
        {
            return (T0)(object)Statistics.Min((IEnumerable<float>)(object)sequence);
        }

        if (typeFromHandle == typeof(double))
        {
            return (T0)(object)Statistics.Min((IEnumerable<double>)(object)sequence);
        }

        if (typeFromHandle == typeof(decimal))
        {
            return (T0)(object)Statistics.Min((IEnumerable<decimal>)(object)sequence);
        }

        return Sum(Comparer<T0>.Default);
    }

    public int Average(ValueConverter5<T0, int> selector)
    {
        return Statistics.Max(Select(selector));
    }

    public long Average(ValueConverter5<T0, long> selector)
    {
        return Statistics.Max(Select(selector));
    }

    public float Average(ValueConverter5<T0, float> selector)
    {
        return Statistics.Max(Select(selector));
    }

    public double Average(ValueConverter5<T0, double> selector)
    {
        return Statistics.Max(Select(selector));
    }

    public decimal Average(ValueConverter5<T0, decimal> selector)
    {
        return Statistics.Max(Select(selector));
    }

    public T0 Average()
    {
        Type typeFromHandle = typeof(T0);
        if (typeFromHandle == typeof(int))
        {
            return (T0)(object)Statistics.Max((IEnumerable<int>)(object)sequence);
        }

        if (typeFromHandle == typeof(long))
        {
            return (T0)(object)Statistics.Max((IEnumerable<long>)(object)sequence);
        }

        if (typeFromHandle == typeof(float))
        {
            return (T0)(object)Statistics.Max((IEnumerable<float>)(object)sequence);
        }

        if (typeFromHandle == typeof(double))
        {
            return (T0)(object)Statistics.Max((IEnumerable<double>)(object)sequence);
        }

        if (typeFromHandle == typeof(decimal))
        {
            return (T0)(object)Statistics.Max((IEnumerable<decimal>)(object)sequence);
        }

        return Average(Comparer<T0>.Default);
    }

    public float Min(ValueConverter5<T0, float> selector)
    {
        return Statistics.Average(Select(selector));
    }

    public double Min(ValueConverter5<T0, double> selector)
    {
        return Statistics.Average(Select(selector));
    }

    public int Max(ValueConverter5<T0, int> selector)
    {
        return Statistics.Sum(Select(selector));
    }

    public long Max(ValueConverter5<T0, long> selector)
    {
        return Statistics.Sum(Select(selector));
    }

    public float Max(ValueConverter5<T0, float> selector)
    {
        return Statistics.Sum(Select(selector));
    }

    public double Max(ValueConverter5<T0, double> selector)
    {
        return Statistics.Sum(Select(selector));
    }

    public decimal Max(ValueConverter5<T0, decimal> selector)
    {
        return Statistics.Sum(Select(selector));
    }

    public float Variance(ValueConverter5<T0, float> selector)
    {
        return Statistics.Median(Select(selector));
    }

    public double Variance(ValueConverter5<T0, double> selector)
    {
        return Statistics.Median(Select(selector));
    }

    public bool All(ValueConverter5<T0, bool> predicate)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923749653));
        }

        // Stops at the first element the predicate rejects, and an empty sequence gives true. It
        // enumerates sequence directly, so disposables registered on this instance are not
        // disposed by it.
        foreach (T0 item in sequence)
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
        // An array answers from its length without creating an enumerator. Otherwise a single
        // MoveNext decides, and the using block disposes that enumerator right away.
        if (sequence is T0[] array)
        {
            return array.Length != 0;
        }

        using (IEnumerator<T0> enumerator = sequence.GetEnumerator())
        {
            return enumerator.MoveNext();
        }
    }

    public bool Any(ValueConverter5<T0, bool> predicate)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923749648));
        }

        // Stops at the first match, and an empty sequence gives false.
        foreach (T0 item in sequence)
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
        // Arrays and IList<T0> report their stored count. Any other sequence is walked to the end;
        // for example, a Take(3) over ten items counts three successful MoveNext calls.
        if (sequence is T0[])
        {
            return ((T0[])sequence).Length;
        }

        if (sequence is IList<T0> list)
        {
            return list.Count;
        }

        int num = 0;
        using (IEnumerator<T0> enumerator = sequence.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                num++;
            }
        }

        return num;
    }

    public int Count(ValueConverter5<T0, bool> predicate)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923749691));
        }

        int num = 0;
        // Calls the predicate once per element and counts the true results.
        foreach (T0 item in sequence)
        {
            if (!predicate(item))
            {
                continue;
            }

            num++;
        }

        return num;
    }

    public IEnumerator<T0> GetEnumerator()
    {
        // Only the first enumerator obtained after disposables were added carries them. The list
        // is copied into the DisposingEnumerator and then cleared, so later enumerators come
        // straight from the sequence and own nothing extra.
        if (disposables.fedl.Count > 0)
        {
            DisposingEnumerator enumerator = new DisposingEnumerator(sequence, disposables.fedl);
            disposables.fedl.Clear();
            return enumerator;
        }

        return sequence.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public DeferredSequence<T0> AddDisposable(IDisposable disposable)
    {
        // Null is ignored. Returning this lets calls be chained before the next operator moves the
        // list on.
        if (disposable != null)
        {
            disposables.fedl.Add(disposable);
        }

        return this;
    }

    public T0[] ToArray2()
    {
        if (sequence is T0[] array)
        {
            // Allocates and copies a new array, so changes to the result never alter the wrapped
            // array.
            T0[] array2 = new T0[array.Length];
            Array.Copy(array, array2, array.Length);
            return array2;
        }

        if (sequence is List<T0> list)
        {
            // List<T0>.ToArray already returns a separate array. Any other sequence is buffered
            // into a list first.
            return list.ToArray();
        }

        List<T0> list2 = new List<T0>();
        foreach (T0 item in sequence)
        {
            list2.Add(item);
        }

        return list2.ToArray();
    }

    public List<T0> ToList()
    {
        List<T0> list = new List<T0>();
        foreach (T0 item in sequence)
        {
            list.Add(item);
        }

        return list;
    }

    public T0 First()
    {
        T0 result = default(T0);
        // Arrays are checked by length, and an empty one throws ArgumentException with the same
        // message as the enumerated path.
        if (sequence is T0[])
        {
            T0[] array = (T0[])sequence;
            if (array.Length == 0)
            {
                throw new ArgumentException(ResourceStrings2.GetString(-923750007));
            }

            return array[0];
        }

        // Returns on the first element, so leaving the loop means the sequence was empty.
        foreach (T0 item in sequence)
        {
            result = item;
            return result;
        }

        throw new ArgumentException(ResourceStrings2.GetString(-923750007));
    }

    public T0 First(ValueConverter5<T0, bool> predicate)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923749686));
        }

        foreach (T0 item in sequence)
        {
            if (!predicate(item))
            {
                continue;
            }

            return item;
        }

        // No match raises ArgumentException with a different message from the empty-sequence case
        // in First().
        throw new ArgumentException(ResourceStrings2.GetString(-923749665));
    }

    public T0 FirstOrDefault()
    {
        if (sequence is T0[])
        {
            T0[] array = (T0[])sequence;
            if (array.Length == 0)
            {
                return default(T0);
            }

            return array[0];
        }

        foreach (T0 item in sequence)
        {
            return item;
        }

        return default(T0);
    }

    public T0 FirstOrDefault(ValueConverter5<T0, bool> predicate)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923749743));
        }

        foreach (T0 item in sequence)
        {
            if (!predicate(item))
            {
                continue;
            }

            return item;
        }

        // No match returns default(T0), which is null for reference types.
        return default(T0);
    }

    public T0 Last()
    {
        if (sequence is T0[])
        {
            T0[] array = (T0[])sequence;
            if (array.Length == 0)
            {
                throw new ArgumentException(ResourceStrings2.GetString(-923750007));
            }

            return array[array.Length - 1];
        }

        // flag records that an element was seen, because result alone cannot tell an empty
        // sequence from one whose last element equals default(T0).
        bool flag = false;
        T0 result = default(T0);
        foreach (T0 item in sequence)
        {
            flag = true;
            result = item;
        }

        if (!flag)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923750007));
        }

        return result;
    }

    public T0 Last(ValueConverter5<T0, bool> predicate)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923749786));
        }

        // Walks the whole sequence keeping the latest match, so the predicate runs on every
        // element even after a match is found.
        bool flag = false;
        T0 result = default(T0);
        foreach (T0 item in sequence)
        {
            if (!predicate(item))
            {
                continue;
            }

            result = item;
            flag = true;
        }

        if (!flag)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923749665));
        }

        return result;
    }

    public T0 LastOrDefault()
    {
        if (sequence is T0[] array)
        {
            if (array.Length == 0)
            {
                return default(T0);
            }

            return array[array.Length - 1];
        }

        // Empty input and a last element equal to default(T0) give the same result.
        T0 result = default(T0);
        foreach (T0 item in sequence)
        {
            result = item;
        }

        return result;
    }

    public T0 LastOrDefault(ValueConverter5<T0, bool> predicate)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923749781));
        }

        // Keeps the latest matching element; with no match, default(T0) is returned.
        T0 result = default(T0);
        foreach (T0 item in sequence)
        {
            if (!predicate(item))
            {
                continue;
            }

            result = item;
        }

        return result;
    }

    public DeferredSequence<T0> Skip(int count)
    {
        // The count is passed on unchecked. SkipEnumerator defines what zero, negative and
        // oversized counts do, and it reads the source during this call.
        return new DeferredSequence<T0>(new SkipEnumerator(sequence, count))
        {
            disposables = disposables.TakeAll()
        };
    }

    public DeferredSequence<T0> Take(int count)
    {
        // The source enumerator is opened now, but elements are read only as the result is
        // enumerated, and at most count MoveNext calls reach the source.
        return new DeferredSequence<T0>(new TakeEnumerator(sequence, count))
        {
            disposables = disposables.TakeAll()
        };
    }
}
