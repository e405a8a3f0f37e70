/*
 * Holds search results and links each item back to this collection as it is added. Removing an
 * item first detaches it from the document, then clears its back-reference.
 */
using GalnoRas.Watermark.Common;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search
{
    [ComVisible(false)]
    public class PossibleWatermarkCollection : RemoveOnlyListBase<PossibleWatermark>
    {
        internal void AddRange(IEnumerable<PossibleWatermark> items)
        {
            foreach (PossibleWatermark current in items)
            {
                AddItem(current);
            }
        }
        internal override void AddItem(PossibleWatermark item)
        {
            item.SetWatermarkCollection(this);
            base.AddItem(item);
        }
        internal override void OnItemRemoving(PossibleWatermark item)
        {
            // Detach runs while the item still points to this collection.
            item.Detach();
            item.SetWatermarkCollection(null);
        }
    }
}
