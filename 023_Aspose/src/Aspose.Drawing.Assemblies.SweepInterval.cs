/*
 * Covers the range low..high of a Polygon, which starts as 0..1 after Reset. The interval keeps
 * its own shape, refilled from the source for that range, plus an EventQueue and left and right
 * SideTrackers built from it. Intervals form a doubly linked chain through previous and next. Each
 * one also holds an unordered singly linked list of neighbour intervals. SplitAt cuts an interval
 * in two, relinks the chain and copies neighbours both ways, but it rebuilds neither half.
 * TryRefresh must run after low or high change. ClassifyAgainst, CheckSeparation and OverlapsWith
 * compare two intervals' shapes and return small integer codes or flags.
 */
using System;

internal sealed class SweepInterval
{
    /// <summary>
    /// Own Polygon created from the source in the constructor, then reused as the output buffer
    /// each time TryRefresh runs.
    /// </summary>
    public Polygon shape;
    public SideTracker leftSide;
    public SideTracker rightSide;
    /// <summary>
    /// Head of the neighbour list. AddNeighbor pushes at the head, so the newest entry comes first.
    /// </summary>
    public NeighborLink links;
    /// <summary>
    /// Chain built by SplitAt; ContainsInChain walks only forward through next.
    /// </summary>
    public SweepInterval previous;
    public SweepInterval next;
    public EventQueue queue;
    /// <summary>
    /// NaN in either bound makes TryRefresh return false before touching shape or queue.
    /// </summary>
    public double low;
    public double high;
    /// <summary>
    /// Set by TryRefresh to the larger of queue.n() and queue.B().
    /// </summary>
    public double extent;
    public bool isDegenerate;
    public bool needsRefresh;
    /// <summary>
    /// When set, TryClassify returns -1 at once. TryClassify sets it on a crossing, Initialize
    /// clears it, and SplitAt copies it to the new half.
    /// </summary>
    public bool isBlocked;
    public bool blockedAtEnd;
    public bool isMarked;

    /// <summary>
    /// low and high are both 0 here until Reset sets the full 0..1 range.
    /// </summary>
    public SweepInterval(Polygon source)
    {
        leftSide = new SideTracker();
        rightSide = new SideTracker();
        queue = new EventQueue();
        shape = source.hUniFd();
    }

    /// <summary>
    /// Detaches from the chain and from its neighbour list, but not from the neighbours' lists. It
    /// then restores 0..1 and rebuilds through Initialize, discarding the refresh result.
    /// </summary>
    public void Reset(Polygon source)
    {
        previous = next = null;
        low = 0d;
        high = 1d;
        links = null;
        Initialize(source);
    }

    /// <summary>
    /// Returns queue.jrf(). An early NaN return leaves needsRefresh and isMarked as they were.
    /// </summary>
    public bool TryRefresh(Polygon source)
    {
        if (double.IsNaN(low) || double.IsNaN(high))
        {
            return false;
        }
        // Order matters: shape must be refilled for low..high before queue.d reads it, and the
        // trackers are reset only after.
        source.hUniFd(low, high, shape);
        queue.d(shape);
        leftSide.igt();
        rightSide.igt();
        extent = System.Math.Max(queue.n(), queue.B());
        isDegenerate = shape.hUniFd();
        needsRefresh = false;
        isMarked = false;
        return queue.jrf();
    }

    /// <summary>
    /// For other covering 0.25..0.75, the cut is at 0.5: other keeps 0.25..0.5 and this takes
    /// 0.5..0.75.
    /// </summary>
    public bool SplitAtMidpoint(SweepInterval other)
    {
        return SplitAt(other, (other.low + other.high) * 0.5);
    }

