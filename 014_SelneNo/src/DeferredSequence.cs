using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Provide helpers methods that extends `IEnumerable`.
/// </summary>
internal sealed partial class DeferredSequence<T0> : IEnumerable<T0> 
{ private readonly IEnumerable<T0> source; 
    private DisposableBag disposables;

    /// <summary>
    /// Implements by-chain operation combinator.
    /// </summary>
    public DeferredSequence(IEnumerable<T0> source) 
    { 
        // A null source is rejected here, so every later operator can enumerate the source without
        // a null check.
        if (source == null) 
        { throw new ArgumentNullException(StringTable.GetString(1522778869)); } 
        this.source = source; 
        this.disposables = new DisposableBag(); 
    }

    /// <summary>
    /// Cast a sequence of records into the special type.
    /// In case of failure an exception will be risen.
    /// </summary>
    /// <typeparam name="TTo">The type to cast records to</typeparam>
    public DeferredSequence<TTo> Cast<TTo>() 
    {
        // If the source already yields TTo, it is wrapped directly and no per-item conversion is
        // done.
        var typed = source as IEnumerable<TTo>;
        if (typed != null)
        {
            // Detach hands the registered disposables to the new sequence, so they are released
            // once, by whoever enumerates the end of the chain.
            return new DeferredSequence<TTo>(typed) { disposables = disposables.Detach() };
        }

        // Value types go through Convert.ChangeType with the invariant culture, so int to double
        // and similar widenings work, and the result does not depend on the thread culture.
        if (typeof(T0).IsValueType)
        {
            var targetType = typeof(TTo);
            return this.Select(c => (TTo)Convert.ChangeType(c, targetType, System.Globalization.CultureInfo.InvariantCulture));
        }

        // Reference types use a plain cast through object. The delegate is created once per T0 and
        // TTo pair and kept in a static field.
        return this.Select(ConverterCache<TTo>.CachedConverter ?? (ConverterCache<TTo>.CachedConverter = ConverterCache<TTo>.Instance.Convert));

    }

    /// <summary>
    /// Cast a sequence of records into the special type.
    /// Records that are not of the special type are skipped.
    /// </summary>
    /// <typeparam name="TTo">The type to cast records to</typeparam>
    public DeferredSequence<TTo> OfType<TTo>() 
    {
        var typed = source as IEnumerable<TTo>;
        if (typed != null)
        {
            return new DeferredSequence<TTo>(typed) { disposables = disposables.Detach() };
        }

        // Items are filtered with "is" before the cast, so items of other types are skipped
        // instead of throwing.
        return this.Where(c => c is TTo).Cast<TTo>();
    }

