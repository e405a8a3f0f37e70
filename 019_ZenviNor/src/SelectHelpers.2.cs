/*
 * Lazy projection helpers over the naa and tkm delegate types. Each one yields from its source, so
 * selectors run only while the result is enumerated, and they run again on every enumeration.
 */
using System.Collections.Generic;
using System.Linq;

#nullable disable
internal static partial class SelectHelpers
{
  public static IEnumerable<TResult> SelectItems<TSource, TResult>(this IEnumerable<TSource> source, naa<TSource, TResult> selector)
  {
    foreach (TSource item in source)
      yield return selector(item);
  }

  public static IEnumerable<T> FilterAll<T>(this IEnumerable<T> source)
  {
    return source.Where<T>(SelectHelpers.TruePredicates<T>.AlwaysTrue);
  }

  public static IEnumerable<TResult> SelectManyItems<TSource, TResult>(this IEnumerable<TSource> source, naa<TSource, IEnumerable<TResult>> selector)
  {
    foreach (TSource item in source)
    {
      foreach (TResult result in selector(item))
        yield return result;
    }
  }

  public static IEnumerable<TResult> SelectItemsWithIndex<TSource, TResult>(this IEnumerable<TSource> source, tkm<TSource, int, TResult> selector)
  {
    // The counter lives in the iterator's state, so each new enumeration starts again at zero.
    int index = 0;
    foreach (TSource item in source)
      yield return selector(item, index++);
  }

  private static class TruePredicates<T>
  {
    /// <summary>
    /// One cached predicate per T is shared by every FilterAll call, so FilterAll lets every item
    /// through.
    /// </summary>
    internal static readonly naa<T, bool> AlwaysTrue = (naa<T, bool>) (item => true);
  }
}
