/*
 * Computes the axis-aligned bounding rectangle of one contour or of several by scanning every
 * point for the minimum and maximum X and Y.
 */
using System.Collections.Generic;

internal sealed class BoundsCalculator
{
    /// <summary>
    /// Gathers the points of all contours into one new Contour and measures that. An empty list, or
    /// contours with no points, gives null.
    /// </summary>
    public static Rect? ComputeBounds(List<Contour> contours)
    {
        Contour merged = new Contour();
        foreach (Contour item in contours)
        {
            merged.GetPoints().AddRange(item.GetPoints());
        }
        return ComputeBounds(merged);
    }

    public static Rect? ComputeBounds(Contour contour)
    {
        if (contour.GetPointCount() == 0)
        {
            return null;
        }
        double minX = contour.GetPoints()[0].GetX();
        double maxX = contour.GetPoints()[0].GetX();
        double minY = contour.GetPoints()[0].GetY();
        double maxY = contour.GetPoints()[0].GetY();
        for (int i = 1; i < contour.GetPointCount(); i++)
        {
            ContourPoint point = contour.GetPoints()[i];
            if (point.GetX() < minX)
            {
                minX = point.GetX();
            }
            if (point.GetX() > maxX)
            {
                maxX = point.GetX();
            }
            if (point.GetY() < minY)
            {
                minY = point.GetY();
            }
            if (point.GetY() > maxY)
            {
                maxY = point.GetY();
            }
        }
        // Width and height are max minus min, so a single point gives a zero-size Rect located at
        // that point.
        return new Rect(minX, minY, maxX - minX, maxY - minY);
    }
}
