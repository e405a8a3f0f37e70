/*
 * Cuts positioned text elements apart where separators cross them, then groups the pieces into
 * line boxes. Layout always runs the same steps in the same order: split, wrap each element in a
 * LineBox, merge neighbours with factor 1.0, sort by bpkj(), merge again with factor 0.5, then
 * drop boxes flagged bpkx or bpkw. Splitting measures text with the element's parent, so each
 * piece gets its own position, size and a clip narrowed in proportion. Merging refuses to join two
 * boxes when a separator or a FloatingObject from the node list lies between them, and flags the
 * pair instead. The lines field carries the state between steps and is replaced at each stage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

internal sealed class LineBreakLayout2
{
    internal IEnumerable<LineBox> Layout(IEnumerable<TransformedElement> elements, IReadOnlyList<LayoutNode2> nodes, ReadOnlyBuffer<EntryNodeValue> separators)
    {
        CreateLines(SplitElements(elements, separators));
        // The second merge runs after sorting, so it can join boxes that were not neighbours in
        // input order, and it uses the smaller factor.
        MergeLines(separators, nodes, 1.0f);
        SortLines();
        MergeLines(separators, nodes, 0.5f);
        RemoveMerged();
        return lines;
    }

    static IEnumerable<TransformedElement> SplitElements(IEnumerable<TransformedElement> elements, ReadOnlyBuffer<EntryNodeValue> separators)
    {
        // With no separators nothing can be split, so the input sequence is returned unchanged.
        if (separators.GetLength() == 0)
            return elements;

        List<TransformedElement> result;
        // One pooled buffer, sized to the separator count, is reused for every element. The count
        // per element cannot exceed that size, because each separator is tested once per element.
        using (PixelList<EntryNodeValue> buffer = ItemProvider<EntryNodeValue>.GetEmpty().GetItemAt(separators.GetLength()))
        {
            ArrayRange<EntryNodeValue> range = buffer.avqj();
            ArraySlice<EntryNodeValue> slice = range.abrq();
            ArraySlice<EntryNodeValue> crossing = slice.eney(0, separators.GetLength());
            result = [];
            foreach (TransformedElement element in elements)
            {
                var rect = element.aknw();
                // The test segment runs from the element's left edge to its right edge at half its
                // height. Only separators with emhf() equal to 0 that boiq reports as crossing
                // this segment are collected.
                PointF start = new(rect.Left, rect.Top + rect.Height / 2f);
                rect = element.aknw();
                PointF end = new(rect.Right, rect.Top + rect.Height / 2f);
                int count = 0;
                for (int i = 0; i < separators.GetLength(); i++)
                {
                    EntryNodeValue separator = separators[i];
                    if (separator.emhf() == 0 && GeometryHelper.boiq(start, end, separator))
                        crossing[count++] = separator;
                }

                if (count > 0)
                {
                    IEnumerable<TransformedElement> parts = SplitElement(element, crossing.eney(0, count));
                    result.AddRange(parts);
                }
                else
                {
                    result.Add(element);
                }
            }
        }

        return result;
    }

    static IEnumerable<TransformedElement> SplitElement(TransformedElement element, ReadOnlyBuffer<EntryNodeValue> separators)
    {
        // Elements with a shadow are never split and come back as a single part.
        if (element.HasShadow())
            return [element];

        var sorted = separators.ToArray();
        // Widths are the gaps between consecutive emhb() values, starting from the element's left
        // edge. For example, left 10 with separators at 30 and 55 gives widths 20 and 25.
        Array.Sort(sorted, CompareSeparators);
        var widths = new List<float>();
        var previous = element.aknw().Left;
        foreach (var separator in sorted)
        {
            widths.Add(separator.emhb() - previous);
            previous = separator.emhb();
        }

        List<TransformedElement> parts = [];
        StringBuilder remaining = new StringBuilder(element.GetName());
        StringBuilder current = new StringBuilder();
        var metrics = element.GetParent();
        var offset = 0.0f;
        var scale = element.GetScale();
        foreach (var width in widths)
        {
            int index = 0;
            // Characters are added while the measured text, times the scale, still fits. Example:
            // width 20, 6 per character. "abc" measures 18 and fits, so "d" is added; "abcd"
            // measures 24 and stops the loop.
            while (metrics.MeasureText(ArrayUtils.evxr(current.ToString())).Width * scale < width &&
                   index < remaining.Length)
            {
                current.Append(remaining[index]);
                index++;
            }

            if (current.Length > 0)
            {
                // Drops the last character added, because it pushed the text past the width
                // ("abcd" becomes "abc"). The kept text then becomes a part and is removed from
                // the front of remaining.
                current.Remove(current.Length - 1, 1);
                parts.Add(CreatePart(element, offset, current));
                remaining.Remove(0, current.Length);
                current.Clear();
            }

            // The offset advances even when no part is emitted. Two separators at the same emhb()
            // give width 0, which adds no characters and emits no part.
            offset += width;
        }

        // The final part takes all text not yet assigned, placed after the last separator.
        parts.Add(CreatePart(element, offset, remaining));
        return parts;
    }

    static int CompareSeparators(EntryNodeValue left, EntryNodeValue right)
    {
        // Math.Sign reduces the float difference to -1, 0 or 1, which sorts in ascending order of
        // emhb().
        return Math.Sign(left.emhb() - right.emhb());
    }

    static TransformedElement CreatePart(TransformedElement element, float offset, StringBuilder text)
    {
        PointF position = new(element.GetPosition().X + offset, element.GetPosition().Y);
        string value = text.ToString();
        var size = element.GetParent().MeasureText(ArrayUtils.evxr(value));
        // Only the width is scaled; the measured height is kept as it is.
        size.Width *= element.GetScale();
        var run = new ClusterRun(element.GetParent().Brush(), element.GetStroke(), element.GetFill(), position, value, size, element.GetRotation());
        RectangleF? clip = element.GetClipRegion();
        if (clip.HasValue && !clip.Value.IsEmpty)
        {
            RectangleF bounds = clip.Value;
            // The clip shrinks in the same ratio as the text. Example: element width 100, clip
            // width 80 at X 0, part width 25. Offset 60 gives clip width 20; offset 70 would end
            // at 90, so the width is cut to 10 at the clip's right edge.
            float clipWidth = size.Width / element.aknw().Width * bounds.Width;
            float left = bounds.X + offset;
            if (left + clipWidth > bounds.Right)
                clipWidth = Math.Max(0.0f, bounds.Right - left);

            clip = new RectangleF(left, bounds.Y, clipWidth, bounds.Height);
        }

        TransformedElement part = new(run, element.GetParent(), clip, null);
        part.aknv(element.aknv());
        part.SetScale(element.GetScale());
        return part;
    }

    void SortLines()
    {
        // Orders boxes by ascending bpkj(). List.Sort is not stable, so boxes with equal keys may
        // change order.
        lines.Sort(static (left, right) =>
            {
                if (left.bpkj() < right.bpkj())
                    return -1;
                else if (left.bpkj() > right.bpkj())
                    return 1;
                else
                    return 0;
            }
        );
    }

    void CreateLines(IEnumerable<TransformedElement> elements)
    {
        lines = [];
        foreach (TransformedElement element in elements)
        {
            // The flag is true only when the element's name has at least one non-whitespace
            // character.
            lines.Add(new LineBox(element, !string.IsNullOrWhiteSpace(element.GetName())));
        }
    }

    void MergeLines(ReadOnlyBuffer<EntryNodeValue> separators, IReadOnlyList<LayoutNode2> nodes, float factor)
    {
        if (lines.Count == 0)
            return;

        LineBox current = lines[0], next;
        bool separated;
        int index = 0;
        List<LineBox> merged = [];
        // Walks the boxes pairwise. When a pair merges, current stays in place and index moves on,
        // so one box can absorb several boxes that follow it.
        while (current != null)
        {
            separated = false;
            next = index < lines.Count - 1 ? lines[++index] : null;
            if (next != null && current.bpkj(next) && current.bpkf(next) && current.bpkf(next, factor))
            {
                // Each side is tested with bpkl() when its bpkn() is true and with bpkk()
                // otherwise. Any crossing separator blocks the merge.
                bool isIntersect = GeometryHelper.boiq(current.bpkn() ? current.bpkl() : current.bpkk(), next.bpkn() ? next.bpkl() : next.bpkk(), separators);
                if (!isIntersect)
                {
                    separated = HasFloatingObjectBetween(current, next, nodes);
                    if (!separated)
                    {
                        // The absorbed box is never added to merged, so it is gone from the next
                        // list of lines.
                        current.bpkh(next);
                        continue;
                    }
                }
            }

            if (separated)
            {
                // A floating object blocked the merge. The box with the smaller bpkj() is flagged
                // through bpko(true) and the other through bpkg(true).
                LineBox upper = current.bpkj() < next.bpkj() ? current : next;
                LineBox lower = current.bpkj() < next.bpkj() ? next : current;
                upper.bpko(true);
                lower.bpkg(true);
            }

            merged.Add(current);
            current = next;
        }

        lines = merged;
    }

    bool HasFloatingObjectBetween(LineBox first, LineBox second, IReadOnlyList<LayoutNode2> nodes)
    {
        // Both boxes must report bpkm(); otherwise nothing counts as lying between them.
        if (!first.bpkm() || !second.bpkm())
            return false;

        LineBox upper = first.bpkj() < second.bpkj() ? first : second;
        LineBox lower = first.bpkj() < second.bpkj() ? second : first;
        // Checks the nodes strictly between the boxes, from the upper box's bpko() plus one up to
        // the lower box's bpkj() minus one. The range must hold at least two indices, and both
        // ends must lie within the node list.
        int start = upper.bpko() + 1, end = lower.bpkj() - 1;
        if (start >= end || start >= nodes.Count || end >= nodes.Count)
            return false;

        RectangleF overlap = RectangleF.Intersect(upper.bpki(), lower.bpki());
        // Boxes whose horizontal overlap is under a fifth of the upper box's bpkg() are not
        // checked. For example, bpkg() of 50 needs an overlap at least 10 wide.
        if (overlap.Width < (upper.bpkg() / 5f))
            return false;

        for (int i = start; i <= end; i += 1)
        {
            // Only FloatingObject nodes with eezy() false count, and only when boiq accepts their
            // eezx() against the overlap at AlphaLevel.GetEighty().
            if (nodes[i] is FloatingObject floating && !floating.eezy() && GeometryHelper.boiq(floating.eezx(), overlap, AlphaLevel.GetEighty(), true))
                return true;
        }

        return false;
    }

    void RemoveMerged()
    {
        // Removes boxes flagged by either bpkx or bpkw.
        lines = lines.Where(static line => !(line.bpkx || line.bpkw)).ToList();
    }

    /// <summary>
    /// Set by CreateLines and replaced by MergeLines and RemoveMerged; null until Layout first
    /// runs.
    /// </summary>
    List<LineBox> lines;
}