    /// <summary>
    /// The comparisons use exact equality. If value equals other.high, only this is marked
    /// degenerate and other is untouched. If value equals other.low, other has already shrunk to
    /// zero width and is marked degenerate. Both cases return false without linking.
    /// </summary>
    public bool SplitAt(SweepInterval other, double value)
    {
        low = value;
        high = other.high;
        if (low == high)
        {
            isDegenerate = true;
            return false;
        }
        other.high = value;
        if (other.low == other.high)
        {
            other.isDegenerate = true;
            return false;
        }
        // This is inserted right after other and inherits its blocked flags.
        previous = other;
        next = other.next;
        isBlocked = other.isBlocked;
        blockedAtEnd = other.blockedAtEnd;
        other.next = this;
        if (next != null)
        {
            next.previous = this;
        }
        // Copies other's list by re-adding each entry, which reverses its order. Each copied
        // neighbour then gets this added, keeping the relation two-way. Other itself is not added
        // as a neighbour.
        NeighborLink link = other.links;
        links = null;
        for (; link != null; link = link.v)
        {
            AddNeighbor(link.d);
        }
        link = links;
        for (; link != null; link = link.v)
        {
            link.d.AddNeighbor(this);
        }
        return true;
    }

    /// <summary>
    /// Compares by reference, so it returns target itself when listed and null otherwise.
    /// </summary>
    public SweepInterval FindNeighbor(SweepInterval target)
    {
        for (NeighborLink link = links; link != null; link = link.v)
        {
            SweepInterval neighbor = link.d;
            if ((object)target == (object)neighbor)
            {
                return neighbor;
            }
        }
        return null;
    }

    public SweepInterval FindIntervalAt(double value)
    {
        return FindIntervalContaining(value);
    }

    public bool ContainsValue(double value)
    {
        return FindIntervalContaining(value) != null;
    }

    /// <summary>
    /// Returns the first neighbour, newest first, whose low..high holds value under
    /// ApproxMath.IsBetweenDouble, which decides tolerance and bounds.
    /// </summary>
    public SweepInterval FindIntervalContaining(double value)
    {
        for (NeighborLink link = links; link != null; link = link.v)
        {
            SweepInterval neighbor = link.d;
            if (ApproxMath.IsBetweenDouble(neighbor.low, value, neighbor.high))
            {
                return neighbor;
            }
        }
        return null;
    }

    /// <summary>
    /// Links one way only and does not check for duplicates; callers add the reverse link, as
    /// SplitAt does.
    /// </summary>
    public void AddNeighbor(SweepInterval neighbor)
    {
        NeighborLink link = new NeighborLink();
        link.d = neighbor;
        link.v = links;
        links = link;
    }

    /// <summary>
    /// Leaves this.links intact. Returns true if removing this left any neighbour's list empty.
    /// </summary>
    public bool RemoveFromNeighbors()
    {
        bool emptied = false;
        for (NeighborLink link = links; link != null; link = link.v)
        {
            SweepInterval neighbor = link.d;
            emptied |= neighbor.RemoveNeighbor(this);
        }
        return emptied;
    }

    public bool RemoveNeighbor(SweepInterval neighbor)
    {
        NeighborLink link;
        // A pending refresh is dropped, and both trackers reset, when the left or right tracker
        // value from igr() is no longer inside any remaining neighbour's range.
        if (needsRefresh)
        {
            bool leftCovered = false;
            bool rightCovered = false;
            link = links;
            for (; link != null; link = link.v)
            {
                SweepInterval other = link.d;
                if ((object)neighbor != (object)other)
                {
                    leftCovered |= ApproxMath.IsBetweenDouble(other.low, leftSide.igr(), other.high);
                    rightCovered |= ApproxMath.IsBetweenDouble(other.low, rightSide.igr(), other.high);
                }
            }
            if (!leftCovered || !rightCovered)
            {
                needsRefresh = false;
                leftSide.igt();
                rightSide.igt();
            }
        }
        // Unlinks the first matching entry. It returns true only when that entry was the head and
        // the list is now empty; a later entry or an absent neighbour gives false.
        link = links;
        NeighborLink previousLink = null;
        NeighborLink following;
        for (; link != null; link = following)
        {
            following = link.v;
            if ((object)neighbor == (object)link.d)
            {
                if (previousLink != null)
                {
                    previousLink.v = following;
                    return false;
                }
                links = following;
                return links == null;
            }
            previousLink = link;
        }
        return false;
    }

    /// <summary>
    /// Blocked flags are cleared before the rebuild; the result of TryRefresh is discarded.
    /// </summary>
    public void Initialize(Polygon source)
    {
        isBlocked = blockedAtEnd = false;
        TryRefresh(source);
    }

