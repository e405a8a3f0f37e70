/*
 * Represents a path as an ordered list of curve segments, treating it as closed when the first
 * segment's start point equals the last segment's end point. CloseShape appends a straight
 * FloatPair6 segment from that end back to the start, and Clone copies every segment and the
 * payload.
 */
using System;
using System.Collections.Generic;

internal sealed class PointChain : CloneableBase
{
    private List<WeightedCurve> segments = new List<WeightedCurve>();

    public bool IsClosed()
    {
        // This guard matters because FirstPoint and LastPoint index the list and throw on an empty
        // chain.
        if (this.segments.Count < 1)
        {
            return false;
        }
        float[] first = this.FirstPoint();
        float[] last = this.LastPoint();
        if (first != null)
        {
            if (last != null)
            {
                // The comparison is exact, so points that differ by any rounding error count as
                // open.
                if ((double)first[0] == (double)last[0] && (double)first[1] == (double)last[1])
                {
                    return true;
                }
            }
        }
        return false;
    }

    public float[] FirstPoint()
    {
        float[] result = this.segments[0].StartPoint();
        return result;
    }

    public float[] LastPoint()
    {
        float[] result = this.segments[this.segments.Count - 1].LastPoint();
        return result;
    }

    public override object Clone()
    {
        PointChain copy = new PointChain();
        foreach (WeightedCurve segment in this.segments)
        {
            copy.GetPoints().Add((WeightedCurve)segment.Clone());
        }
        copy.SetPayload((DrawingState2)this.Payload.Clone());
        return copy;
    }

    public IList<WeightedCurve> GetPoints()
    {
        IList<WeightedCurve> result = this.segments;
        return result;
    }

    public void SetPoints(IList<WeightedCurve> points)
    {
        // Building a new list keeps later changes to the caller's list away from this chain,
        // though the segment objects themselves are shared.
        this.segments = new List<WeightedCurve>();
        foreach (WeightedCurve segment in points)
        {
            this.segments.Add(segment);
        }
    }

    public void CloseShape()
    {
        if (!this.IsClosed() && this.segments.Count > 0)
        {
            float[] first = this.FirstPoint();
            float[] last = this.LastPoint();
            if (first != null)
            {
                if (last != null)
                {
                    // The new segment holds the end point and then the start point, so a chain
                    // from (0,0) that ends at (3,4) gets {3, 4, 0, 0}.
                    FloatPair6 closingSegment = new FloatPair6(new float[]
                    {
                        last[0],
                        last[1],
                        first[0],
                        first[1]
                    });
                    this.segments.Add(closingSegment);
                }
            }
        }
    }
}
