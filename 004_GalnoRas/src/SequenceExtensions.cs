/*
 * Provides LINQ-style helpers over IEnumerable<T> that walk a sequence with foreach or with an
 * enumerator driven by hand. Most of them run eagerly: Where, Distinct, Take and ToList copy
 * elements into a new List<T> when called. The boolean tests and the First helpers stop at the
 * first element that decides the answer. Select alone is lazy: it returns a SelectIterator that is
 * both sequence and enumerator and calls the selector only as MoveNext advances. None and
 * NoneMatch negate Any and AnyMatch, and SequenceEqual forwards to SequenceEqualUsing with a null
 * comparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

static partial class SequenceExtensions
{
    /// <summary>
    /// Returns true for an empty source, since AnyMatch finds nothing there to match.
    /// </summary>
    public static bool NoneMatch<T>(
        IEnumerable<T> source, 
        Func<T, bool> predicate
    )
    {
        return !AnyMatch<T>(source, predicate);
    }

    public static bool Any<T>(this IEnumerable<T> source)
    {
        // Only one MoveNext is needed, and the using block disposes the enumerator on both return
        // paths.
        using (IEnumerator<T> enumerator = source.GetEnumerator())
        {
            if (enumerator.MoveNext())
            {
                return true;
            }
        }
        return false;
    }

    public static bool AnyMatch<T>(
        IEnumerable<T> source, 
        Func<T, bool> predicate
    )
    {
        foreach (T obj in source)
        {
            if (!predicate(obj))
                continue;
            return true;
        }
        return false;
    }

    public static bool Contains<T>(
       IEnumerable<T> source,
       T item
    )
    {
        foreach (T x in source)
        {
            // A null element equals only a null item; otherwise the element's own Equals(object)
            // decides, so a value-type item is boxed for the call.
            if (!(x == null ? item == null : x.Equals((object)item)))
                continue;
            return true;
        }
        return false;
    }

    public static IEnumerable<T> Where<T>(
        IEnumerable<T> source,
        Func<T, bool> predicate
    )
    {
        // The predicate runs on every element here, before the caller sees any result, and later
        // changes to source do not show in the returned list.
        List<T> objList = new List<T>();
        foreach (T obj in source)
        {
            if (!predicate(obj))
                continue;
            objList.Add(obj);
        }
        return (IEnumerable<T>)objList;
    }

    public static int Count<T>(this IEnumerable<T> source)
    {
        int num = 0;
        foreach (T obj in source)
        {
            ++num;
        }
        return num;
    }

    public static int CountMatching<T>(
        this IEnumerable<T> source,
        Func<T, bool> predicate
    )
    {
        int num = 0;
        foreach (T obj in source)
        {
            if (!predicate(obj))
                continue;
            ++num;
        }
        return num;
    }

    public static IEnumerable<TResult> Select<TSource, TResult>(
        this IEnumerable<TSource> source,
        Func<TSource, TResult> selector
    )
    {
        // State -2 marks an iterator not yet handed out by GetEnumerator; nothing is read from
        // source until MoveNext runs.
        return ((IEnumerable<TResult>)new SequenceExtensions.SelectIterator<TSource, TResult>(-2)
        {
            Source = source,
            Selector = selector
        });
    }

    public static List<T> ToList<T>(this IEnumerable<T> source)
    {
        List<T> objList = new List<T>();
        foreach (T obj in source)
            objList.Add(obj);
        return objList;
    }

    public static T FirstOr<T>(
        this IEnumerable<T> source, 
        T default_value
    )
    {
        // An empty source yields default_value; otherwise the first element is returned even when
        // it is null.
        using (IEnumerator<T> enumerator = source.GetEnumerator())
            return !enumerator.MoveNext() ? default_value : enumerator.Current;
    }

    public static T FirstOrDefault<T>(this IEnumerable<T> source)
    {
        using (IEnumerator<T> enumerator = source.GetEnumerator())
            return !enumerator.MoveNext() ? default(T) : enumerator.Current;
    }

    public static T FirstOrDefaultWhere<T>(
        this IEnumerable<T> source, 
        Func<T, bool> predicate
    )
    {
        foreach (T obj in source)
        {
            if (!predicate(obj))
                continue;
            T obj2 = obj;
            return obj2;
        }
        return default(T);
    }

    public static IEnumerable<T> Distinct<T>(this IEnumerable<T> source)
    {
        List<T> objList = new List<T>();
        foreach (T obj in source)
        {
            // List.Contains compares with EqualityComparer<T>.Default, so the first occurrence of
            // each value is kept in order: 3,1,3,2 gives 3,1,2.
            if (objList.Contains(obj))
                continue;
            objList.Add(obj);
        }
        return (IEnumerable<T>)objList;
    }

    public static bool None<T>(this IEnumerable<T> seq)
    {
         // With only this file's using directives, Any resolves to this class's Any, so at most
         // one element is read.
         return !((IEnumerable<T>)seq).Any();
    }

    public static bool SequenceEqual<T>(this IEnumerable<T> first, IEnumerable<T> second)
    {
        return ((IEnumerable<T>)first).SequenceEqualUsing<T>(second, (IEqualityComparer<T>)null);
    }

    public static bool SequenceEqualUsing<T>(
        this IEnumerable<T> first, 
        IEnumerable<T> second, 
        IEqualityComparer<T> comparer
    )
    {
        // A null comparer falls back to EqualityComparer<T>.Default, which is what SequenceEqual
        // relies on.
        if (comparer == null) comparer = EqualityComparer<T>.Default;
        if (first == null) throw new ArgumentNullException("first");
        if (second == null) throw new ArgumentNullException("second");
        using (IEnumerator<T> enumerator1 = first.GetEnumerator())
        {
            IEnumerator<T> enumerator2 = second.GetEnumerator();
            try
            {
                while (enumerator1.MoveNext())
                {
                    // Second is advanced in step with first; running out early or an unequal pair
                    // ends with false, so [1,2] against [1] fails on the second step.
                    if (!enumerator2.MoveNext() || !comparer.Equals(enumerator1.Current, enumerator2.Current)) return false;
                }
                // Once first is exhausted, any element left in second means the lengths differ:
                // [1] against [1,2] gives false.
                if (enumerator2.MoveNext()) return false;
            }
            finally
            {
                // The finally disposes the second enumerator on every exit, including the early
                // false returns.
                if (enumerator2 != null) enumerator2.Dispose();
            }
        }
        return true;
    }

    public static List<T> Take<T>(this IEnumerable<T> source, int count)
    {
        List<T> objList = new List<T>();
        foreach (T obj in source)
        {
            // The limit is checked before adding, so one element past the limit is read but not
            // kept; count 0 still reads one element, and a negative count never matches, so every
            // element is copied.
            if (objList.Count == count)
                break;
            objList.Add(obj);
        }
        return objList;
    }

    private sealed partial class SelectIterator<T0, T1> : IEnumerable<T1>, IEnumerable, IEnumerator<T1>, IDisposable, IEnumerator
    {
        /// <summary>
        /// MoveNext uses these states: -2 fresh from Select, 0 handed out but not started, -3 while
        /// the source enumerator is held, 1 paused after yielding, and -1 finished.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int state;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T1 current;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int initialThreadId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IEnumerable<T0> source;
        /// <summary>
        /// Select sets Source and Selector; GetEnumerator copies them into the private fields that
        /// the enumeration reads.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public IEnumerable<T0> Source;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Func<T0, T1> selector;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Func<T0, T1> Selector;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IEnumerator<T0> sourceEnumerator;

        [DebuggerHidden]
        public SelectIterator(int state)
        {
            this.state = state;
            // The creating thread is recorded so that only this thread may reuse the instance as
            // its own enumerator.
            this.initialThreadId = Environment.CurrentManagedThreadId;
        }

        bool IEnumerator.MoveNext()
        {
            bool flag;
            // Any exception from the source or the selector disposes this iterator through
            // IDisposable before it is rethrown.
            try
            {
                switch (this.state)
                {
                    // On the first call the source enumerator is opened; the state is -1 while
                    // GetEnumerator runs and -3 once the enumerator is held.
                    case 0:
                        this.state = -1;
                        this.sourceEnumerator = this.source.GetEnumerator();
                        this.state = -3;
                        break;
                    case 1:
                        this.state = -3;
                        break;
                    // States -2, -1 and -3 end here, so an iterator that has finished or never
                    // started keeps returning false.
                    default:
                        return false;
                }
                if (this.sourceEnumerator.MoveNext())
                {
                    // The selector runs once for each advance, only when the caller asks for the
                    // next item.
                    this.current = this.selector(this.sourceEnumerator.Current);
                    this.state = 1;
                    flag = true;
                }
                else
                {
                    // At the end of the source the enumerator is disposed and dropped, and state
                    // -1 makes later calls return false.
                    this.ReleaseEnumerator();
                    this.sourceEnumerator = null;
                    flag = false;
                }
            }
            catch
            {
                ((IDisposable)this).Dispose();
                throw;
            }
            return flag;
        }

        private void ReleaseEnumerator()
        {
            this.state = -1;
            // The null check covers a release that happens before the source enumerator was
            // obtained.
            if (this.sourceEnumerator != null)
            {
                this.sourceEnumerator.Dispose();
            }
        }

        /// <summary>
        /// Returns the last projected value, which is default(T1) before the first successful
        /// MoveNext.
        /// </summary>
        T1 IEnumerator<T1>.Current
        {
            [DebuggerHidden]
            get { return this.current; }
        }

        /// <summary>
        /// Restarting is not supported; calling GetEnumerator again gives a fresh pass.
        /// </summary>
        [DebuggerHidden]
        void IEnumerator.Reset() { throw new NotSupportedException(); }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get { return this.current; }
        }

        [DebuggerHidden]
        IEnumerator<T1> IEnumerable<T1>.GetEnumerator()
        {
            SelectIterator<T0, T1> iterator;
            // The first GetEnumerator on the creating thread reuses this object, and later or
            // cross-thread calls get a new iterator in state 0, so each enumeration has its own
            // state and source enumerator.
            if (this.state == -2 && this.initialThreadId == Environment.CurrentManagedThreadId)
            {
                this.state = 0;
                iterator = this;
            }
            else
                iterator = new SelectIterator<T0, T1>(0);
            iterator.source = this.Source;
            iterator.selector = this.Selector;
            return (IEnumerator<T1>)iterator;
        }

        [DebuggerHidden]
        IEnumerator IEnumerable.GetEnumerator()
        {
                // Non-generic callers go through the same reuse logic as generic ones.
                return ((IEnumerable<T1>)this).GetEnumerator();
        }
    }
}
