/*
 * Computes, once at construction, the combined axis-aligned box of every page of a DWF image,
 * after multiplying each page's extents by the factor from its unit to the image's unit. When
 * processMarkup is set it also builds a second box from the pages' markup extents. The getters
 * only return these stored corners.
 */
using ZenviNor.Primitives;

internal sealed class PageBoundsCalculator
{
    readonly Point3D min;

    readonly Point3D max;

    readonly Point3D markupMin;

    readonly Point3D markupMax;

    public PageBoundsCalculator(DwfImage2 dwf, bool processMarkup)
    {
        // Without processMarkup the markup corners keep their default value, and GetAltMin and
        // GetAltMax return that value.
        if (processMarkup)
        {
            markupMin = new Point3D(float.MaxValue, float.MaxValue, float.MaxValue, 1d);
            markupMax = new Point3D(float.MinValue, float.MinValue, float.MinValue, 1d);
        }
        // Starting at the float extremes lets the first page replace every coordinate; an image
        // with no pages leaves min above max.
        min = new Point3D(float.MaxValue, float.MaxValue, float.MaxValue, 1d);
        max = new Point3D(float.MinValue, float.MinValue, float.MinValue, 1d);
        foreach (var page in dwf.GetPages())
        {
            var scale = UnitConverter4.GetConversionFactor(page.UnitType, dwf.UnitType);
            Point3D potentialMinPoint = new Point3D(page.MinPoint.X, page.MinPoint.Y, page.MinPoint.Z, 1d) * scale;
            Point3D potentialMaxPoint = new Point3D(page.MaxPoint.X, page.MaxPoint.Y, page.MaxPoint.Z, 1d) * scale;

            // Each axis is compared separately, so the result can combine coordinates from
            // different pages: minimums of (0, 5) and (3, 1) yield (0, 1).
            if (potentialMinPoint.X < min.X)
                min.X = potentialMinPoint.X;
            if (potentialMinPoint.Y < min.Y)
                min.Y = potentialMinPoint.Y;
            if (potentialMinPoint.Z < min.Z)
                min.Z = potentialMinPoint.Z;

            if (potentialMaxPoint.X > max.X)
                max.X = potentialMaxPoint.X;
            if (potentialMaxPoint.Y > max.Y)
                max.Y = potentialMaxPoint.Y;
            if (potentialMaxPoint.Z > max.Z)
                max.Z = potentialMaxPoint.Z;

            // Markup extents use the same page scale but are merged into their own box, which
            // stays separate from the page box.
            if (!processMarkup)
            {
                continue;
            }

            potentialMinPoint = new Point3D(page.GetMarkupMinPoint().X, page.GetMarkupMinPoint().Y, page.GetMarkupMinPoint().Z, 1d) * scale;
            potentialMaxPoint = new Point3D(page.GetMarkupMaxPoint().X, page.GetMarkupMaxPoint().Y, page.GetMarkupMaxPoint().Z, 1d) * scale;

            if (potentialMinPoint.X < markupMin.X)
                markupMin.X = potentialMinPoint.X;
            if (potentialMinPoint.Y < markupMin.Y)
                markupMin.Y = potentialMinPoint.Y;
            if (potentialMinPoint.Z < markupMin.Z)
                markupMin.Z = potentialMinPoint.Z;

            if (potentialMaxPoint.X > markupMax.X)
                markupMax.X = potentialMaxPoint.X;
            if (potentialMaxPoint.Y > markupMax.Y)
                markupMax.Y = potentialMaxPoint.Y;
            if (potentialMaxPoint.Z > markupMax.Z)
                markupMax.Z = potentialMaxPoint.Z;
        }
    }

    public Point3D GetMin()
    {
        return min;
    }

    public Point3D GetMax()
    {
        return max;
    }

    internal Point3D GetAltMin()
    {
        return markupMin;
    }

    internal Point3D GetAltMax()
    {
        return markupMax;
    }
}
