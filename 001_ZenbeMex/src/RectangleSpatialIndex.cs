/*
 * Groups floating images by the rectangle that holds them, so that Query can return the images for
 * a rectangle. Build sorts rectangles by X and images by text start. It then assigns each image to
 * the first rectangle, from the last match onward, whose area contains the image's baseline point.
 * An image whose bounds overlap vertically with the next rectangle's grown bounds is marked
 * merged-up and recorded across the rectangles it spans. Inline images widen their rectangle's
 * grown bounds, and later images are tested against those bounds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal class RectangleSpatialIndex : SpatialIndexBase
{
    #region Constructors

    internal RectangleSpatialIndex(IEnumerable<FloatingImage> paragraphRanges, IEnumerable<RectangleF> parsedRectangles)
    {
        cells = new Dictionary<RectangleF, List<FloatingImage>>();
        Build(paragraphRanges, parsedRectangles);
    }
    #endregion
    #region Members

    private readonly Dictionary<RectangleF, List<FloatingImage>> cells;
    private Dictionary<RectangleF, RectangleF> mergedBounds;

    #endregion
    #region Methods

    protected Dictionary<RectangleF, List<FloatingImage>> GetCells() => cells;

    /// <summary>
    /// Fills the current instance with paragraph ranges and parsed rectangles, grouping the paragraph ranges by rectangles.
    /// </summary>
    /// <param name="paragraphRanges">Paragraph ranges.</param>
    /// <param name="parsedRectangles">Parsed rectangles.</param>
    protected override void Build(IEnumerable<FloatingImage> paragraphRanges, IEnumerable<RectangleF> parsedRectangles)
    {
        List<RectangleF> rectangles = parsedRectangles.ToList();
        rectangles.Sort((s1, s2) => s1.X.CompareTo(s2.X));
        // Distinct avoids a duplicate-key exception in ToDictionary, and each rectangle's grown
        // bounds start as the rectangle itself.
        mergedBounds = rectangles.Distinct().ToDictionary(s => s, s => s);

        List<FloatingImage> ranges = paragraphRanges.ToList();
        ranges.Sort((s1, s2) => s1.ParagraphTextStart.CompareTo(s2.ParagraphTextStart));

        if (ranges.Count == 0)
            return;

        if (rectangles.Count == 0)
        {
            dpvz().AddRange(ranges);
            return;
        }

        // The search start only moves forward, so a later range never matches a rectangle before
        // the previous match.
        int rectangleIndex = 0;
        foreach (FloatingImage range in ranges)
        {
            // Ranges without an associated rectangle are kept aside.
            int rectangle = rectangles.FindIndex(rectangleIndex, a => a.Contains(range.Baseline.X, range.Baseline.Y));
            if (rectangle == -1)
            {
                dpvz().Add(range);
                continue;
            }

            rectangleIndex = rectangle;

            // The last rectangle has no next one, so it is never tested for merging.
            if (rectangle < rectangles.Count - 1 && GeometryHelpers.OverlapsVertically(range.Bounds(), mergedBounds[rectangles[rectangle + 1]]))
            {
                range.SetPositionMode(ItemState2.MergedUp);

                // This takes the last index holding the next rectangle's value, so the loop also
                // covers duplicates of it in the sorted list.
                rectangle = rectangles.FindLastIndex(s => s == rectangles[rectangle + 1]);
                for (int i = rectangleIndex; i < rectangle; i++)
                    duar(GetCells(), rectangles[i], range);
            }

            dpvz(rectangles[rectangle], range);

            if (range.IsInline())
                mergedBounds[rectangles[rectangle]] = RectangleF.Union(mergedBounds[rectangles[rectangle]], range.Bounds());
        }
    }

    #endregion
    #region SpatialIndexBase Members

    public override IReadOnlyCollection<FloatingImage> Query(RectangleF rectangle) => duaq(GetCells(), rectangle);

    #endregion
}
