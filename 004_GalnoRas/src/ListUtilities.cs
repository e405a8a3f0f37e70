/*
 * Wraps the list operations that the porting layer needs: growing capacity and sorting strings.
 */
using System.Collections.Generic;

[Metadata("Platform abstraction for List utilities. Manual porting by design.")]
internal static class ListUtilities
{
    public static void EnsureCapacity<T>(List<T> list, int capacity) {
      // Capacity is only ever raised, never lowered.
      if (list.Capacity >= capacity)
        return;
      list.Capacity = capacity;
    }

    public static void SortStrings(List<string> list) => list.Sort();
}