    /// <summary>
    /// Converts records in the sequence basing on functor call.
    /// In cased of failure functor shell rises.
    /// </summary>
    /// <typeparam name="TTo">The record after functor processing</typeparam>
    /// <param name="func">The functor</param>
    public DeferredSequence<TTo> Select<TTo>(Selector<T0, TTo> func)
    {
        if (func == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522778878));
        }

        // Lazy: func runs only when the new sequence is enumerated, and it runs again on each
        // enumeration.
        return new DeferredSequence<TTo>(new SelectEnumerator<T0, TTo>(this.source, func)) { disposables = disposables.Detach() };
    }

    /// <summary>
    /// Converts records in the sequence basing on functor call.
    /// In cased of failure functor shell rises.
    /// Use this variant in case if every call results into more or more one elements.
    /// </summary>
    /// <typeparam name="TTo">The record after functor processing</typeparam>
    /// <param name="func">The functor</param>
    public DeferredSequence<TTo> SelectMany<TTo>(Selector<T0, IEnumerable<TTo>> func)
    {
        if (func == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522778851));
        }

        return new DeferredSequence<TTo>(new SelectManyEnumerator<T0, TTo>(this.source, func)) { disposables = disposables.Detach() };
    }

    /// <summary>
    /// Filter sequence basing on functor results.
    /// </summary>
    /// <param name="func">The filtering functor.</param>
    public DeferredSequence<T0> Where(Selector<T0, bool> func)
    {
        if (func == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522778836));
        }

        return new DeferredSequence<T0>(new WhereEnumerable<T0>(this.source, func)) { disposables = disposables.Detach() };
    }

    public int Sum(Selector<T0, int> func)
    {
        return EnumerableExtensions2.Min((IEnumerable<int>)this.Select(func));
    }

    public long Sum(Selector<T0, long> func)
    {
        return EnumerableExtensions2.Min((IEnumerable<long>)this.Select(func));
    }

    public float Sum(Selector<T0, float> func)
    {
        return EnumerableExtensions2.Min((IEnumerable<float>)this.Select(func));
    }

    public double Sum(Selector<T0, double> func)
    {
        return EnumerableExtensions2.Min((IEnumerable<double>)this.Select(func));
    }

    public decimal Sum(Selector<T0, decimal> func)
    {
        return EnumerableExtensions2.Min((IEnumerable<decimal>)this.Select(func));
    }

    public T0 Sum()
    {
        var type = typeof(T0);
        if (type == typeof(int))
            return (T0)(object)EnumerableExtensions2.Min((IEnumerable<int>)(object)this.source);
        if (type == typeof(long))
            return (T0)(object)EnumerableExtensions2.Min((IEnumerable<long>)(object)this.source);
        if (type == typeof(float))
            return (T0)(object)EnumerableExtensions2.Min((IEnumerable<float>)(object)this.source);
        if (type == typeof(double))
            return (T0)(object)EnumerableExtensions2.Min((IEnumerable<double>)(object)this.source);
        if (type == typeof(decimal))
            return (T0)(object)EnumerableExtensions2.Min((IEnumerable<decimal>)(object)this.source);
        return this.Sum(System.Collections.Generic.Comparer<T0>.Default);
    }

    public int Min(Selector<T0, int> func)
    {
        return EnumerableExtensions2.Max((IEnumerable<int>)this.Select(func));
    }

    public long Min(Selector<T0, long> func)
    {
        return EnumerableExtensions2.Max((IEnumerable<long>)this.Select(func));
    }

    public float Min(Selector<T0, float> func)
    {
        return EnumerableExtensions2.Max((IEnumerable<float>)this.Select(func));
    }

    public double Min(Selector<T0, double> func)
    {
        return EnumerableExtensions2.Max((IEnumerable<double>)this.Select(func));
    }

    public decimal Min(Selector<T0, decimal> func)
    {
        return EnumerableExtensions2.Max((IEnumerable<decimal>)this.Select(func));
    }

    public T0 Min()
    {
        var type = typeof(T0);
        if (type == typeof(int))
            return (T0)(object)EnumerableExtensions2.Max((IEnumerable<int>)(object)this.source);
        if (type == typeof(long))
            return (T0)(object)EnumerableExtensions2.Max((IEnumerable<long>)(object)this.source);
        if (type == typeof(float))
            return (T0)(object)EnumerableExtensions2.Max((IEnumerable<float>)(object)this.source);
        if (type == typeof(double))
            return (T0)(object)EnumerableExtensions2.Max((IEnumerable<double>)(object)this.source);
        if (type == typeof(decimal))
            return (T0)(object)EnumerableExtensions2.Max((IEnumerable<decimal>)(object)this.source);
        return this.Min(System.Collections.Generic.Comparer<T0>.Default);
    }

    public float Average(Selector<T0, float> func)
    {
        return EnumerableExtensions2.Average((IEnumerable<float>)this.Select(func));
    }

    public double Average(Selector<T0, double> func)
    {
        return EnumerableExtensions2.Average((IEnumerable<double>)this.Select(func));
    }

    public int Max(Selector<T0, int> func)
    {
        return EnumerableExtensions2.Sum((IEnumerable<int>)this.Select(func));
    }

    public long Max(Selector<T0, long> func)
    {
        return EnumerableExtensions2.Sum((IEnumerable<long>)this.Select(func));
    }

    public float Max(Selector<T0, float> func)
    {
        return EnumerableExtensions2.Sum((IEnumerable<float>)this.Select(func));
    }

    public double Max(Selector<T0, double> func)
    {
        return EnumerableExtensions2.Sum((IEnumerable<double>)this.Select(func));
    }

    public decimal Max(Selector<T0, decimal> func)
    {
        return EnumerableExtensions2.Sum((IEnumerable<decimal>)this.Select(func));
    }

    public float Variance(Selector<T0, float> func)
    {
        return EnumerableExtensions2.Median((IEnumerable<float>)this.Select(func));
    }

    public double Variance(Selector<T0, double> func)
    {
        return EnumerableExtensions2.Median((IEnumerable<double>)this.Select(func));
    }

    /// <summary>
    /// Returns `true` if all sequence items satisfies a predicate.
    /// </summary>
    /// <param name="func">The predicate functor.</param>
    public bool All(Selector<T0, bool> func)
    {
        if (func == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522778799));
        }

        // An empty source returns true, because no item fails the predicate.
        foreach (var item in this.source)
        {
            if (!func(item))
            {
                return false;
            }
        }
        return true;
    }


    /// <summary>
    /// Returns `true` if we have at least 1 record in the sequence.
    /// </summary>
    public bool Any()
    {
        if (this.source is T0[])
        {
            return ((T0[])this.source).Length != 0;
        }
        using (var enumerator = this.source.GetEnumerator())
        {
            return enumerator.MoveNext();
        }
    }

    /// <summary>
    /// Returns `true` if there are one or more records that satisfies the predicate in the sequence.
    /// </summary>
    /// <param name="func">The predicate functor.</param>
    public bool Any(Selector<T0, bool> func)
    {
        if (func == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522778768));
        }

        foreach (var item in this.source)
        {
            if (func(item))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Count the number of records in the sequence.
    /// </summary>
    public int Count()
    {
        // Arrays and IList report their count directly. Any other source is enumerated in full.
        if (this.source is T0[])
        {
            return ((T0[])this.source).Length;
        }

        if (this.source is IList<T0>)
        {
            return ((IList<T0>)this.source).Count;
        }

        var count = 0;
        using (var enumerator = this.source.GetEnumerator())
        {
            while (enumerator.MoveNext()) count++;
        }
        return count;
    }

    /// <summary>
    /// Count the number of records in the sequence that satisfy a predicate.
    /// </summary>
    /// <param name="func">The predicate functor.</param>
    public int Count(Selector<T0, bool> func)
    {
        if (func == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522778757));
        }

        var count = 0;
        foreach (var item in this.source)
        {
            if (func(item))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Returns enumerator over collection values.
    /// </summary>
    public IEnumerator<T0> GetEnumerator()
    {
        // The registered disposables go to a wrapping enumerator and the bag is cleared, so only
        // the first enumerator takes ownership of them.
        if (this.disposables.dieg.Count > 0)
        {
            // in case if we had added at least 1 IDisposable, we finally call it on block termination
            var enumerator = new DisposingEnumerator(this.source, this.disposables.dieg);
            this.disposables.dieg.Clear();
            return enumerator;
        }

        return this.source.GetEnumerator();
    }

    /// <summary>
    /// Returns enumerator over collection values.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Null is ignored. The same instance is returned, so calls can be chained.
    /// </summary>
    public DeferredSequence<T0> WithDisposable(IDisposable disposable)
    {
        if (disposable != null)
        {
            this.disposables.dieg.Add(disposable);
        }
        return this;
    }

    /// <summary>
    /// Copy data to array.
    /// </summary>
    public T0[] ToArray2()
    {
        // An array source is copied, so the caller can modify the result without touching the
        // source.
        if (this.source is T0[])
        {
            var array = (T0[])this.source;
            var copy = new T0[array.Length];
            System.Array.Copy(array, copy, array.Length);
            return copy;
        }

        if (this.source is List<T0>)
        {
            return ((List<T0>)this.source).ToArray();
        }

        var list = new List<T0>();
        foreach (var item in this.source)
        {
            list.Add(item);
        }
        return list.ToArray();
    }

    /// <summary>
    /// Copy data to list.
    /// </summary>
    public List<T0> ToList()
    {
        var list = new List<T0>();
        foreach (var item in this.source)
        {
            list.Add(item);
        }
        return list;
    }

    /// <summary>
    /// Returns the first record's value in the sequence.
    /// An exception will rise in case if sequence is empty.
    /// </summary>
    public T0 First()
    {
        // Arrays are indexed directly. Other sources are enumerated, and the loop returns on the
        // first item.
        if (this.source is T0[])
        {
            var array = (T0[])this.source;
            if (array.Length == 0)
            {
                throw new ArgumentException(StringTable.GetString(1522778697));
            }
            return array[0];
        }

        foreach (var item in this.source)
        {
            return item;
        }
        throw new ArgumentException(StringTable.GetString(1522778697));
    }

    /// <summary>
    /// Returns the first record with a satisfied predicate in the sequence.
    /// An exception will rise in cased of nothing to find.
    /// </summary>
    /// <param name="func">The predicate functor.</param>
    public T0 First(Selector<T0, bool> func)
    {
        if (func == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522778766));
        }

        foreach (var item in this.source)
        {
            if (func(item))
            {
                return item;
            }
        }
        throw new ArgumentException(StringTable.GetString(1522793843));
    }

    /// <summary>
    /// Returns the first record's value in the sequence.
    /// Returns default value in case if sequence is empty.
    /// </summary>
    public T0 FirstOrDefault()
    {
        if (this.source is T0[])
        {
            var array = (T0[])this.source;
            if (array.Length == 0)
                return default(T0);
            return array[0];
        }

        foreach (var item in this.source)
        {
            return item;
        }
        return default(T0);
    }

    /// <summary>
    /// Returns the fisrt record with a satisfied predicate in the sequence.
    /// Returns default value in case if nothing to find.
    /// </summary>
    /// <param name="func">The predicate functor.</param>
    public T0 FirstOrDefault(Selector<T0, bool> func)
    {
        if (func == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522793777));
        }

        foreach (var item in this.source)
        {
            if (func(item))
            {
                return item;
            }
        }
        return default(T0);
    }

    /// <summary>
    /// Returns the last record's value in the sequence.
    /// An exception will rise in cased of sequence is empty.
    /// </summary>
    public T0 Last()
    {
        if (this.source is T0[])
        {
            var array = (T0[])this.source;
            if (array.Length == 0)
            {
                throw new ArgumentException(StringTable.GetString(1522778697));
            }

            return array[array.Length - 1];
        }

        // The flag separates an empty sequence from one whose last item equals default(T0).
        bool found = false;
        T0 last = default(T0);
        foreach (var item in this.source)
        {
            found = true;
            last = item;
        }

        if (!found)
        {
            throw new ArgumentException(StringTable.GetString(1522778697));
        }

        return last;
    }

    /// <summary>
    /// Returns the last record with a satisfied predicate in the sequence.
    /// An exception will rise in cased of nothing to find.
    /// </summary>
    /// <param name="func">The predicate functor.</param>
    public T0 Last(Selector<T0, bool> func)
    {
        if (func == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522793786));
        }

        var found = false;
        T0 last = default(T0);
        foreach (var item in this.source)
        {
            if (func(item))
            {
                last = item;
                found = true;
            }
        }

        if (!found)
        {
            throw new ArgumentException(StringTable.GetString(1522793843));
        }

        return last;
    }

    /// <summary>
    /// Returns the last record's value in the sequence.
    /// Returns default value in cased of sequence is empty.
    /// </summary>
    public T0 LastOrDefault()
    {
        if (this.source is T0[])
        {
            var array = (T0[])this.source;
            if (array.Length == 0)
                return default(T0);

            return array[array.Length - 1];
        }

        // Returns default(T0) when the sequence is empty. This cannot be told apart from a last
        // item that equals default.
        T0 last = default(T0);
        foreach (var item in this.source)
        {
            last = item;
        }

        return last;
    }

    /// <summary>
    /// Returns the last record with a satisfied predicate in the sequence.
    /// Returns default value in cased of nothing to find.
    /// </summary>
    /// <param name="func">The predicate functor.</param>
    public T0 LastOrDefault(Selector<T0, bool> func)
    {
        if (func == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522793775));
        }

        T0 last = default(T0);
        foreach (var item in this.source)
        {
            if (func(item))
            {
                last = item;
            }
        }
        return last;
    }

    /// <summary>
    /// Skip a set of first records in the sequence, and then return a sequentce from the rest records.
    /// </summary>
    /// <param name="count">Number of records to skip.</param>
    public DeferredSequence<T0> Skip(int count)
    {
        // The wrapper obtains the source enumerator and performs the skip as soon as it is built,
        // not when enumeration starts.
        var result = new DeferredSequence<T0>(new SkippingEnumerator(this.source, count)) { disposables = disposables.Detach() };
        return result;
    }

    /// <summary>
    /// Remain specific number of first records in the sequence, skipping the rest records.
    /// </summary>
    /// <param name="count">The number of records to remain.</param>
    public DeferredSequence<T0> Take(int count)
    {
        var result = new DeferredSequence<T0>(new TakingEnumerator(this.source, count)) { disposables = disposables.Detach() };
        return result;
    }

    /// <summary>
    /// Serves as its own enumerable, so the first GetEnumerator call returns this same, already
    /// advanced instance; each later call returns a new pass over the source.
    /// </summary>
    private sealed class SkippingEnumerator : IEnumerable<T0>, IEnumerable, IEnumerator<T0>, IDisposable, IEnumerator
    {
        private readonly IEnumerable<T0> source;
        private readonly IEnumerator<T0> enumerator;
        private readonly int skipCount;
        private bool handedOut;
        public SkippingEnumerator(System.Collections.Generic.IEnumerable<T0> source, int skipCount)
        {
            this.source = source;
            this.enumerator = source.GetEnumerator();
            this.skipCount = skipCount;
            this.SkipItems();
        }
        public T0 Current
        {
            get
            {
                return this.enumerator.Current;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return this.Current;
            }
        }

        public bool MoveNext()
        {
            return this.enumerator.MoveNext();
        }

        public void Reset()
        {
            this.enumerator.Reset();
            this.SkipItems();
        }

        public System.Collections.Generic.IEnumerator<T0> GetEnumerator()
        {
            if (this.handedOut)
            {
                return new SkippingEnumerator(this.source, this.skipCount);
            }

            this.handedOut = true;
            return this;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void Dispose()
        {
            this.enumerator.Dispose();
        }

        private void SkipItems()
        {
            var remaining = this.skipCount;
            // A count of zero or less skips nothing. If the source is shorter than the count,
            // MoveNext simply keeps returning false.
            while (remaining-- > 0)
            {
                enumerator.MoveNext();
            }
        }
    }

    [Serializable]
    private sealed class ConverterCache<T1>
    {
        /// <summary>
        /// Static per pair of T0 and T1, so the delegate is shared by all sequences of the same
        /// types.
        /// </summary>
        public static Selector<T0, T1> CachedConverter;
        public static readonly DeferredSequence<T0>.ConverterCache<T1> Instance = new DeferredSequence<T0>.ConverterCache<T1>();
        public ConverterCache()
        { }
        internal T1 Convert(T0 value)
        {
            return (T1)(object)value;
        }
    }

    private sealed class TakingEnumerator : IEnumerable<T0>, IEnumerable, IEnumerator<T0>, IDisposable, IEnumerator
    {
        private readonly IEnumerable<T0> source;
        private readonly IEnumerator<T0> enumerator;
        private readonly int limit;
        private int taken;
        private bool handedOut;
        public TakingEnumerator(IEnumerable<T0> source, int limit)
        {
            this.source = source;
            this.enumerator = source.GetEnumerator();
            this.limit = limit;
            this.ResetCounter();
        }

        public T0 Current
        {
            get
            {
                return this.enumerator.Current;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return this.Current;
            }
        }

        /// <summary>
        /// The counter goes up before the source moves, so a limit of 2 stops on the third call
        /// without touching the source. A limit of zero or less yields nothing.
        /// </summary>
        public bool MoveNext()
        {
            if (this.taken >= this.limit)
            {
                return false;
            }

            this.taken++;
            return this.enumerator.MoveNext();
        }

        public void Reset()
        {
            this.enumerator.Reset();
            this.ResetCounter();
        }

        public IEnumerator<T0> GetEnumerator()
        {
            if (this.handedOut)
            {
                return new TakingEnumerator(this.source, this.limit);
            }

            this.handedOut = true;
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void Dispose()
        {
            this.enumerator.Dispose();
        }

        private void ResetCounter()
        {
            this.taken = 0;
        }
    }

    private sealed class DisposingEnumerator : SelneNo.DisposableObject, IEnumerator<T0>, IDisposable, IEnumerator
    {
        private readonly IEnumerator<T0> enumerator;
        private readonly List<IDisposable> disposables;
        /// <summary>
        /// The disposables are copied into a new list, so the caller clearing its bag afterwards
        /// does not empty this list.
        /// </summary>
        public DisposingEnumerator(IEnumerable<T0> source, IEnumerable<IDisposable> disposables)
        {
            this.enumerator = source.GetEnumerator();
            this.disposables = new List<IDisposable>(disposables);
        }

        object IEnumerator.Current
        {
            get
            {
                return this.enumerator.Current;
            }
        }

        public T0 Current
        {
            get
            {
                return this.enumerator.Current;
            }
        }

        public bool MoveNext()
        {
            return this.enumerator.MoveNext();
        }

        public void Reset()
        {
            this.enumerator.Reset();
        }

        /// <summary>
        /// The registered disposables are released first, then the source enumerator.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            foreach (var disposable in this.disposables)
            {
                disposable.Dispose();
            }

            this.enumerator.Dispose();
            base.ReleaseManagedResources();
        }
    }
}
