/*
 * Small LINQ-style helpers over IEnumerable<T> that walk the source with foreach or a raw
 * enumerator. Where, Distinct, ToList and Take build a List<T> right away, while Select is a lazy
 * iterator that runs the selector again on every enumeration. The predicate tests stop at the
 * first hit, and SequenceEquals passes a null comparer to SequenceEqualsWith, which then uses the
 * default comparer.
 */
using System;
using System.Collections.Generic;

internal static class Enumerables
{
  public static bool None<T>(IEnumerable<T> source, Func<T, bool> predicate)
  {
    return !Enumerables.AnyMatch<T>(source, predicate);
  }

  public static bool Any<T>(IEnumerable<T> source)
  {
    // A single MoveNext is enough, so even an endless source returns at once, and the using block
    // disposes the enumerator.
    using (IEnumerator<T> enumerator = source.GetEnumerator())
    {
      if (enumerator.MoveNext())
        return true;
    }
    return false;
  }

  public static bool AnyMatch<T>(IEnumerable<T> source, Func<T, bool> predicate)
  {
    foreach (T obj in source)
    {
      if (predicate(obj))
        return true;
    }
    return false;
  }

  public static bool Contains<T>(IEnumerable<T> source, T value)
  {
    foreach (T obj in source)
    {
      // Equals is called on the element, so a null element of a reference type throws
      // NullReferenceException instead of matching.
      if (obj.Equals((object) value))
        return true;
    }
    return false;
  }

  public static IEnumerable<T> Where<T>(IEnumerable<T> source, Func<T, bool> predicate)
  {
    List<T> objList = new List<T>();
    foreach (T obj in source)
    {
      if (predicate(obj))
        objList.Add(obj);
    }
    return (IEnumerable<T>) objList;
  }

  public static int Count<T>(IEnumerable<T> source)
  {
    int num = 0;
    foreach (T obj in source)
      ++num;
    return num;
  }

  public static int CountWhere<T>(IEnumerable<T> source, Func<T, bool> predicate)
  {
    int num = 0;
    foreach (T obj in source)
    {
      if (predicate(obj))
      {
        // Checked, so more than int.MaxValue matches raise OverflowException instead of wrapping.
        checked { ++num; }
      }
    }
    return num;
  }

  /// <summary>
  /// Deferred: nothing runs until the result is enumerated, and each enumeration calls selector
  /// again for every item.
  /// </summary>
  public static IEnumerable<TResult> Select<TSource, TResult>(
    IEnumerable<TSource> source,
    Func<TSource, TResult> selector)
  {
    foreach (TSource item in source)
      yield return selector(item);
  }

  public static List<T> ToList<T>(IEnumerable<T> source)
  {
    List<T> objList = new List<T>();
    foreach (T obj in source)
      objList.Add(obj);
    return objList;
  }

  public static T FirstOrElse<T>(IEnumerable<T> source, T fallback)
  {
    IEnumerator<T> enumerator = source.GetEnumerator();
    return !enumerator.MoveNext() ? fallback : enumerator.Current;
  }

  public static T FirstOrDefault<T>(IEnumerable<T> source)
  {
    IEnumerator<T> enumerator = source.GetEnumerator();
    if (enumerator.MoveNext())
      return enumerator.Current;
    return default (T);
  }

  public static T FirstMatch<T>(IEnumerable<T> source, Func<T, bool> predicate)
  {
    foreach (T obj in source)
    {
      if (predicate(obj))
        return obj;
    }
    return default (T);
  }

  public static IEnumerable<T> Distinct<T>(IEnumerable<T> source)
  {
    List<T> objList = new List<T>();
    foreach (T obj in source)
    {
      // List.Contains uses default equality, so the first occurrence is kept in source order, and
      // each item rescans the list built so far.
      if (!objList.Contains(obj))
        objList.Add(obj);
    }
    return (IEnumerable<T>) objList;
  }

  public static bool IsEmpty<T>(IEnumerable<T> source) => !Enumerables.Any<T>(source);

  public static bool SequenceEquals<T>(IEnumerable<T> first, IEnumerable<T> second)
  {
    return Enumerables.SequenceEqualsWith<T>(first, second, (IEqualityComparer<T>) null);
  }

  public static bool SequenceEqualsWith<T>(IEnumerable<T> first, IEnumerable<T> second, IEqualityComparer<T> comparer)
  {
    if (comparer == null)
      comparer = EqualityComparer<T>.Default;
    if (first == null)
      throw new ArgumentNullException(StringTable.Lookup(678670704));
    if (second == null)
      throw new ArgumentNullException(StringTable.Lookup(678670669));
    using (IEnumerator<T> enumerator1 = first.GetEnumerator())
    {
      using (IEnumerator<T> enumerator2 = second.GetEnumerator())
      {
        // For [1,2] against [1,2,3], both items match and the loop ends, then the extra MoveNext
        // on the second finds 3 and returns false; [1,2,3] against [1,2] fails inside the loop.
        while (enumerator1.MoveNext())
        {
          if (!enumerator2.MoveNext() || !comparer.Equals(enumerator1.Current, enumerator2.Current))
            return false;
        }
        if (enumerator2.MoveNext())
          return false;
      }
    }
    return true;
  }

  public static List<T> Take<T>(IEnumerable<T> source, int count)
  {
    List<T> objList = new List<T>();
    foreach (T obj in source)
    {
      // The check runs after an element is fetched, so a count of 0 returns an empty list, and a
      // negative count never equals Count, so every element is copied.
      if (objList.Count == count)
        break;
      objList.Add(obj);
    }
    return objList;
  }
}
