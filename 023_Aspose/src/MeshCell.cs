/*
 * Holds one piece of a polytope as the parameter span Start to End, with Simplex evaluated over
 * that span and bounded by BoundsTracker. Cells form a doubly linked chain through Previous and
 * Next. Each cell also keeps its own unordered, singly linked neighbor list. TryConnectAt splits a
 * cell, inserting this one after it and copying its neighbors, and Update refreshes the geometry.
 * Classify, CanPassThrough and IntersectsWith compare two cells, and removing a neighbor can drop
 * the cached intervals.
 */
using System;

internal sealed class MeshCell
{
    public Polytope Simplex;
    public Interval2 LeftInterval;
    public Interval2 RightInterval;
    public NeighborNode Neighbors;
    public MeshCell Previous;
    public MeshCell Next;
    public BoundsTracker BoundsTracker;
    public double Start;
    public double End;
    public double MaxExtent;
    public bool IsDegenerate;
    public bool HasCachedBounds;
    public bool IsBlocked;
    public bool IsClosed;
    public bool IsChanged;

    public MeshCell(Polytope polytope)
    {
        LeftInterval = new Interval2();
        RightInterval = new Interval2();
        BoundsTracker = new BoundsTracker();
        Simplex = polytope.SUniFd().c();
    }

    /// <summary>
    /// Unlinks this cell from the chain, drops its neighbors and recomputes geometry for the whole
    /// 0 to 1 span.
    /// </summary>
    public void Reset(Polytope polytope)
    {
        this.Previous = this.Next = null;
        this.Start = 0.0;
        this.End = 1.0;
        this.Neighbors = null;
        this.ResetState(polytope);
    }

    /// <summary>
    /// If either end is NaN, it returns false and changes nothing. Otherwise Simplex is refilled
    /// for the span, the bounds and intervals are refreshed, the cache and changed flags are
    /// cleared, and BoundsTracker.nzx() is returned.
    /// </summary>
    public bool Update(Polytope polytope)
    {
        if (double.IsNaN(Start) || double.IsNaN(End))
            return false;
        polytope.SUniFd(Start, End, Simplex);
        BoundsTracker.d(Simplex);
        LeftInterval.mdq();
        RightInterval.mdq();
        // MaxExtent keeps the larger of the tracker's n() and B() values.
        MaxExtent = Math.Max(BoundsTracker.n(), BoundsTracker.B());
        this.IsDegenerate = Simplex.SUniFd();
        this.HasCachedBounds = false;
        this.IsChanged = false;
        return BoundsTracker.nzx();
    }

    /// <summary>
    /// Splits other at its midpoint: if other spans 0.25 to 0.75, other keeps 0.25 to 0.5 and this
    /// takes 0.5 to 0.75.
    /// </summary>
    public bool TryConnect(MeshCell other)
    {
        return this.TryConnectAt(other, (other.Start + other.End) * 0.5);
    }

    public bool TryConnectAt(MeshCell other, double position)
    {
        // This cell takes the upper part; a position equal to other.End is rejected before other
        // is changed.
        this.Start = position;
        this.End = other.End;
        if (this.Start == this.End)
        {
            this.IsDegenerate = true;
            return false;
        }
        // Other keeps the lower part; a position equal to other.Start marks other degenerate and
        // returns false before any linking.
        other.End = position;
        if (other.Start == other.End)
        {
            other.IsDegenerate = true;
            return false;
        }
        // Inserts this directly after other in the chain and inherits its blocked and closed
        // flags.
        this.Previous = other;
        this.Next = other.Next;
        this.IsBlocked = other.IsBlocked;
        this.IsClosed = other.IsClosed;
        other.Next = this;
        if (this.Next != null)
            this.Next.Previous = this;
        // Copies other's neighbors in reverse order, because AddNeighbor prepends, then adds this
        // cell to each of them; other stays their neighbor too.
        this.Neighbors = null;
        for (NeighborNode node = other.Neighbors; node != null; node = node.v)
            this.AddNeighbor(node.d);
        for (NeighborNode node = this.Neighbors; node != null; node = node.v)
            node.d.AddNeighbor(this);
        return true;
    }

