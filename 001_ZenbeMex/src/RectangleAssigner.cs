/*
 * Assigns each text anchor to one rectangle and records the pair through AddToIndex. Rectangles
 * are deduplicated and sorted, anchors are sorted, and each anchor's search window begins where
 * the previous anchor's began, so the order of anchors steers the search.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

sealed partial class RectangleAssigner : SpatialIndex<TextAnchor>
{
    internal RectangleAssigner(IEnumerable<TextAnchor> anchors, IEnumerable<RectangleF> bounds)
    {
        Populate(anchors, bounds);
    }
    protected override void Populate(IEnumerable<TextAnchor> anchors, IEnumerable<RectangleF> bounds)
    {
        // Null for either input, or an empty one, leaves the index untouched.
        if (anchors == null)
        {
            return;
        }
        if (bounds == null)
        {
            return;
        }
        var rectangles = bounds.Distinct().ToList();
        rectangles.Sort((first, second) => CompareRectangles(first, second));
        var sortedAnchors = anchors.ToList();
        sortedAnchors.Sort((first, second) => CompareAnchors(first, second));
        if (rectangles.Count == 0 || sortedAnchors.Count == 0)
        {
            return;
        }
        int lastIndex = rectangles.Count - 1;
        foreach (var anchor in sortedAnchors)
        {
            // Searches backward from lastIndex for the last rectangle matching the anchor's start;
            // with 5 rectangles and a match at 2, start is 2, and a forward end match at 3 limits
            // candidates to indices 2..3.
            lastIndex = rectangles.FindLastIndex(lastIndex, r => MatchesStart(anchor, r));
            var start = lastIndex == -1 ? 0 : lastIndex;
            var endMatch = rectangles.FindIndex(start, r => MatchesEnd(anchor, r));
            var end = endMatch == -1 ? rectangles.Count - 1 : endMatch;
            var candidates = rectangles.Skip(start).Take(end - start + 1).Where(r => MatchesRange(anchor, r)).ToArray();
            if (!CollectionHelpers.HasElements(candidates))
            {
                // With no range match: lacking a start match the end rectangle is used, lacking an
                // end match the start rectangle, and otherwise the end rectangle.
                if (lastIndex == -1)
                {
                    AddToIndex(GetIndex(), rectangles[end], anchor);
                }
                else if (endMatch == -1)
                {
                    AddToIndex(GetIndex(), rectangles[start], anchor);
                }
                else
                {
                    AddToIndex(GetIndex(), rectangles[end], anchor);
                }
            }
            else
            {
                var preferred = candidates.FirstOrDefault(r => MatchesBest(anchor, r));
                // FirstOrDefault yields an empty RectangleF when no candidate matches best, so the
                // first candidate is taken instead.
                var chosen = preferred.IsEmpty ? candidates.First() : preferred;
                AddToIndex(GetIndex(), chosen, anchor);
            }
            // Resetting to start also turns a failed search's -1 into 0, a valid start index for
            // the next FindLastIndex.
            lastIndex = start;
        }
    }
}
