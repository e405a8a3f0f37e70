/*
 * Compares two lists in order, element by element, with Equals. The same reference, including two
 * nulls, counts as equal, and a single null or differing counts does not.
 */
using System.Collections.Generic;

internal static class ListEquality
{
  public static bool AreListsEqual<T>(List<T> a, List<T> b)
  {
    if ((object) a == (object) b)
      return true;
    if (a == null || b == null || a.Count != b.Count)
      return false;
    for (int index = 0; index < a.Count; ++index)
    {
      if (!a[index].Equals((object) b[index]))
        return false;
    }
    return true;
  }
}