    public MeshCell FindNeighbor(MeshCell cell)
    {
        for (NeighborNode node = this.Neighbors; node != null; node = node.v)
        {
            MeshCell neighbor = node.d;
            if (cell == neighbor)
                return neighbor;
        }
        return null;
    }

    public MeshCell FindAt(double position)
    {
        return this.FindNeighborAt(position);
    }

    public bool HasNeighborAt(double position)
    {
        return this.FindNeighborAt(position) != null;
    }

    /// <summary>
    /// Returns the first neighbor in list order whose Start and End pass
    /// FloatComparisons.IsStrictlyBetween with position, or null if none does.
    /// </summary>
    public MeshCell FindNeighborAt(double position)
    {
        for (NeighborNode node = this.Neighbors; node != null; node = node.v)
        {
            MeshCell neighbor = node.d;
            if (FloatComparisons.IsStrictlyBetween(neighbor.Start, position, neighbor.End))
                return neighbor;
        }
        return null;
    }

    /// <summary>
    /// Prepends in constant time with no duplicate check, so adding a cell twice creates two
    /// entries and RemoveNeighbor drops only one of them.
    /// </summary>
    public void AddNeighbor(MeshCell cell)
    {
        NeighborNode node = new NeighborNode();
        node.d = cell;
        node.v = this.Neighbors;
        this.Neighbors = node;
    }

    /// <summary>
    /// Asks every neighbor to drop this cell and returns true if any of them reports its list
    /// becoming empty; this cell's own list is kept.
    /// </summary>
    public bool UpdateNeighbors()
    {
        bool flag = false;
        for (NeighborNode node = this.Neighbors; node != null; node = node.v)
        {
            MeshCell neighbor = node.d;
            flag |= neighbor.RemoveNeighbor(this);
        }
        return flag;
    }

    public bool RemoveNeighbor(MeshCell cell)
    {
        // With cached bounds, checks whether the neighbors other than cell still cover the left
        // and right mdo() positions; losing either one drops the cache and clears both intervals.
        if (this.HasCachedBounds)
        {
            bool leftFound = false;
            bool rightFound = false;
            for (NeighborNode node = this.Neighbors; node != null; node = node.v)
            {
                MeshCell neighbor = node.d;
                if (cell != neighbor)
                {
                    leftFound |= FloatComparisons.IsStrictlyBetween(neighbor.Start, this.LeftInterval.mdo(), neighbor.End);
                    rightFound |= FloatComparisons.IsStrictlyBetween(neighbor.Start, this.RightInterval.mdo(), neighbor.End);
                }
            }
            if (!leftFound || !rightFound)
            {
                this.HasCachedBounds = false;
                this.LeftInterval.mdq();
                this.RightInterval.mdq();
            }
        }
        // Unlinks only the first node holding cell. The result is true only when that node was the
        // head with nothing after it: removing A from [A] gives true, but from [A, B] or [B, A] it
        // gives false.
        NeighborNode current = this.Neighbors;
        NeighborNode previous = null;
        NeighborNode next;
        for (; current != null; current = next)
        {
            next = current.v;
            if (cell == current.d)
            {
                if (previous != null)
                {
                    previous.v = next;
                    return false;
                }
                this.Neighbors = next;
                return this.Neighbors == null;
            }
            previous = current;
        }
        return false;
    }

    public void ResetState(Polytope polytope)
    {
        this.IsBlocked = this.IsClosed = false;
        this.Update(polytope);
    }

    public void ClearNeighbors()
    {
        this.Neighbors = null;
    }

    public bool HasNeighbors()
    {
        return this.Neighbors != null;
    }

