/*
 * Turns ruling lines into cell rectangles. Each adjacent pair of horizontals, taken in enumeration
 * order, bounds a row band. Within that band, each pair of successive verticals that overlap both
 * horizontals bounds one cell. Diff walks the horizontal pairs, and Detect appends every cell it
 * finds to one shared list, attaching the four bounding lines to each FieldRun through cdqf.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class CellBoundsBuilder : IDiffer
{
    public CellBoundsBuilder()
    {
    }

    public IEnumerable<FieldRun> Diff(ICollection<EntryNodeValue> horizontals, ICollection<EntryNodeValue> verticals)
    {
        List<FieldRun> recs = new List<FieldRun>();
        LinkedList<EntryNodeValue> templateHor = new LinkedList<EntryNodeValue>(horizontals);

        // The loop stops at the last node, so n horizontals give n-1 bands, and fewer than two
        // give an empty result.
        for (LinkedListNode<EntryNodeValue> horNode = templateHor.First; horNode != null && horNode.Next != null; horNode = horNode.Next)
        {
            EntryNodeValue downHor = horNode.Next.Value;
            Detect(verticals, horNode.Value, downHor, recs);
        }

        return recs;
    }

    private static void Detect(ICollection<EntryNodeValue> verticals, EntryNodeValue topHor, EntryNodeValue bottomHor,
        List<FieldRun> recs)
    {
        EntryNodeValue currentLeftVer = null;
        // A vertical that misses the band is skipped without resetting currentLeftVer, so the next
        // overlapping vertical still closes a cell with it.
        foreach (EntryNodeValue ver in verticals)
        {
            if (BoundsHelper.BoxesOverlap(topHor, ver) && BoundsHelper.BoxesOverlap(bottomHor, ver))
            {
                if (currentLeftVer == null)
                {
                    currentLeftVer = ver;
                }
                else
                {
                    // Each edge sits half of its line's emhe inside its emhb. For example, a left
                    // vertical with emhb 10 and emhe 2 and a right vertical with emhb 50 and emhe
                    // 4 give x = 11 and width = 50-10-2-1 = 37, ending at 48. The second
                    // coordinate and the height come from topHor and bottomHor the same way.
                    float topOffsetLeft = currentLeftVer.emhb() + currentLeftVer.emhe() / 2.0f;
                    float topOffsetRight = topHor.emhb() + topHor.emhe() / 2.0f;

                    float width = ver.emhb() - currentLeftVer.emhb() - ver.emhe() / 2.0f - currentLeftVer.emhe() / 2.0f;
                    float height = bottomHor.emhb() - topHor.emhb() - bottomHor.emhe() / 2.0f - topHor.emhe() / 2.0f;

                    FieldRun rect = new FieldRun(new RectangleF(topOffsetLeft, topOffsetRight, width,
                        height));
                    rect.cdqf(new[] {topHor, bottomHor, currentLeftVer, ver});

                    recs.Add(rect);
                    currentLeftVer = ver;
                }
            }
        }
    }
}