    public void ClearNeighbors()
    {
        links = null;
    }

    public bool HasNeighbors()
    {
        return links != null;
    }

    /// <summary>
    /// Returns 0 when queue.jrh(other.queue) fails. Otherwise it tries this against other, then
    /// other against this, and returns -1 if neither decides.
    /// </summary>
    public int ClassifyAgainst(SweepInterval other, ref bool thisFromStart, ref bool otherFromStart)
    {
        if (!queue.jrh(other.queue))
        {
            return 0;
        }
        int result = TryClassify(other, ref thisFromStart, ref otherFromStart);
        if (result >= 0)
        {
            return result;
        }
        // The flag references are swapped so that each flag still describes its own interval.
        result = other.TryClassify(this, ref otherFromStart, ref thisFromStart);
        if (result >= 0)
        {
            return result;
        }
        return -1;
    }

    /// <summary>
    /// Finds a shared endpoint, compared with ==, checking first-first, first-last, last-first,
    /// then last-last. Each FromStart flag records whether that interval's shared end is its first
    /// vertex.
    /// </summary>
    public bool CheckSeparation(SweepInterval other, ref bool thisFromStart, ref bool otherFromStart, ref bool touching)
    {
        if (other.GetFirstVertex() == GetFirstVertex())
        {
            thisFromStart = otherFromStart = true;
        }
        else if (other.GetFirstVertex() == GetLastVertex())
        {
            thisFromStart = false;
            otherFromStart = true;
        }
        else if (other.GetLastVertex() == GetFirstVertex())
        {
            thisFromStart = true;
            otherFromStart = false;
        }
        else if (other.GetLastVertex() == GetLastVertex())
        {
            thisFromStart = otherFromStart = false;
        }
        else
        {
            touching = false;
            return false;
        }
        // touching is set whenever an endpoint is shared, even when the angular test below fails.
        touching = true;
        int i;
        int j;
        {
            SUB[] ownPoints = new SUB[4];
            {
                SUB[] otherPoints = new SUB[4];
                {
                    // Four points are read from each shape, starting at the shared end: index 0,
                    // or hUniFc() for the last vertex.
                    int start = thisFromStart ? 0 : shape.hUniFc();
                    shape.hUniFd(start, ownPoints);
                    other.shape.hUniFd(otherFromStart ? 0 : other.shape.hUniFc(), otherPoints);
                    {
                        SUB origin = shape[start];
                        // Returns false at the first pair where c() between the other point's
                        // offset and this shape's direction is zero or more. It returns true only
                        // when every pair gives a negative value.
                        for (i = 0; i < GetVertexCount() - 1; i++)
                        {
                            Bounds direction = ownPoints[i] - origin;
                            for (j = 0; j < other.GetVertexCount() - 1; j++)
                            {
                                if ((otherPoints[j] - origin).c(direction) >= 0d)
                                {
                                    return false;
                                }
                            }
                        }
                        return true;
                    }
                }
            }
        }
    }

    public int GetVertexCount()
    {
        return shape.hUniFv();
    }

    public SUB GetFirstVertex()
    {
        return shape[0];
    }

    public SUB GetLastVertex()
    {
        return shape[shape.hUniFc()];
    }

    /// <summary>
    /// The do-while tests this interval even when next is null. Earlier intervals, reached through
    /// previous, are never tested.
    /// </summary>
    public bool ContainsInChain(double value)
    {
        SweepInterval current = this;
        SweepInterval following;
        do
        {
            if (ApproxMath.IsBetweenDouble(current.low, value, current.high))
            {
                return true;
            }
            following = current.next;
            current = following;
        }
        while (following != null);
        return false;
    }

    /// <summary>
    /// Codes 0 and 1 decide at once, and 1 means overlap. Only 3, a near-zero cross value, repeats
    /// the test with the roles swapped, and a non-zero result from that counts as overlap.
    /// </summary>
    public bool OverlapsWith(SweepInterval other)
    {
        int side = ClassifyVertices(other.shape);
        if (side <= 1)
        {
            return side != 0;
        }
        side = other.ClassifyVertices(shape);
        return side != 0;
    }

