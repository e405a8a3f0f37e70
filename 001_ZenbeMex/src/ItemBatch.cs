/*
 * Holds a marked flag, a count and pending TextRunBuilder2 items.
 */
using System.Collections.Generic;

internal sealed class ItemBatch : BaseItem
{
  internal bool isMarked;
  internal int count;
  internal readonly List<TextRunBuilder2> pendingItems = new List<TextRunBuilder2>();
}
