/*
 * Computes shape measurements for each mark candidate in place. These are moments, an area-based
 * score, a centroid origin, a bounding box and its area, a convex hull, and several derived
 * values. The derived values go into setters named Width, Height, Top, Right and Bottom, which
 * here receive the hull perimeter, the hull area and computed ratios rather than positions.
 */
using System;
using System.Collections.Generic;
using Aspose.OMR.Model.Elementary;

internal static class ElementMetrics
{
    internal static void ComputeMetrics(List<MarkCandidate> candidates)
    {
        for (int index = 0; index < candidates.Count; index++)
        {
            MarkCandidate candidate = candidates[index];
            // Runs before the area and centroid are read from the candidate's config, which the
            // next two lines use.
            MomentCalculator.ComputeAllMoments(candidate);
            candidate.SetScore(candidate.GetConfig().GetArea());
            candidate.SetOrigin(new Point(candidate.GetConfig().GetCentroidX(), candidate.GetConfig().GetCentroidY()));
            SetBoundingBox(candidate);

            Point[] points = new Point[candidate.GetPixels().Count];
            for (int i = 0; i < candidate.GetPixels().Count; i++)
            {
                points[i] = candidate.GetPixels()[i].Position;
            }

            // The hull is built from every pixel position. Its perimeter is stored through
            // SetWidth and its area through SetHeight.
            candidate.SetCorners(ConvexHull.ComputeHull(points));
            candidate.SetWidth(Geometry.Perimeter(candidate.GetCorners()));
            candidate.SetHeight(Geometry.Area(candidate.GetCorners()));
            // This is the perimeter squared divided by the score. For example, a perimeter of 40
            // and a score of 100 gives 1600 / 100 = 16.
            candidate.SetTop(candidate.GetWidth() * candidate.GetWidth() / candidate.GetScore());
            // This is the pixel count divided by the sum of hull area and perimeter.
            candidate.SetRight(candidate.GetPixels().Count / (candidate.GetHeight() + candidate.GetWidth()));

            Measurements measurements = candidate.GetKind();
            // root = sqrt((m3 − m4)² + 4·m2²), and Bottom = (m3 + m4 − root) / (m3 + m4 + root +
            // 0.000001). For example, m3 = 4, m4 = 1 and m2 = 0 give root 3 and Bottom ≈ 2 / 8 =
            // 0.25. The small constant keeps the denominator from being zero when all three
            // measures are zero.
            double root = Math.Sqrt((measurements.GetMeasure3() - measurements.GetMeasure4()) * (measurements.GetMeasure3() - measurements.GetMeasure4()) + 4d * measurements.GetMeasure2() * measurements.GetMeasure2());
            candidate.SetBottom((measurements.GetMeasure3() + measurements.GetMeasure4() - root) / (measurements.GetMeasure3() + measurements.GetMeasure4() + root + 0.000001));
        }
    }

    private static void SetBoundingBox(MarkCandidate question)
    {
        // In this loop, bottom tracks the minimum X, right the maximum X, top the minimum Y and
        // left the maximum Y. Each starts at the opposite integer extreme so the first pixel
        // replaces it.
        int bottom = Int32.MaxValue;
        int right = Int32.MinValue;
        int top = Int32.MaxValue;
        int left = Int32.MinValue;
        for (int i = 0; i < question.GetPixels().Count; i++)
        {
            Point point = question.GetPixels()[i].Position;
            if (point.X < bottom) bottom = (int) point.X;

            if (point.X > right) right = (int) point.X;

            if (point.Y < top) top = (int) point.Y;

            if (point.Y > left) left = (int) point.Y;
        }

        // xlength is the Y span and ylength the X span, each taken as max − min without adding
        // one. For example, X from 2 to 5 and Y from 10 to 12 gives a group value of 2 × 3 = 6,
        // and a single pixel gives 0.
        int xlength = left - top;
        int ylength = right - bottom;

        question.SetGroup(xlength * ylength);
        // The corners are, in order, (minX, minY), (minX, maxY), (maxX, maxY) and (maxX, minY).
        question.SetBounds(new BoundingBox(new Point(bottom, top), new Point(bottom, left),
            new Point(right, left), new Point(right, top)));
    }
}
