/*
 * Splits an AnnotationNode at a width into an array of one or two nodes, with head starting as a
 * Clone6 of the input. While head is narrower than the width, the front child of remaining is
 * passed to head's __nacdd304cc0797874be2f1408. Remaining's index 0 then goes to
 * __n3add8ebdb316d5109ebc1dea. This continues until head's width reaches the width.
 */
using System.Collections.Generic;

internal sealed class PathSplitter : SegmentProvider
{
    public override PlacedElement[] Subdivide(float width, PlacedElement element)
    {
        List<PlacedElement> list = new List<PlacedElement>();
        AnnotationNode remaining = (AnnotationNode)element;
        bool split = false;
        AnnotationNode head = (AnnotationNode)remaining.Clone6();
        if (head.GetTotalWidth() < width)
        {
            while (remaining.GetCount() > 0)
            {
                PlacedElement child = remaining.GetChild(0);
                Offset2D position = child.GetPosition();
                head.__nacdd304cc0797874be2f1408(child);
                if (head.GetTotalWidth() >= width)
                {
                    head.__n3add8ebdb316d5109ebc1dea(head.GetCount() - 1);
                    child.SetPosition(position);
                    // This is the leftover width for the overflowing child. With width 100 and
                    // head at 80 after the reversal, 20 goes to the child's own Subdivide, and
                    // zero or less stops the loop.
                    float rest = width - head.GetTotalWidth();
                    if (rest <= 0f)
                    {
                        break;
                    }

                    PlacedElement[] array = SegmentSplitter2.__n4b587d1476c5c973cfabc15c(child).Subdivide(rest, child);
                    // One piece means the child was not divided. It was never taken off remaining
                    // on this path, so it stays at remaining's front, and the loop ends.
                    if (array.Length == 1)
                    {
                        break;
                    }

                    head.__nacdd304cc0797874be2f1408(array[0]);
                    remaining.__n3add8ebdb316d5109ebc1dea(0);
                    remaining.InsertChild(0, array[1]);
                    split = true;
                    break;
                }

                remaining.__n3add8ebdb316d5109ebc1dea(0);
                split = true;
            }
        }

        // Head is returned only when something changed, so an untouched node comes back as a
        // one-element array.
        if (split)
        {
            list.Add(head);
        }

        list.Add(remaining);
        return list.ToArray();
    }
}
