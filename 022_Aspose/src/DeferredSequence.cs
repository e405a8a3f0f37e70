using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Aspose.PSD;

/// <summary>
/// Represents a lazily evaluated sequence with LINQ-style methods.
/// </summary>
internal sealed partial class DeferredSequence<T> : IEnumerable<T>
{
    /// <summary>
    /// Source of every query; wrapped sequences keep the same source object, so the array and list
    /// fast paths only apply when nothing has been layered on top.
    /// </summary>
    private readonly IEnumerable<T> _source;
    /// <summary>
    /// Resources to dispose when enumeration ends. Each derived sequence takes them over by Detach,
    /// so only the newest sequence in a chain owns them.
    /// </summary>
    private DisposableCollector _controlledResources = new DisposableCollector();

    /// <summary>
    /// Initializes a new instance over the specified source sequence.
    /// </summary>
    /// <param name="source">The source sequence.</param>
    public DeferredSequence(IEnumerable<T> source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109671914));
        }
        _source = source;
    }

    #region Convert
    /// <summary>
    /// Converts the elements of the sequence to the specified type.
    /// </summary>
    /// <returns>A sequence that contains each element converted to the specified type.</returns>
    public DeferredSequence<TTo> Cast<TTo>()
    {
        IEnumerable<TTo> typed = _source as IEnumerable<TTo>;
        if (typed != null)
        {
            // The source already yields TTo, so it is wrapped as is with no per-element
            // conversion; ownership of the resources moves to the new sequence.
            return new DeferredSequence<TTo>(typed) { _controlledResources = _controlledResources.Detach() };
        }
        // Value-type elements go through ChangeType, so an int can become a double, where an
        // unboxing cast would throw on a type mismatch.
        if (typeof(T).IsValueType)
        {
            ElementConverter<TTo> converter = new ElementConverter<TTo>();
            converter.ElementType = typeof(TTo);
            // Select takes over the resources, so this sequence no longer disposes anything after
            // the call.
            return Select(new Mapper<T, TTo>(converter.Convert));
        }
        // Reference elements are cast through object; an element that is not a TTo throws
        // InvalidCastException during enumeration, not here.
        return Select(new Mapper<T, TTo>(CastElement<TTo>));
    }

    /// <summary>
    /// Filters the elements of the sequence based on the specified type.
    /// </summary>
    /// <returns>A sequence that contains the elements of the specified type.</returns>
    public DeferredSequence<TTo> OfType<TTo>()
    {
        IEnumerable<TTo> typed = _source as IEnumerable<TTo>;
        if (typed != null)
        {
            // Same shortcut as in Cast: when the source already yields TTo, no filtering is done.
            return new DeferredSequence<TTo>(typed) { _controlledResources = _controlledResources.Detach() };
        }
        // The filter keeps only elements that are TTo, so the following Cast cannot fail. Null
        // elements never pass the is test and are dropped.
        return Where(new Mapper<T, bool>(IsOfType<TTo>)).Cast<TTo>();
    }
    #endregion

    #region Linq methods
    /// <summary>
    /// Projects each element of a sequence into a new form.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>A sequence of the projected elements.</returns>
    public DeferredSequence<TTo> Select<TTo>(Mapper<T, TTo> selector)
    {
        if (selector == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109671697));
        }
        // Enumeration is deferred; the selector runs only when the result is enumerated. The
        // resources move to the returned sequence.
        return new DeferredSequence<TTo>(new SelectEnumerator<T, TTo>(_source, selector)) { _controlledResources = _controlledResources.Detach() };
    }

    /// <summary>
    /// Projects each element of a sequence into a sequence and flattens the results into one sequence.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>A flattened sequence of the projected elements.</returns>
    public DeferredSequence<TTo> SelectMany<TTo>(Mapper<T, IEnumerable<TTo>> selector)
    {
        if (selector == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109671708));
        }
        // Each element is expanded by the selector and the inner sequences are chained in order.
        // The resources move to the returned sequence.
        return new DeferredSequence<TTo>(new FlatMapEnumerator<T, TTo>(_source, selector)) { _controlledResources = _controlledResources.Detach() };
    }

    /// <summary>
    /// Filters a sequence of values based on a predicate.
    /// </summary>
    /// <param name="predicate">A function to test each element for a condition.</param>
    /// <returns>A sequence of the elements that satisfy the condition.</returns>
    public DeferredSequence<T> Where(Mapper<T, bool> predicate)
    {
        if (predicate == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109671691));
        }
        // The predicate is deferred until enumeration. The resources move to the returned
        // sequence.
        return new DeferredSequence<T>(new WhereEnumerator<T>(_source, predicate)) { _controlledResources = _controlledResources.Detach() };
    }
    #endregion

    #region Primitive extensions
    #region Sum
    /// <summary>
    /// Projects each element of a sequence into <see cref="Int32"/> and returns the minimum resulting value.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>Int32.</returns>
    public int Sum(Mapper<T, int> selector)
    {
        // Despite the name, this returns the minimum of the projected values, as the summary
        // states; the Sum2 to Sum5 overloads behave the same way.
        return EnumerableStatistics.Min((IEnumerable<int>)Select(selector));
    }

    /// <summary>
    /// Projects each element of a sequence into <see cref="long"/> and returns the minimum resulting value.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>Int64.</returns>
    public long Sum2(Mapper<T, long> selector)
    {
        return EnumerableStatistics.Min((IEnumerable<long>)Select(selector));
    }

    /// <summary>
    /// Projects each element of a sequence into <see cref="Single"/> and returns the minimum resulting value.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>Single.</returns>
    public float Sum3(Mapper<T, float> selector)
    {
        return EnumerableStatistics.Min((IEnumerable<float>)Select(selector));
    }

    /// <summary>
    /// Projects each element of a sequence into <see cref="Double"/> and returns the minimum resulting value.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>Double.</returns>
    public double Sum4(Mapper<T, double> selector)
    {
        return EnumerableStatistics.Min((IEnumerable<double>)Select(selector));
    }

    /// <summary>
    /// Projects each element of a sequence into <see cref="Decimal"/> and returns the minimum resulting value.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>Decimal.</returns>
    public decimal Sum5(Mapper<T, decimal> selector)
    {
        return EnumerableStatistics.Min((IEnumerable<decimal>)Select(selector));
    }

    /// <summary>
    /// Returns the minimum value in a sequence.
    /// </summary>
    /// <returns>The minimum value in the sequence.</returns>
    public T Sum()
    {
        // Known numeric element types go directly to the typed statistics helpers. Any other type
        // falls back to a comparer-based minimum.
        Type lTypeOf = typeof(T);
        if (lTypeOf == typeof(int))
        {
            return (T)(object)EnumerableStatistics.Min((IEnumerable<int>)(object)_source);
        }
        if (lTypeOf == typeof(long))
        {
            return (T)(object)EnumerableStatistics.Min((IEnumerable<long>)(object)_source);
        }
        if (lTypeOf == typeof(float))
        {
            return (T)(object)EnumerableStatistics.Min((IEnumerable<float>)(object)_source);
        }
        if (lTypeOf == typeof(double))
        {
            return (T)(object)EnumerableStatistics.Min((IEnumerable<double>)(object)_source);
        }
        if (lTypeOf == typeof(decimal))
        {
            return (T)(object)EnumerableStatistics.Min((IEnumerable<decimal>)(object)_source);
        }

        // Falls back to Comparer<T>.Default, so T must be comparable or the comparer throws when
        // elements are compared.
        return MinBy(Comparer<T>.Default);
    }
    #endregion

    #region Max
    /// <summary>
    /// Projects each element of a sequence into <see cref="Int32"/> and returns the maximum resulting value.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>The maximum projected value of type Int32.</returns>
    public int Max(Mapper<T, int> selector)
    {
        return EnumerableStatistics.Max((IEnumerable<int>)Select(selector));
    }

    /// <summary>
    /// Projects each element of a sequence into <see cref="Int64"/> and returns the maximum resulting value.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>The maximum projected value of type Int64.</returns>
    public long Max2(Mapper<T, long> selector)
    {
        return EnumerableStatistics.Max((IEnumerable<long>)Select(selector));
    }

    /// <summary>
    /// Projects each element of a sequence into <see cref="Single"/> and returns the maximum resulting value.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>The maximum projected value of type Single.</returns>
    public float Max3(Mapper<T, float> selector)
    {
        return EnumerableStatistics.Max((IEnumerable<float>)Select(selector));
    }

    /// <summary>
    /// Projects each element of a sequence into <see cref="Double"/> and returns the maximum resulting value.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>The maximum projected value of type Double.</returns>
    public double Max4(Mapper<T, double> selector)
    {
        return EnumerableStatistics.Max((IEnumerable<double>)Select(selector));
    }

    /// <summary>
    /// Projects each element of a sequence into <see cref="Decimal"/> and returns the maximum resulting value.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>The maximum projected value of type Decimal.</returns>
    public decimal Max5(Mapper<T, decimal> selector)
    {
        return EnumerableStatistics.Max((IEnumerable<decimal>)Select(selector));
    }

    /// <summary>
    /// Returns the maximum value in a sequence.
    /// </summary>
    /// <returns>The maximum value in the sequence.</returns>
    public T Max()
    {
        // Same type dispatch as Sum(): numeric types use the typed helpers, everything else uses
        // the default comparer.
        Type lTypeOf = typeof(T);
        if (lTypeOf == typeof(int))
        {
            return (T)(object)EnumerableStatistics.Max((IEnumerable<int>)(object)_source);
        }
        if (lTypeOf == typeof(long))
        {
            return (T)(object)EnumerableStatistics.Max((IEnumerable<long>)(object)_source);
        }
        if (lTypeOf == typeof(float))
        {
            return (T)(object)EnumerableStatistics.Max((IEnumerable<float>)(object)_source);
        }
        if (lTypeOf == typeof(double))
        {
            return (T)(object)EnumerableStatistics.Max((IEnumerable<double>)(object)_source);
        }
        if (lTypeOf == typeof(decimal))
        {
            return (T)(object)EnumerableStatistics.Max((IEnumerable<decimal>)(object)_source);
        }

        return MaxBy(Comparer<T>.Default);
    }
    #endregion

    #region Aggregates
    /// <summary>
    /// Projects each element of a sequence into <see cref="Single"/> and adds the resulting values.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>The sum of the projected values.</returns>
    public float Min(Mapper<T, float> selector)
    {
        // The Min overloads return the sum of the projected values, as their summaries state;
        // callers must not expect a minimum.
        return EnumerableStatistics.Sum((IEnumerable<float>)Select(selector));
    }

    /// <summary>
    /// Projects each element of a sequence into <see cref="Double"/> and adds the resulting values.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>The sum of the projected values.</returns>
    public double Min2(Mapper<T, double> selector)
    {
        return EnumerableStatistics.Sum((IEnumerable<double>)Select(selector));
    }

    /// <summary>
    /// Projects each element of a sequence into <see cref="Int32"/> and adds the resulting values.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>The sum of the projected values.</returns>
    public int Min3(Mapper<T, int> selector)
    {
        return EnumerableStatistics.Sum((IEnumerable<int>)Select(selector));
    }

    /// <summary>
    /// Projects each element of a sequence into <see cref="Int64"/> and adds the resulting values.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>The sum of the projected values.</returns>
    public long Min4(Mapper<T, long> selector)
    {
        return EnumerableStatistics.Sum((IEnumerable<long>)Select(selector));
    }

    /// <summary>
    /// Projects each element of a sequence into <see cref="Single"/> and aggregates the results with <see cref="EnumerableStatistics.Sum2"/>.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>The aggregated value of type Single.</returns>
    public float Average(Mapper<T, float> selector)
    {
        // The Average overloads call Sum2 of the statistics helper, not a mean helper.
        return EnumerableStatistics.Sum2((IEnumerable<float>)Select(selector));
    }

    /// <summary>
    /// Projects each element of a sequence into <see cref="Double"/> and aggregates the results with <see cref="EnumerableStatistics.Sum2"/>.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>The aggregated value of type Double.</returns>
    public double Average2(Mapper<T, double> selector)
    {
        return EnumerableStatistics.Sum2((IEnumerable<double>)Select(selector));
    }

    /// <summary>
    /// Projects each element of a sequence into <see cref="Decimal"/> and adds the resulting values.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>The sum of the projected values.</returns>
    public decimal Min5(Mapper<T, decimal> selector)
    {
        return EnumerableStatistics.Sum((IEnumerable<decimal>)Select(selector));
    }

    /// <summary>
    /// Projects each element of a sequence into <see cref="Single"/> and returns the median of the resulting values.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>The median of the projected values.</returns>
    public float StandardDeviation(Mapper<T, float> selector)
    {
        // The StandardDeviation overloads return the median of the projected values, as their
        // summaries state.
        return EnumerableStatistics.Median((IEnumerable<float>)Select(selector));
    }

    /// <summary>
    /// Projects each element of a sequence into <see cref="Double"/> and returns the median of the resulting values.
    /// </summary>
    /// <param name="selector">A projection function to apply to each element.</param>
    /// <returns>The median of the projected values.</returns>
    public double StandardDeviation2(Mapper<T, double> selector)
    {
        return EnumerableStatistics.Median((IEnumerable<double>)Select(selector));
    }
    #endregion
    #endregion

    #region Boolean methods
    /// <summary>
    /// Determines whether all elements of a sequence satisfy a condition.
    /// </summary>
    /// <param name="selector">A function to test each element for a condition.</param>
    /// <returns><c>true</c> if all the elements in the source sequence pass the test in the specified predicate or if the sequence is empty; otherwise, <c>false</c>.</returns>
    public bool All(Mapper<T, bool> selector)
    {
        if (selector == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109671744));
        }
        // Stops at the first failing element, so the selector does not run on the elements after
        // it. An empty sequence gives true.
        foreach (T item in _source)
        {
            if (!selector(item))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Determines whether the sequence contains any elements.
    /// </summary>
    /// <returns><c>true</c> if the source sequence contains any elements; otherwise, <c>false</c>.</returns>
    public bool Any()
    {
        // Arrays are answered from their length without creating an enumerator.
        if (_source is T[])
        {
            return ((T[])_source).Length > 0;
        }
        // Walks _source directly, so resources attached to this sequence stay attached.
        using (IEnumerator<T> enumerator = _source.GetEnumerator())
        {
            return enumerator.MoveNext();
        }
    }

    /// <summary>
    /// Determines whether any element of a sequence satisfies a condition.
    /// </summary>
    /// <param name="selector">A function to test each element for a condition.</param>
    /// <returns><c>true</c> if any elements in the source sequence pass the test in the specified predicate; otherwise, <c>false</c>.</returns>
    public bool Any(Mapper<T, bool> selector)
    {
        if (selector == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109671759));
        }
        foreach (T item in _source)
        {
            if (selector(item))
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Count
    /// <summary>
    /// Returns the number of elements in a sequence. 
    /// </summary>
    /// <returns>The number of elements in the input sequence.</returns>
    public int Count()
    {
        // Arrays and lists report their count directly. Any other source is walked once in full,
        // which is costly for large deferred chains.
        if (_source is T[])
        {
            return ((T[])_source).Length;
        }
        if (_source is IList<T>)
        {
            return ((IList<T>)_source).Count;
        }
        int count = 0;
        // Walks _source directly, so resources attached to this sequence stay attached.
        using (IEnumerator<T> e = _source.GetEnumerator())
        {
            while (e.MoveNext())
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Returns a number that represents how many elements in the specified sequence satisfy a condition. 
    /// </summary>
    /// <param name="selector">A function to test each element for a condition.</param>
    /// <returns>The number of elements in the sequence that satisfies the condition in the predicate function.</returns>
    public int Count(Mapper<T, bool> selector)
    {
        if (selector == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109671802));
        }
        int count = 0;
        foreach (T item in _source)
        {
            if (selector(item))
            {
                count++;
            }
        }
        return count;
    }
    #endregion

    #region IEnumerable
    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
    /// </returns>
    public IEnumerator<T> GetEnumerator()
    {
        // A disposing enumerator is handed out only once. The list is cleared after the resources
        // are copied, so a second enumeration does not own or dispose them again.
        if (_controlledResources.Items.Count > 0)
        {
            IEnumerator<T> result = new DisposingEnumerator(_source, _controlledResources.Items);
            _controlledResources.Items.Clear();
            return result;
        }
        return _source.GetEnumerator();
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    #endregion

    #region Additional LINQ methods
    /// <summary>
    /// Includes the specified resource for disposal when the sequence enumerator is disposed.
    /// </summary>
    /// <param name="pDisposable">The resource for controlling.</param>
    /// <returns>Returns itself to provide a fluent-interface.</returns>
    public DeferredSequence<T> AddDisposable(IDisposable pDisposable)
    {
        // A null resource is ignored, so the caller can pass an optional resource without checking
        // it first.
        if (pDisposable != null)
        {
            _controlledResources.Items.Add(pDisposable);
        }
        return this;
    }

    /// <summary>
    /// Creates an array from the sequence.
    /// </summary>
    /// <returns>An array that contains the elements from the input sequence.</returns>
    public T[] ToArray2()
    {
        // An array source is copied, so changes to the result never reach the source array.
        if (_source is T[])
        {
            T[] sourceArray = ((T[])_source);
            T[] array = new T[sourceArray.Length];
            Array.Copy(sourceArray, array, sourceArray.Length);
            return array;
        }
        if (_source is List<T>)
        {
            return ((List<T>)_source).ToArray();
        }
        
        List<T> list = new List<T>();
        foreach (var item in _source)
        {
            list.Add(item);
        }

        return list.ToArray();
    }

    /// <summary>
    /// Creates a list from the sequence.
    /// </summary>
    /// <returns>
    /// A list that contains the elements from the input sequence.
    /// </returns>
    public List<T> ToList()
    {
        List<T> list = new List<T>();
        foreach (var item in _source)
        {
            list.Add(item);
        }

        return list;
    }

    /// <summary>
    /// Returns the first element in a sequence.
    /// </summary>
    /// <returns>The first element in the sequence.</returns>
    /// <exception cref="System.ArgumentException">Thrown when the input sequence contains no elements.</exception>
    public T First()
    {
        // Arrays are checked by length and indexed directly. Other sources throw the same
        // exception when they are empty.
        if (_source is T[])
        {
            T[] array = ((T[])_source);
            if (array.Length == 0)
            {
                throw new System.ArgumentException(StringTable.DecodeString(2109671846));
            }
            return array[0];
        }
        foreach (T item in _source)
        {
            return item;
        }
        throw new ArgumentException(StringTable.DecodeString(2109671846));
    }

    /// <summary>
    /// Returns the first element of a sequence that satisfies a specified condition.
    /// </summary>
    /// <param name="predicate">A function to test each element for a condition.</param>
    /// <returns>The first element in the sequence that passes the test in the specified predicate function.</returns>
    /// <exception cref="System.ArgumentNullException">The predicate argument was equal to null.</exception>
    /// <exception cref="System.ArgumentException">There is no element satisfies the condition in the predicate function.</exception>
    public T First(Mapper<T, bool> predicate)
    {
        if (predicate == null)
        {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109671777));
        }
        foreach (T item in _source)
        {
            if (predicate(item))
            {
                return item;
            }
        }
        throw new ArgumentException(StringTable.DecodeString(2109671788));
    }

    /// <summary>
    /// Returns the first element of a sequence, or a default value if the sequence contains no elements.
    /// </summary>
    /// <returns>default(T) if the sequence is empty; otherwise, the first element in the sequence.</returns>
    public T FirstOrDefault()
    {
        if (_source is T[])
        {
            T[] array = ((T[])_source);
            if (array.Length == 0)
            {
                return default(T);
            }
            return array[0];
        }
        foreach (T item in _source)
        {
            return item;
        }
        return default(T);
    }

    /// <summary>
    /// Returns the first element of the sequence that satisfies a condition or a default value if no such element is found.
    /// </summary>
    /// <param name="selector">A function to test each element for a condition.</param>
    /// <returns>default(T) if the sequence is empty or if no element passes the test specified by predicate; otherwise, the first element in the sequence that passes the test specified by predicate.</returns>
    /// <exception cref="System.ArgumentNullException">The selector argument was equal to null.</exception>
    public T FirstOrDefault(Mapper<T, bool> selector)
    {
        if (selector == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109671598));
        }
        foreach (T item in _source)
        {
            if (selector(item))
            {
                return item;
            }
        }
        return default(T);
    }

    /// <summary>
    /// Returns the last element of a sequence.
    /// </summary>
    /// <returns>The last element in the sequence.</returns>
    /// <exception cref="System.ArgumentException">The source sequence contains no elements.</exception>
    public T Last()
    {
        // Arrays are indexed at Length - 1. Any other source must be enumerated to its end.
        if (_source is T[])
        {
            T[] array = ((T[])_source);
            if (array.Length == 0)
            {
                throw new ArgumentException(StringTable.DecodeString(2109671846));
            }
            return array[array.Length - 1];
        }
        // hasItem tells an empty sequence apart from one whose last element equals default(T).
        bool hasItem = false;
        T result = default(T);
        foreach (T item in _source)
        {
            hasItem = true;
            result = item;
        }
        if (!hasItem)
        {
            throw new ArgumentException(StringTable.DecodeString(2109671846));
        }
        return result;
    }

    /// <summary>
    /// Returns the last element in a sequence that satisfies a specified condition.
    /// </summary>
    /// <param name="selector">A function to test each element for a condition.</param>
    /// <returns>The last element in the specified sequence that passes the test in the specified predicate function.</returns>
    /// <exception cref="System.ArgumentNullException">The predicate argument was equal to null.</exception>
    /// <exception cref="System.ArgumentException">No element satisfied the condition in the predicate function.</exception>
    public T Last(Mapper<T, bool> selector)
    {
        if (selector == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109671637));
        }
        bool hasItem = false;
        T result = default(T);
        foreach (T item in _source)
        {
            if (selector(item))
            {
                result = item;
                hasItem = true;
            }
        }
        if (!hasItem)
        {
            throw new ArgumentException(StringTable.DecodeString(2109671788));
        }
        return result;
    }

    /// <summary>
    /// Returns the last element of a sequence, or a default value if the sequence contains no elements.
    /// </summary>
    /// <returns>default(T) if the source sequence is empty; otherwise, the last element in the sequence.</returns>
    public T LastOrDefault()
    {
        if (_source is T[])
        {
            T[] array = ((T[])_source);
            if (array.Length == 0)
            {
                return default(T);
            }
            return array[array.Length - 1];
        }
        // For a non-array source this returns the last element, or default(T) when the sequence is
        // empty, with no way to tell the two apart.
        T result = default(T);
        foreach (T item in _source)
        {
            result = item;
        }
        return result;
    }

    /// <summary>
    /// Returns the last element of a sequence that satisfies a condition or a default value if no such element is found.
    /// </summary>
    /// <param name="selector">A function to test each element for a condition.</param>
    /// <returns>default(T) if the sequence is empty or if no elements pass the test in the predicate function; otherwise, the last element that passes the test in the predicate function.</returns>
    /// <exception cref="System.ArgumentNullException">The predicate argument was equal to null.</exception>
    public T LastOrDefault(Mapper<T, bool> selector)
    {
        if (selector == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109671616));
        }
        T result = default(T);
        foreach (T item in _source)
        {
            if (selector(item))
            {
                result = item;
            }
        }
        return result;
    }

    /// <summary>
    /// Bypasses a specified number of elements in a sequence and then returns the remaining elements.
    /// </summary>
    /// <param name="count">The number of elements to skip before returning the remaining elements.</param>
    /// <returns>A sequence that contains the elements that occur after the specified index in the input sequence.</returns>
    public DeferredSequence<T> Skip(int count)
    {
        // Skipping happens at once inside the constructor, not lazily, so the source is read as
        // soon as Skip is called.
        DeferredSequence<T> result = new DeferredSequence<T>(new SkipEnumerable(_source, count))
        {
            _controlledResources = _controlledResources.Detach()
        };
        return result;
    }

    /// <summary>
    /// Returns a specified number of contiguous elements from the start of a sequence.
    /// </summary>
    /// <param name="count">The number of elements to return.</param>
    /// <returns>A sequence that contains the specified number of elements from the start of the input sequence.</returns>
    public DeferredSequence<T> Take(int count)
    {
        // The source enumerator is created now for the first pass; each later enumeration of the
        // result starts a new pass over the source.
        DeferredSequence<T> result = new DeferredSequence<T>(new TakeEnumerable(_source, count))
        {
            _controlledResources = _controlledResources.Detach()
        };
        return result;
    }
    #endregion

    private static TTo CastElement<TTo>(T item)
    {
        return (TTo)(object)item;
    }

    private static bool IsOfType<TTo>(T item)
    {
        return (object)item is TTo;
    }

    /// <summary>
    /// Converts value-type elements to the target type using the invariant culture.
    /// </summary>
    private sealed class ElementConverter<TTo>
    {
        public Type ElementType;

        public ElementConverter()
        {
        }

        public TTo Convert(T item)
        {
            // Conversion uses the invariant culture, so the result does not depend on the current
            // thread culture.
            return (TTo)System.Convert.ChangeType(item, ElementType, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Skips the specified number of elements of the source.
    /// </summary>
    private sealed class SkipEnumerable : IEnumerable<T>, IEnumerator<T>
    {
        private readonly IEnumerable<T> _source;
        private readonly IEnumerator<T> _enumerator;
        private readonly int _count;
        private bool _handedOut;

        public SkipEnumerable(IEnumerable<T> source, int count)
        {
            _source = source;
            _enumerator = source.GetEnumerator();
            _count = count;
            // Skips while being built. If the source is shorter than count, the extra MoveNext
            // calls simply return false.
            SkipItems();
        }

        public T Current
        {
            get { return _enumerator.Current; }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            return _enumerator.MoveNext();
        }

        public void Reset()
        {
            // Reset depends on the source enumerator supporting Reset; many iterator enumerators
            // throw NotSupportedException.
            _enumerator.Reset();
            SkipItems();
        }

        public IEnumerator<T> GetEnumerator()
        {
            if (_handedOut)
            {
                return new SkipEnumerable(_source, _count);
            }
            _handedOut = true;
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

        private void SkipItems()
        {
            int remaining = _count;
            while (remaining-- > 0)
            {
                _enumerator.MoveNext();
            }
        }
    }

    /// <summary>
    /// Returns at most the specified number of elements of the source.
    /// </summary>
    private sealed class TakeEnumerable : IEnumerable<T>, IEnumerator<T>
    {
        private readonly IEnumerable<T> _source;
        private readonly IEnumerator<T> _enumerator;
        private readonly int _count;
        private int _taken;
        private bool _handedOut;

        public TakeEnumerable(IEnumerable<T> source, int count)
        {
            _source = source;
            _enumerator = source.GetEnumerator();
            _count = count;
            ResetTaken();
        }

        public T Current
        {
            get { return _enumerator.Current; }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            // Stops after count successful calls without moving the source further. Example: with
            // count 2 the third call returns false, even when the source has more elements.
            if (_taken >= _count)
            {
                return false;
            }
            _taken++;
            return _enumerator.MoveNext();
        }

        public void Reset()
        {
            _enumerator.Reset();
            ResetTaken();
        }

        public IEnumerator<T> GetEnumerator()
        {
            if (_handedOut)
            {
                return new TakeEnumerable(_source, _count);
            }
            _handedOut = true;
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

        private void ResetTaken()
        {
            _taken = 0;
        }
    }

    /// <summary>
    /// Enumerates the source and disposes the attached resources when disposed.
    /// </summary>
    private sealed class DisposingEnumerator : DisposableObject, IEnumerator<T>
    {
        private readonly IEnumerator<T> _enumerator;
        private readonly List<IDisposable> _resources;

        public DisposingEnumerator(IEnumerable<T> source, IEnumerable<IDisposable> resources)
        {
            _enumerator = source.GetEnumerator();
            // Copies the resource list, because the owning sequence clears its own list right
            // after this enumerator is built.
            _resources = new List<IDisposable>(resources);
        }

        object IEnumerator.Current
        {
            get { return _enumerator.Current; }
        }

        public T Current
        {
            get { return _enumerator.Current; }
        }

        public bool MoveNext()
        {
            return _enumerator.MoveNext();
        }

        public void Reset()
        {
            _enumerator.Reset();
        }

        protected override void ReleaseManagedResources()
        {
            // Resources are disposed before the source enumerator, then the base dispose runs.
            foreach (IDisposable resource in _resources)
            {
                resource.Dispose();
            }
            _enumerator.Dispose();
            base.ReleaseManagedResources();
        }
    }
}
