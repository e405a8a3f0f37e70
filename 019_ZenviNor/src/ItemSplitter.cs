/*
 * Splits a spaced text run at width num by moving children from the front of the source into a
 * cloned head run while head stays narrower than num. It returns head and source, or only source
 * if nothing moved.
 */
using System.Collections.Generic;

internal sealed class ItemSplitter : SegmentProvider {
    public override PlacedElement[] Subdivide(float num, PlacedElement placedElement) {
        List<PlacedElement> list = new List<PlacedElement>();
        SpacedTextRun source = (SpacedTextRun)placedElement;
        bool flag = false;
        PlacedElement child = null;
        SpacedTextRun head = (SpacedTextRun)source.Clone6();
        // Nothing moves when the clone already measures num or more; the loop also ends once
        // source has no children left.
        if (head.GetTotalWidth() < num) {
            while (source.GetCount() > 0) {
                child = source.GetChild(0);
                Offset2D position = child.GetPosition();
                head.__nacdd304cc0797874be2f1408(child);
                // A child that brings head to num or more comes back off head's last index with
                // its saved position restored. The break skips the removal from source, so that
                // child stays first there.
                if (head.GetTotalWidth() >= num) {
                    head.__n3add8ebdb316d5109ebc1dea(head.GetCount() - 1);
                    child.SetPosition(position);
                    break;
                }
                source.__n3add8ebdb316d5109ebc1dea(0);
                flag = true;
            }
        }
        if (flag) {
            list.Add(head);
        }
        list.Add(source);
        return list.ToArray();
    }
}