    public void ClearSides()
    {
        leftSide.v();
        rightSide.v();
    }

    /// <summary>
    /// Returns low or high of the neighbour whose first or last vertex has the smallest jyx to
    /// point, or -1 with no neighbours. Strict comparisons keep the earlier of two equal values.
    /// </summary>
    public double NearestEndpointValue(SUB point)
    {
        double value = -1d;
        double best = double.MaxValue;
        for (NeighborLink link = links; link != null; link = link.v)
        {
            SweepInterval neighbor = link.d;
            double startDistance = neighbor.GetFirstVertex().jyx(point);
            if (best > startDistance)
            {
                best = startDistance;
                value = neighbor.low;
            }
            double endDistance = neighbor.GetLastVertex().jyx(point);
            if (best > endDistance)
            {
                best = endDistance;
                value = neighbor.high;
            }
        }
        return value;
    }

    /// <summary>
    /// Measures each vertex of other against a base line through two vertices of this shape. It
    /// returns 1 or 3 on the checks below, and 0 when every vertex lies strictly on one side.
    /// </summary>
    private int ClassifyVertices(Polygon other)
    {
        int i;
        int j;
        int k;
        double cross;
        int first = 0;
        int last = shape.hUniFc();
        // When hUniFv() is false, the base line uses the pair with the largest t() of their
        // difference. The !(longest > length) test gives ties to the later pair.
        if (!shape.hUniFv())
        {
            double longest = 0d;
            for (j = 0; j < GetVertexCount() - 1; j++)
            {
                for (k = j + 1; k < GetVertexCount(); k++)
                {
                    double length = (shape[j] - shape[k]).t();
                    if (!(longest > length))
                    {
                        longest = length;
                        first = j;
                        last = k;
                    }
                }
            }
        }
        // For a base line from (0,0) to (2,0), dx is 2 and dy is 0.
        double originX = shape[first].d();
        double originY = shape[first].v();
        double dx = shape[last].d() - originX;
        double dy = shape[last].v() - originY;
        double baseScale = System.Math.Max(System.Math.Abs(dx), System.Math.Abs(dy));
        double firstCross = 0d;
        // The vertex (1,-1) gives cross -1*2 - 1*0 = -2, with scale max(2, 1) = 2.
        for (i = 0; i < other.hUniFv(); i++)
        {
            cross = other[i].v() - originY;
            double offsetX = other[i].d() - originX;
            double scale = System.Math.Max(baseScale, System.Math.Max(System.Math.Abs(cross), System.Math.Abs(offsetX)));
            cross = (other[i].v() - originY) * dx - (other[i].d() - originX) * dy;
            // The relative-equality check gives 1 and the near-zero check gives 3. Both run before
            // any sign comparison.
            if (ApproxMath.AreEqualDoubleRelative(cross, scale))
            {
                return 1;
            }
            if (ApproxMath.IsZeroOrTiny(cross, scale))
            {
                return 3;
            }
            if (i == 0)
            {
                firstCross = cross;
                continue;
            }
            // A sign opposite to the first vertex's cross means vertices lie on both sides of the
            // line.
            if (cross * firstCross < 0d)
            {
                return 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns -1 if blocked, and 2 if CheckSeparation succeeds.
    /// </summary>
    private int TryClassify(SweepInterval other, ref bool thisFromStart, ref bool otherFromStart)
    {
        if (isBlocked)
        {
            return -1;
        }
        bool touching = false;
        if (CheckSeparation(other, ref thisFromStart, ref otherFromStart, ref touching))
        {
            return 2;
        }
        // If shape.hUniFd(other.shape) holds without crossing, the result is 1. With a crossing,
        // this interval becomes blocked and returns 1 if touching, or -1 if not. If the call
        // fails, the result is 2 when touching and 0 otherwise.
        bool crossing = false;
        if (shape.hUniFd(other.shape, ref crossing))
        {
            if (!crossing)
            {
                return 1;
            }
            isBlocked = true;
            blockedAtEnd = shape.hUniFv();
            if (!touching)
            {
                return -1;
            }
            return 1;
        }
        if (!touching)
        {
            return 0;
        }
        return 2;
    }
}
