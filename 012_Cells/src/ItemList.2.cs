/*
 * List of LayoutSlot entries whose FindAt returns null for any index.
 */
using System.Collections.Generic;

internal sealed class ItemList : List<LayoutSlot>
{
  internal LayoutSlot FindAt(int index) => null;
}