    /// <summary>
    /// Returns 0 when BoundsTracker.nzz rejects the pair. Otherwise it returns the first
    /// non-negative ClassifyAgainst result, tried first from this side and then from other's side
    /// with the flags swapped, or -1 if neither gives one.
    /// </summary>
    public int Classify(MeshCell other, ref bool fromStart, ref bool otherFromStart)
    {
        if (!this.BoundsTracker.nzz(other.BoundsTracker))
            return 0;
        int result = this.ClassifyAgainst(other, ref fromStart, ref otherFromStart);
        if (result >= 0)
            return result;
        int otherResult = other.ClassifyAgainst(this, ref otherFromStart, ref fromStart);
        if (otherResult >= 0)
            return otherResult;
        return -1;
    }

    /// <summary>
    /// Succeeds only when the cells share an endpoint and every offset from the shared vertex to
    /// other's points gives a negative c() product with every offset to this cell's points.
    /// </summary>
    public bool CanPassThrough(MeshCell other, ref bool fromStart, ref bool otherFromStart, ref bool touching)
    {
        // Endpoints are matched with == in this order: first-first, this-last with other-first,
        // this-first with other-last, then last-last. The first match sets each fromStart flag,
        // where true means that cell's start.
        if (other.GetFirstVertex() == this.GetFirstVertex())
        {
            fromStart = otherFromStart = true;
        }
        else
        {
            if (other.GetFirstVertex() == this.GetLastVertex())
            {
                fromStart = false;
                otherFromStart = true;
            }
            else
            {
                if (other.GetLastVertex() == this.GetFirstVertex())
                {
                    fromStart = true;
                    otherFromStart = false;
                }
                else
                {
                    if (other.GetLastVertex() == this.GetLastVertex())
                        fromStart = otherFromStart = false;
                    else
                    {
                        touching = false;
                        return false;
                    }
                }
            }
        }
        touching = true;
        BoundsSource[] ownPoints = new BoundsSource[4];
        BoundsSource[] otherPoints = new BoundsSource[4];
        // Four points are taken from each simplex, starting at the shared end, which is index 0 or
        // SUniFc().
        int ownIndex = fromStart ? 0 : this.Simplex.SUniFc();
        this.Simplex.SUniFd(ownIndex, ownPoints);
        int otherIndex = otherFromStart ? 0 : other.Simplex.SUniFc();
        other.Simplex.SUniFd(otherIndex, otherPoints);
        BoundsSource origin = this.Simplex[ownIndex];
        for (int ownPoint = 0; ownPoint < this.GetVertexCount() - 1; ++ownPoint)
        {
            Offset2D offset = ownPoints[ownPoint] - origin;
            for (int otherPoint = 0; otherPoint < other.GetVertexCount() - 1; ++otherPoint)
            {
                if ((otherPoints[otherPoint] - origin).c(offset) >= 0.0)
                    return false;
            }
        }
        return true;
    }

    public int GetVertexCount()
    {
        return this.Simplex.SUniFv();
    }

    public BoundsSource GetFirstVertex()
    {
        return this.Simplex[0];
    }

    public BoundsSource GetLastVertex()
    {
        return this.Simplex[this.Simplex.SUniFc()];
    }

    /// <summary>
    /// Walks forward only, through Next from this cell, and returns true at the first cell whose
    /// span accepts position under IsStrictlyBetween.
    /// </summary>
    public bool ContainsInChain(double position)
    {
        MeshCell cell = this;
        while (!FloatComparisons.IsStrictlyBetween(cell.Start, position, cell.End))
        {
            cell = cell.Next;
            if (cell == null)
                return false;
        }
        return true;
    }

    /// <summary>
    /// A relation of 0 or 1 from this side decides the result. Only 3, the near-zero case, defers
    /// to other's view, where any nonzero relation counts as intersecting.
    /// </summary>
    public bool IntersectsWith(MeshCell other)
    {
        int ownRelation = this.GetSideRelation(other.Simplex);
        if (ownRelation <= 1)
            return ownRelation != 0;
        int otherRelation = other.GetSideRelation(this.Simplex);
        return otherRelation != 0;
    }

