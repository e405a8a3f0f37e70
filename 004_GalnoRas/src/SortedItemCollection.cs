/*
 * Holds change elements together with a position and page metrics. When built from a list, the
 * elements are sorted in place by two bubble-sort passes, first by left edge and then by a
 * vertical comparison, and that same list instance is stored.
 */
using System.Collections.Generic;

internal sealed class SortedItemCollection
{
    private List<ChangeElement> items;
    private int position;
    private IPageMetrics context;

    internal SortedItemCollection()
    {
      SetItems(new List<ChangeElement>());
      SetPosition(0);
    }

    /// <summary>
    /// The caller's list is sorted in place and kept, so the caller sees the new order and any
    /// later changes to it.
    /// </summary>
    internal SortedItemCollection(List<ChangeElement> items, int position, IPageMetrics context)
    {
      SetContext(context);
      SetPosition(position);
      SetItems(SortItems(items));
    }

    internal List<ChangeElement> GetItems()
    {
      return items;
    }

    internal void SetItems(List<ChangeElement> value)
    {
      items = value;
    }

    internal int GetPosition()
    {
      return position;
    }

    internal void SetPosition(int value)
    {
      position = value;
    }

    internal IPageMetrics GetContext()
    {
      return context;
    }

    internal void SetContext(IPageMetrics value)
    {
      context = value;
    }

    /// <summary>
    /// Inserting each element at index 0 reverses their order: prepending [a, b] to [c] gives [b,
    /// a, c].
    /// </summary>
    internal void PrependAll(List<ChangeElement> elements)
    {
      foreach (ChangeElement element in elements)
      {
        GetItems().Insert(0, element);
      }
    }

    /// <summary>
    /// Only positions are compared; the items and the context are ignored.
    /// </summary>
    internal bool HasSamePosition(SortedItemCollection other)
    {
      return GetPosition() == other.GetPosition();
    }

    /// <summary>
    /// The first pass orders by the top-left X; for example, X values 30, 10, 20 become 10, 20, 30.
    /// The second pass swaps neighbours when the left item's bottom-right Y is less than the right
    /// item's top. Pairs that do not meet that test keep the left-edge order from the first pass.
    /// </summary>
    private static List<ChangeElement> SortItems(List<ChangeElement> items)
    {
      int i; int j; int pass; int rowPass;
      for (pass = 0; pass < items.Count; pass++)
      {
        for (i = 0; i < items.Count - 1 - pass; i++)
        {
          if (items[i].GetBounds().GetTopLeft().GetX() > items[i + 1].GetBounds().GetTopLeft().GetX())
          {
            ChangeElement swap = items[i];
            items[i] = items[i + 1];
            items[i + 1] = swap;
          }
        }
      }
      for (rowPass = 0; rowPass < items.Count; rowPass++)
      {
        for (j = 0; j < items.Count - 1 - rowPass; j++)
        {
          if (items[j].GetBounds().GetBottomRight().GetY() < items[j + 1].GetBounds().GetTop())
          {
            ChangeElement swap = items[j];
            items[j] = items[j + 1];
            items[j + 1] = swap;
          }
        }
      }
      return items;
    }
}
