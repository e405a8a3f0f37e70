/*
 * Provides LINQ-style helpers that take plain delegates. Every method here that returns a sequence
 * builds it eagerly in a List or array, except that CastTo may return its input as is. ParallelFor
 * is the only concurrent member. It gives one SharedState to a WorkItem for each index and queues
 * them on the thread pool. Each WorkItem records the first exception into that shared state and
 * sets its own event. ParallelFor waits on all the events before it rethrows.
 */
#pragma warning disable

using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

internal static class SequenceExtensions
{
  /// <summary>
  /// Null counts as zero items. Otherwise the whole sequence is walked, so the cost is linear even
  /// for collections that already know their count.
  /// </summary>
  public static int CountItems(IEnumerable source)
  {
    int num = 0;
    if (source != null)
    {
      IEnumerator enumerator = source.GetEnumerator();
      while (enumerator.MoveNext())
        ++num;
    }
    return num;
  }

  /// <summary>
  /// Returns default(TSource) for an empty sequence instead of throwing; only null input throws. A
  /// list is read by index, and anything else through a single MoveNext.
  /// </summary>
  public static TSource FirstElement<TSource>(IEnumerable<TSource> source)
  {
    if (source == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923749814));
    if (source is IList<TSource> objList)
    {
      if (objList.Count > 0)
        return objList[0];
    }
    else
    {
      using (IEnumerator<TSource> enumerator = source.GetEnumerator())
      {
        if (enumerator.MoveNext())
          return enumerator.Current;
      }
    }
    return default (TSource);
  }

  /// <summary>
  /// Items of both sequences are copied in order, each distinct item once.
  /// </summary>
  public static IEnumerable<T> Distinct<T>(IEnumerable<T> first, IEnumerable<T> second)
  {
    List<T> objList1 = new List<T>();
    foreach (T obj in first)
    {
      // IndexOf uses the default equality of T and scans the whole list, so each check is linear
      // in the number of items kept so far.
      if (objList1.IndexOf(obj) == -1)
      {
        objList1.Add(obj);
      }
    }
    foreach (T obj in second)
    {
      if (objList1.IndexOf(obj) == -1)
      {
        objList1.Add(obj);
      }
    }
    return (IEnumerable<T>) objList1;
  }

  /// <summary>
  /// Stops at the first item for which predicate returns true. An empty source gives false.
  /// </summary>
  public static bool AnyMatching<T>(IEnumerable<T> source, FilterPredicate<T> predicate)
  {
    foreach (T obj in source)
    {
      if (predicate(obj))
        return true;
    }
    return false;
  }

  public static List<T> ToList<T>(IEnumerable<T> source)
  {
    List<T> objList = new List<T>();
    foreach (T obj in source)
      objList.Add(obj);
    return objList;
  }

  public static T[] ToArray<T>(IEnumerable<T> source)
  {
    // The source is enumerated twice, once to count and once to fill, so it must yield the same
    // items both times. For example, three items give a three-slot array filled at indexes 0, 1
    // and 2.
    T[] array = new T[SequenceExtensions.CountItems((IEnumerable) source)];
    int index = 0;
    foreach (T obj in source)
      array[index++] = obj;
    return array;
  }

  /// <summary>
  /// Queues one thread-pool item per index and blocks until all have signalled. An empty range
  /// returns at once. The first exception thrown by body is rethrown after all items finish.
  /// </summary>
  public static void ParallelFor(int fromInclusive, int toExclusive, ValueHandler<int> body)
  {
    if (body == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923749793));
    SequenceExtensions.SharedState sharedState = new SequenceExtensions.SharedState();
    sharedState.Handler = body;
    List<ManualResetEvent> manualResetEventList = new List<ManualResetEvent>();
    int num = fromInclusive;
    while (num < toExclusive)
    {
      SequenceExtensions.WorkItem workItem = new SequenceExtensions.WorkItem();
      workItem.State = sharedState;
      workItem.DoneEvent = new ManualResetEvent(false);
      // The index is boxed into the callback state and unboxed in Execute. All items share one
      // SharedState, so Handler and Failure are common to them.
      ThreadPool.QueueUserWorkItem(new WaitCallback(workItem.Execute), (object) num);
      manualResetEventList.Add(workItem.DoneEvent);
      checked { ++num; }
    }
    // Each event is closed right after its own wait has returned. Waiting in queue order still
    // finishes only after every item has signalled.
    foreach (WaitHandle waitHandle in manualResetEventList)
    {
      waitHandle.WaitOne();
      waitHandle.Close();
    }
    // Failure holds the first exception recorded by any item. Rethrowing it with throw replaces
    // its original stack trace.
    if (sharedState.Failure != null)
      throw sharedState.Failure;
  }

  public static void ForEachInvoke<T>(IEnumerable<T> source, ValueHandler<T> action)
  {
    foreach (T obj in source)
    {
      // A null action still walks the whole source but calls nothing.
      if (action != null)
        action(obj);
    }
  }

  public static IEnumerable<TResult> SelectResults<TResult, TInit>(
    IEnumerable<TInit> source,
    ValueConverter<TResult, TInit> converter)
  {
    // converter runs once per item, when this method is called rather than when the result is
    // later enumerated.
    List<TResult> objList = new List<TResult>();
    foreach (TInit arg in source)
      objList.Add(converter(arg));
    return (IEnumerable<TResult>) objList;
  }

  public static int Sum<T>(IEnumerable<T> source, Projector<int, T> selector)
  {
    if (source == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923749852));
    if (selector == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923749847));
    int num1 = 0;
    // The checked addition throws OverflowException instead of wrapping when the total leaves the
    // int range. For example, int.MaxValue plus 1 throws.
    foreach (T obj in source)
      num1 = checked (num1 + selector(obj));
    return num1;
  }

  public static long Sum<T>(IEnumerable<T> source, Projector<long, T> selector)
  {
    if (source == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923749826));
    if (selector == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923749885));
    long num1 = 0;
    // The same overflow rule applies here, at the range of long.
    foreach (T obj in source)
      num1 = checked (num1 + selector(obj));
    return num1;
  }

  public static double Sum<T>(IEnumerable<T> source, Projector<double, T> selector)
  {
    if (source == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923749880));
    if (selector == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923749859));
    double num = 0.0;
    // There is no checked block here. A double sum that overflows becomes infinity instead of
    // throwing.
    foreach (T obj in source)
      num += selector(obj);
    return num;
  }

  public static IEnumerable<TResult> CastTo<TResult>(IEnumerable source)
  {
    if (source == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923749406));
    // A source that already is IEnumerable<TResult> is returned as the same object, not copied.
    // Otherwise each item is cast, and an item of the wrong type throws InvalidCastException.
    if (source is IEnumerable<TResult> enumerable)
      return enumerable;
    List<TResult> objList = new List<TResult>();
    foreach (object obj in source)
      objList.Add((TResult) obj);
    return (IEnumerable<TResult>) objList;
  }

  public static IEnumerable<T> SkipItems<T>(IEnumerable<T> source, int count)
  {
    int num = 0;
    List<T> objList = new List<T>();
    foreach (T obj in source)
    {
      // A count of zero or below keeps every item. With count 2 over a, b, c, d, the result is c,
      // d.
      if (num >= count)
        objList.Add(obj);
      checked { ++num; }
    }
    return (IEnumerable<T>) objList;
  }

  /// <summary>
  /// Items from index start onward are collected until count of them are held. For start 2, count 3
  /// over 0..9 the result is 2,3,4. A count of 0 takes nothing; a negative count never matches and
  /// takes the whole tail.
  /// </summary>
  public static IEnumerable<T> TakeRange<T>(IEnumerable<T> source, int count, int start)
  {
    int num = 0;
    List<T> objList = new List<T>();
    if (count == 0)
      return (IEnumerable<T>) objList;
    foreach (T obj in source)
    {
      if (num >= start)
        objList.Add(obj);
      if (objList.Count == count)
        break;
      checked { ++num; }
    }
    return (IEnumerable<T>) objList;
  }

  /// <summary>
  /// Fills an array with start, start + 1 and so on. For example, start 3 with count 4 gives 3, 4,
  /// 5, 6. A count of 0 or a negative start throws ArgumentException.
  /// </summary>
  public static IEnumerable<int> Range(int start, int count)
  {
    int[] numArray = new int[count];
    if (count < 1)
      throw new ArgumentException(ResourceStrings2.GetString(-923418654));
    if (start < 0)
      throw new ArgumentException(ResourceStrings2.GetString(-923418674));
    int index = 0;
    while (index < count)
    {
      numArray[index] = start + index;
      checked { ++index; }
    }
    return (IEnumerable<int>) numArray;
  }

  /// <summary>
  /// Value i is start + i * step, so start 10, count 3, step 5 gives 10, 15, 20. A negative step
  /// can yield values below zero, even though start itself must not be negative.
  /// </summary>
  public static IEnumerable<int> RangeWithStep(int start, int count, int step)
  {
    int[] numArray = new int[count];
    if (count < 1)
      throw new ArgumentException(ResourceStrings2.GetString(-923418654));
    if (start < 0)
      throw new ArgumentException(ResourceStrings2.GetString(-923418674));
    int index = 0;
    while (index < count)
    {
      numArray[index] = start + index * step;
      checked { ++index; }
    }
    return (IEnumerable<int>) numArray;
  }

  public static IEnumerable<TSource> DistinctWithComparer<TSource>(
    IEnumerable<TSource> source,
    IEqualityComparer<TSource> comparer)
  {
    // The dictionary works as a set under comparer, and only its keys matter. A null comparer
    // falls back to the default equality of TSource, and a null item throws ArgumentNullException
    // from Add.
    Dictionary<TSource, string> dictionary = new Dictionary<TSource, string>((IEqualityComparer<TSource>) comparer);
    foreach (TSource key in source)
    {
      if (!dictionary.ContainsKey(key))
        dictionary.Add(key, string.Empty);
    }
    TSource[] array = new TSource[dictionary.Keys.Count];
    dictionary.Keys.CopyTo(array, 0);
    return (IEnumerable<TSource>) array;
  }

  /// <summary>
  /// Compares the runtime type exactly, so an instance of a derived type gives false.
  /// </summary>
  private static bool HasExactType<T>(T value, System.Type type) => value.GetType() == type;

  private static IEnumerable<TResult> SelectMany<TSource, TCollection, TResult>(
    IEnumerable<TSource> source,
    Combiner3<TSource, int, IEnumerable<TCollection>> collectionSelector,
    Combiner3<TSource, TCollection, TResult> resultSelector)
  {
    // index counts source items from 0 and is passed with each item to collectionSelector.
    // resultSelector then pairs every inner result with its source item. The checked block makes
    // an index overflow throw.
    int index = 0;
    List<TResult> objList = new List<TResult>();
    checked
    {
      foreach (TSource item in source)
      {
        foreach (TCollection collection in collectionSelector(item, index++))
          objList.Add(resultSelector(item, collection));
      }
      return (IEnumerable<TResult>) objList;
    }
  }

  private sealed class WorkItem
  {
    public ManualResetEvent DoneEvent;
    public SequenceExtensions.SharedState State;

    /// <summary>
    /// The boxed index is unboxed and the event set on the pool thread. If Handler throws, the
    /// first exception is kept for ParallelFor and the event is still set.
    /// </summary>
    internal void Execute(object value)
    {
      try
      {
        this.State.Handler(checked ((int) value));
      }
      catch (Exception ex)
      {
        // CompareExchange stores ex only while Failure is still null, so a later failure on
        // another thread cannot overwrite the one stored first.
        Interlocked.CompareExchange(ref this.State.Failure, ex, null);
      }
      finally
      {
        this.DoneEvent.Set();
      }
    }
  }

  private sealed class SelectorWrapper<T0, T1>
  {
    public Converter3<T0, IEnumerable<T1>> Selector;

    /// <summary>
    /// Adapts a one-argument selector to an (item, index) shape by ignoring the index.
    /// </summary>
    internal IEnumerable<T1> SelectSequence(T0 item, int index) => this.Selector(item);
  }

  [Serializable]
  private sealed class CombinerHolder<T0, T1>
  {
    /// <summary>
    /// This field is static per pair of type arguments, so each T0, T1 combination has its own
    /// cached delegate.
    /// </summary>
    public static Combiner3<T0, T1, T1> CachedCombiner;
    public static readonly SequenceExtensions.CombinerHolder<T0, T1> Instance = new SequenceExtensions.CombinerHolder<T0, T1>();

    /// <summary>
    /// Returns its second argument unchanged and ignores the first.
    /// </summary>
    internal T1 PassThrough(T0 item, T1 value) => value;
  }

  /// <summary>
  /// One instance is shared by every WorkItem of a single ParallelFor call.
  /// </summary>
  private sealed class SharedState
  {
    public ValueHandler<int> Handler;
    public Exception Failure;
  }
}
