/*
 * Orders point sequences by the distance between their first two points. Lengths within 0.001 of
 * each other count as equal.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Compares point sequences by the length of their first segment.
/// </summary>
internal sealed class SegmentLengthComparer : IComparer<PointSequence3>
{
    public int Compare(PointSequence3 first, PointSequence3 second)
    {
        Vector3D2 firstStart = first.GetPoints()[0];
        Vector3D2 firstEnd = first.GetPoints()[1];
        Vector3D2 secondStart = second.GetPoints()[0];
        Vector3D2 secondEnd = second.GetPoints()[1];

        double firstLength = Math.Sqrt((firstStart - firstEnd).MagnitudeSquared());
        double secondLength = Math.Sqrt((secondStart - secondEnd).MagnitudeSquared());
        double difference = firstLength - secondLength;
        // Lengths 2.0 and 2.0005 give 0, while 2.0 and 2.01 give -1. Each sequence needs at least
        // two points, or the indexing fails.
        if (Math.Abs(difference) > 0.001)
        {
            return Math.Sign(difference);
        }

        return 0;
    }
}
