/*
 * Spatial index that, after the base Build, assigns each pending floating image from dpvz() to one
 * of the given rectangles by vertical overlap and then empties the pending list. Images and
 * rectangles are both sorted by their top edge, and each search starts at the last match, so
 * assignments only move downward. Once a search fails, that image and every later one go to the
 * bottom-most rectangle.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed class RectangleAligner : RectangleSpatialIndex
{
    internal RectangleAligner(IEnumerable<FloatingImage> newItems, IEnumerable<RectangleF> rectangles)
        : base(newItems, rectangles)
    {
    }

    protected override void Build(IEnumerable<FloatingImage> newItems, IEnumerable<RectangleF> rectangles)
    {
        base.Build(newItems, rectangles);

        AlignItems(rectangles);
    }

    private void AlignItems(IEnumerable<RectangleF> rectangles)
    {
        // Without rectangles or pending images nothing is assigned, and the pending list is left
        // as it is.
        if (rectangles == null || rectangles.Any() == false || dpvz().Count == 0)
        {
            return;
        }

        List<RectangleF> sortedRectangles = rectangles.ToList();
        sortedRectangles.Sort((RectangleF a, RectangleF b) => a.Y.CompareTo(b.Y));
        dpvz().Sort((FloatingImage a, FloatingImage b) => a.dpmh.Top.CompareTo(b.dpmh.Top));

        int newItemsIndex = 0;
        // The loop also stops once lastFound becomes -1; the image whose search failed is still
        // assigned, because the loop increments after the body runs.
        for (int lastFound = 0; newItemsIndex < dpvz().Count && lastFound >= 0; newItemsIndex++)
        {
            FloatingImage newItem = dpvz()[newItemsIndex];

            int index = sortedRectangles.FindIndex(lastFound, delegate(RectangleF r)
            {
                // A match means the image top lies within the rectangle or the rectangle top lies
                // within the image: a rectangle spanning 0–100 matches an image whose top is 50,
                // and an image spanning 20–60 matches a rectangle whose top is 40.
                return (r.Top <= newItem.dpmh.Top && newItem.dpmh.Top <= r.Bottom) ||
                       (newItem.dpmh.Top <= r.Top && r.Top <= newItem.dpmh.Bottom);
            });

            lastFound = index;

            if (index == -1)
            {
                index = sortedRectangles.Count - 1;
            }

            dpvz(sortedRectangles[index], newItem);
        }

        // Images left after a failed search are placed in the last rectangle without further
        // searching.
        for (; newItemsIndex < dpvz().Count; newItemsIndex++)
        {
            dpvz(sortedRectangles[sortedRectangles.Count - 1], dpvz()[newItemsIndex]);
        }

        dpvz().Clear();
    }
}
