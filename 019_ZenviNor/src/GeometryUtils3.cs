/*
 * Static planar helpers over point lists that read only X and Y: a randomized near-line test, a
 * winding-number point-in-polygon test built on the two private edge tests, removal of repeats and
 * of one folded tail, a farthest-pair scan, equal-step resampling of a closed outline, and a
 * midpoint extraction gated by IsUniform. No state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class GeometryUtils3
{
    /// <summary>
    /// Tries up to iterations random pairs and returns true once a line through one pair lies
    /// within tolerance of more than 75% of the points, e.g. at least 8 of 10; a fresh Random on
    /// each call makes runs differ.
    /// </summary>
    internal static bool HasDominantLine(List<Point2D7> points, int iterations, double tolerance) {
        int count;
        Point2D7 first, second;
        int iteration;
        double lineA, lineB;
        Random random = new Random();
        count = points.Count;
        for (iteration = 0; iteration < iterations; iteration++) {
            int firstIndex = random.Next(0, count);
            int secondIndex = random.Next(0, count);
            // Only pairs at least half the count apart are tried: with 10 points, indices 2 and 7
            // pass but 2 and 6 are skipped, and a skipped draw still uses up an iteration.
            if (!(Math.Abs(secondIndex - firstIndex) < 0.5 * count)) {
                first = points[firstIndex];
                second = points[secondIndex];
                // These give Ax + By + C = 0 through both points; two points at the same
                // coordinates give A = B = 0, so every distance is NaN and nothing is counted.
                lineA = first.Y - second.Y;
                lineB = second.X - first.X;
                List<Point2D7> inliers;
                double lineC = first.X * second.Y - second.X * first.Y;
                inliers = new List<Point2D7>();
                foreach (Point2D7 point in points) {
                    if (Math.Abs(lineA * point.X + lineB * point.Y + lineC) / Math.Sqrt(lineA * lineA + lineB * lineB) < tolerance) {
                        inliers.Add(point);
                    }
                }
                if (inliers.Count > 0.75 * count) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// An upward crossing of the horizontal through (x, y) with the point left of the edge adds
    /// one, and a downward one with the point on the right subtracts one; nonzero means inside. The
    /// last edge wraps to the first vertex, and an empty polygon gives false.
    /// </summary>
    internal static bool IsInsidePolygon(List<Vector3D2> polygon, double x, double y) {
        int winding = 0;
        for (int i = 0; i < polygon.Count; i++) {
            Vector3D2 start = polygon[i];
            Vector3D2 end = polygon[(i + 1) % polygon.Count];
            // A point on any edge counts as outside, whatever the winding total.
            if (IsOnSegment(start, end, x, y)) {
                return false;
            }
            double side = IsLeft(start, end, x, y);
            if (start.GetY() <= y) {
                if (end.GetY() > y && side > 0d) {
                    winding++;
                }
            } else {
                if (end.GetY() <= y && side < 0d) {
                    winding--;
                }
            }
        }
        return winding != 0;
    }

    /// <summary>
    /// Bounding-box test first, then a near-zero cross product; the 1e-06 limit applies to the raw
    /// cross product, which scales with edge length, not to a distance.
    /// </summary>
    private static bool IsOnSegment(Vector3D2 start, Vector3D2 end, double x, double y) {
        double minX = Math.Min(start.GetX(), end.GetX());
        double maxX = Math.Max(start.GetX(), end.GetX());
        double minY = Math.Min(start.GetY(), end.GetY());
        double maxY = Math.Max(start.GetY(), end.GetY());
        if (x >= minX) {
            if (x <= maxX) {
                if (y >= minY && y <= maxY) {
                    if (Math.Abs((y - start.GetY()) * (end.GetX() - start.GetX()) - (x - start.GetX()) * (end.GetY() - start.GetY())) < 1e-06) {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Positive when the point is left of start-to-end with Y up: edge (0,0)-(1,0) and point (0,1)
    /// give 1.
    /// </summary>
    private static double IsLeft(Vector3D2 start, Vector3D2 end, double x, double y) {
        return (end.GetX() - start.GetX()) * (y - start.GetY()) - (x - start.GetX()) * (end.GetY() - start.GetY());
    }

    /// <summary>
    /// Drops only adjacent repeats by Equals, so [A, A, B, A] becomes [A, B, A]; null or empty
    /// input returns a new empty list.
    /// </summary>
    internal static List<Vector3D2> RemoveConsecutiveDuplicates(List<Vector3D2> points) {
        if (points == null || points.Count == 0) {
            return new List<Vector3D2>();
        }
        List<Vector3D2> result = new List<Vector3D2>();
        // Add the first point to the new list
        result.Add(points[0]);
        // Iterate over the remaining points
        for (int index = 1; index < points.Count; index++) {
            // If the current point is not equal to the previous point, add it to the new list
            if (!(points[index].Equals(points[index - 1]))) {
                result.Add(points[index]);
            }
        }
        return result;
    }

    /// <summary>
    /// Slides a five-point window from points[1] on and counts a fold where window[1] meets
    /// window[4] and window[2] meets window[3] within a summed offset of 0.001. Exactly one fold
    /// cuts the list in place; none or several leave it unchanged. The list must not be empty.
    /// </summary>
    internal static List<Vector3D2> TrimFlatEnds(List<Vector3D2> points) {
        List<Vector3D2> window = new List<Vector3D2>();
        int foldCount = 0;
        List<int> foldIndices = new List<int>();
        Vector3D2 first = points[0];
        for (int index = 1; index < points.Count; index++) {
            // The test runs before the current point is added, so the window holds
            // points[index-5..index-1] and the final window is never tested.
            if (!(window.Count < 5)) {
                if (Math.Abs(Math.Abs(window[1].GetX() - window[4].GetX()) + Math.Abs(window[1].GetY() - window[4].GetY()) + Math.Abs(window[2].GetX() - window[3].GetX()) + Math.Abs(window[2].GetY() - window[3].GetY())) < 0.001) {
                    foldCount++;
                    foldIndices.Add(index);
                }
                window.Add(points[index]);
                window.RemoveAt(0);
            } else {
                window.Add(points[index]);
            }
        }
        if (foldCount == 1) {
            // The cut runs from foldIndices[0] - 1 to the end: with the fold at index 10 in 12
            // points, RemoveRange(9, 3) drops points 9 to 11 and keeps 0 to 8.
            int count = points.Count;
            // |++++++--|
            points.RemoveRange(foldIndices[0] - 1, count - foldIndices[0] + 1);
        }
        return points;
    }

    /// <summary>
    /// Advances a second pointer around the list while the next point is farther from the current
    /// one and keeps the largest distance seen; the pointer never moves back, which fits lists
    /// where distance rises then falls around the loop. Coincident points leave maxDistance at 0
    /// and the pair null.
    /// </summary>
    internal static Tuple<Vector3D2, Vector3D2> FindFarthestPair(List<Vector3D2> points, out double maxDistance) {
        maxDistance = 0d;
        int count = points.Count;
        int opposite = 1;
        Tuple<Vector3D2, Vector3D2> pair = null;
        for (int index = 0; index < count; index++) {
            double distance;
            while (true) {
                distance = Distance(points[index], points[opposite]);
                if (!(Distance(points[index], points[(opposite + 1) % count]) > distance)) {
                    break;
                }
                opposite = (opposite + 1) % count;
            }
            if (distance > maxDistance) {
                maxDistance = distance;
                pair = new Tuple<Vector3D2, Vector3D2>(points[index], points[opposite]);
            }
        }
        return pair;
    }

    private static double Distance(Vector3D2 first, Vector3D2 second) {
        return Math.Sqrt(Math.Pow(first.GetX() - second.GetX(), 2d) + Math.Pow(first.GetY() - second.GetY(), 2d));
    }

    /// <summary>
    /// Spaces count points by equal arc length around the outline, closed back to its first vertex.
    /// Example: a unit square with count 8 gives step 0.5; for i = 3, position 1.5 skips edge 0 and
    /// lands mid-edge 1 at ratio 0.5.
    /// </summary>
    internal static List<Vector3D2> Resample(List<Vector3D2> points, int count) {
        int index = default;
        int segment = default;
        double totalLength = 0d;
        double[] lengths = new double[points.Count];
        // Calculate the lengths of all segments and cumulative length.
        index = 0;
        while (index < points.Count) {
            Vector3D2 start = points[index];
            Vector3D2 end = points[(index + 1) % points.Count];
            lengths[index] = Math.Sqrt(Math.Pow(end.GetX() - start.GetX(), 2d) + Math.Pow(end.GetY() - start.GetY(), 2d));
            totalLength += lengths[index];
            index++;
        }
        List<Vector3D2> result = new List<Vector3D2>();
        // Distance between new points
        double step = totalLength / count;
        double travelled = 0d;
        segment = 0;
        double position;
        double ratio;
        Vector3D2 segmentStart;
        Vector3D2 segmentEnd;
        for (int i = 0; i < count; i++) {
            // Desired position for this point
            position = i * step;
            // Find the segment that contains the desired position.
            while (travelled + lengths[segment] < position) {
                travelled += lengths[segment];
                segment++;
            }
            // Interpolate within the segment.
            ratio = (position - travelled) / lengths[segment];
            segmentStart = points[segment];
            segmentEnd = points[(segment + 1) % points.Count];
            Vector3D2 point = new Vector3D2();
            point.SetX(segmentStart.GetX() + (segmentEnd.GetX() - segmentStart.GetX()) * ratio);
            point.SetY(segmentStart.GetY() + (segmentEnd.GetY() - segmentStart.GetY()) * ratio);
            result.Add(point);
        }
        return result;
    }

    /// <summary>
    /// True when the population standard deviation is at most threshold; an empty input is uniform.
    /// Example: 1 and 3 have mean 2 and deviation 1.
    /// </summary>
    private static bool IsUniform(IEnumerable<double> values, double threshold) {
        double current = default;
        List<double> items = new List<double>();
        foreach (double value in values) {
            current = value;
            items.Add(current);
        }
        if (items.Count == 0) {
            return true;
        }

        // Calculate the average
        double sum = 0d;
        foreach (double item in items) {
            sum += item;
        }
        double average = sum / items.Count;
        // Calculate the variance
        double squares = 0d;
        foreach (double item in items) {
            squares += Math.Pow(item - average, 2d);
        }

        // Return whether the standard deviation is within the threshold
        return Math.Sqrt(squares / items.Count) <= threshold;
    }

    /// <summary>
    /// Pairs first[i] with second[i], so second needs at least first.Count items. Returns the
    /// midpoints only if pair distances are uniform within tolerance and, on each axis, the rarer
    /// sign of the difference is over 0.3 of the commoner, a zero difference counting as positive;
    /// otherwise null.
    /// </summary>
    internal static List<Vector3D2> ExtractSymmetricPairs(List<Vector3D2> first, List<Vector3D2> second, double tolerance) {
        int index;
        int positiveX, negativeX, positiveY, negativeY;
        double squared;
        List<double> distances = new List<double>();
        List<Vector3D2> midpoints;
        midpoints = new List<Vector3D2>();
        // Initialize counters
        positiveX = 0;
        negativeX = 0;
        positiveY = 0;
        negativeY = 0;
        for (index = 0; index < first.Count; index++) {
            squared = Math.Pow(first[index].GetX() - second[index].GetX(), 2d) + Math.Pow(first[index].GetY() - second[index].GetY(), 2d);
            midpoints.Add(new Vector3D2(0.5 * (first[index].GetX() + second[index].GetX()), 0.5 * (first[index].GetY() + second[index].GetY())));
            distances.Add(Math.Sqrt(squared));
            // Count the number of positive and negative differences for x and y coordinates
            if (first[index].GetX() - second[index].GetX() < 0d) {
                negativeX++;
            } else {
                positiveX++;
            }
            if (first[index].GetY() - second[index].GetY() < 0d) {
                negativeY++;
            } else {
                positiveY++;
            }
        }
        bool uniform = IsUniform(distances, tolerance);
        int minX = Math.Min(positiveX, negativeX);
        int maxX = Math.Max(positiveX, negativeX);
        int minY = Math.Min(positiveY, negativeY);
        int maxY = Math.Max(positiveY, negativeY);
        // Example: 3 negative X differences in 10 give 3/7, about 0.43, and pass; 2 give 2/8 and
        // fail; no pairs give 0/0, which is NaN, and fail.
        if (uniform && (double)minX / (double)maxX > 0.3 && (double)minY / (double)maxY > 0.3) {
            return midpoints;
        } else {
            return null;
        }
    }
}
