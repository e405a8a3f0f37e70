/*
 * Merges a shape's CellFormat7 into the format held by a RangeContext. While the context's aapz
 * flag is set, merged results are cached by shape index, item index and aapw, and the cache lasts
 * as long as this instance.
 */
using System.Collections;

internal sealed class RemovingSelection : SelectionState4
{
    [Tracked]
    private ShapeCollection shapes;

    private Hashtable cache;

    public RemovingSelection(ShapeCollection a)
    {
        shapes = a;
        cache = new Hashtable();
    }

    public void CopyCachedSegment(int a, int b, RangeContext e)
    {
        if (e.aapz)
        {
            // a sits from bit 48, aapw from bit 24 and b in the low 32 bits: a = 1, aapw = 2, b =
            // 3 gives 0x0001000002000003.
            long key = (long)a << 48 | (long)((long)e.aapw << 24) | (uint)b;
            object obj = cache[key];
            CellFormat7 format;
            if (obj != null)
            {
                format = (CellFormat7)obj;
            }
            else
            {
                CellFormat7 source = shapes[a].btek(b);
                format = new CellFormat7(e.aaqa.bmjx());
                format.bmjm(e.aaqa, null);
                CellFormatMerger.MergeAll(format, source, source.bmjx().bcxz());
                cache.Add(key, format);
            }
            // Clearing aapz sends the next call on this context to the direct merge below; e.aaqa
            // gets a new CellFormat7 rather than the cached object.
            e.aapz = false;
            e.aaqa = new CellFormat7(e.aaqa.bmjx());
            e.aaqa.bmjm(format, null);
        }
        else
        {
            shapes[a].btek(b);
            CellFormatMerger.MergeAll(e.aaqa, shapes[a].btek(b), e.aaqa.bmjx().bcxz());
        }
    }
}