    public void ResetIntervals()
    {
        this.LeftInterval.v();
        this.RightInterval.v();
    }

    /// <summary>
    /// Returns the Start or End parameter of the neighbor endpoint nearest to point by ikl, keeping
    /// the earlier one on ties, or -1.0 when there are no neighbors.
    /// </summary>
    public double NearestBoundary(BoundsSource point)
    {
        double nearest = -1.0;
        double minDistance = double.MaxValue;
        for (NeighborNode node = this.Neighbors; node != null; node = node.v)
        {
            MeshCell neighbor = node.d;
            double startDistance = neighbor.GetFirstVertex().ikl(point);
            if (minDistance > startDistance)
            {
                minDistance = startDistance;
                nearest = neighbor.Start;
            }
            double endDistance = neighbor.GetLastVertex().ikl(point);
            if (minDistance > endDistance)
            {
                minDistance = endDistance;
                nearest = neighbor.End;
            }
        }
        return nearest;
    }

    int GetSideRelation(Polytope other)
    {
        int firstIndex = 0;
        int lastIndex = this.Simplex.SUniFc();
        // When SUniFv() is false, the reference line runs through the vertex pair farthest apart
        // by t(), with later equal pairs winning; otherwise it runs from the first vertex to the
        // last.
        if (!this.Simplex.SUniFv())
        {
            double maxDistance = 0.0;
            for (int first = 0; first < this.GetVertexCount() - 1; ++first)
            {
                for (int second = first + 1; second < this.GetVertexCount(); ++second)
                {
                    double distance = (this.Simplex[first] - this.Simplex[second]).t();
                    if (maxDistance <= distance)
                    {
                        maxDistance = distance;
                        firstIndex = first;
                        lastIndex = second;
                    }
                }
            }
        }
        double originX = this.Simplex[firstIndex].d();
        double originY = this.Simplex[firstIndex].v();
        double directionX = this.Simplex[lastIndex].d() - originX;
        double directionY = this.Simplex[lastIndex].v() - originY;
        double directionScale = Math.Max(Math.Abs(directionX), Math.Abs(directionY));
        double firstSide = 0.0;
        for (int index = 0; index < other.SUniFv(); ++index)
        {
            double offsetY = other[index].v() - originY;
            double offsetX = other[index].d() - originX;
            double scale = Math.Max(directionScale, Math.Max(Math.Abs(offsetY), Math.Abs(offsetX)));
            // Cross product of offset and direction: with origin (0,0) and direction (1,0), the
            // point (0,1) gives 1 and (0,-1) gives -1, so they straddle the line and the result is
            // 1.
            double side = (other[index].v() - originY) * directionX - (other[index].d() - originX) * directionY;
            // IsRelativelyZeroDouble is tested first and returns 1; only when it fails can
            // IsNearZeroRelative return 3.
            if (FloatComparisons.IsRelativelyZeroDouble(side, scale))
                return 1;
            if (FloatComparisons.IsNearZeroRelative(side, scale))
                return 3;
            if (index == 0)
                firstSide = side;
            else if (side * firstSide < 0.0)
                return 1;
        }
        return 0;
    }

    private int ClassifyAgainst(MeshCell other, ref bool fromStart, ref bool otherFromStart)
    {
        if (this.IsBlocked)
            return -1;
        Boolean touching = false;
        if (this.CanPassThrough(other, ref fromStart, ref otherFromStart, ref touching))
            return 2;
        Boolean contained = false;
        // When SUniFd accepts other's simplex with contained set, this cell becomes blocked,
        // IsClosed takes SUniFv(), and the result is 1 if the cells touch, else -1. Without
        // containment the result is 1.
        if (this.Simplex.SUniFd(other.Simplex, ref contained))
        {
            if (!contained)
                return 1;
            this.IsBlocked = true;
            this.IsClosed = this.Simplex.SUniFv();
            if (!touching)
                return -1;
            return 1;
        }
        if (!touching)
            return 0;
        return 2;
    }
}
