/*
 * Manages a sub-range [tStart, tEnd] of a source curve: Recompute blends the source over that
 * range into a private copy of its points and refreshes the bounding box and split score. Spans of
 * one curve are chained through previous/next. Each span also keeps a singly linked NodeLink list
 * of neighbour spans, which SplitWith copies and registers in both directions. CompareOverlap,
 * CheckSeparation and IsOverlapping classify how two spans relate, setting isLocked and isFlipped
 * as a side effect. leftBounds and rightBounds hold per-end state that Recompute resets and
 * UnlinkNeighbour may clear.
 */
using System;

internal sealed class SpanNode
{
	/// <summary>
	/// Private clone of the source, so Blend can overwrite it without touching the source curve.
	/// </summary>
	public NodeBase2 vertices;

	public IntersectionState leftBounds = new IntersectionState();

	public IntersectionState rightBounds = new IntersectionState();

	public NodeLink neighbours;

	public SpanNode previous;

	public SpanNode next;

	public BoundingBox5 bounds = new BoundingBox5();

	/// <summary>
	/// Set to 0 and 1 by Initialize. If either end is NaN, Recompute refuses to run.
	/// </summary>
	public double tStart;

	public double tEnd;

	/// <summary>
	/// The larger of the box's width and height after the last Recompute.
	/// </summary>
	public double splitScore;

	public bool collapsed;

	public bool cacheStale;

	public bool isLocked;

	public bool isFlipped;

	public bool isDirty;

	/// <summary>
	/// tStart and tEnd stay 0.0 here; Initialize gives the full 0..1 range.
	/// </summary>
	public SpanNode(NodeBase2 source)
	{
		this.vertices = source.Clone();
	}

	public void Initialize(NodeBase2 source)
	{
		this.previous = (this.next = null);
		this.tStart = 0.0;
		this.tEnd = 1.0;
		this.neighbours = null;
		this.Setup(source);
	}

	/// <summary>
	/// Returns false without touching anything if either parameter is NaN. Otherwise it returns the
	/// bounding box's validity, and it clears cacheStale and isDirty either way.
	/// </summary>
	public bool Recompute(NodeBase2 source)
	{
		if (double.IsNaN(this.tStart) || double.IsNaN(this.tEnd))
		{
			return false;
		}
		source.Blend(this.tStart, this.tEnd, this.vertices);
		this.bounds.AddCurve(this.vertices);
		this.leftBounds.Reset();
		this.rightBounds.Reset();
		this.splitScore = Math.Max(this.bounds.Width(), this.bounds.Height());
		this.collapsed = this.vertices.IsEmpty();
		this.cacheStale = false;
		this.isDirty = false;
		return this.bounds.IsValid();
	}

	/// <summary>
	/// Splits at the midpoint: for other covering [0.25, 0.75], t is 0.5, so other keeps [0.25,
	/// 0.5] and this takes [0.5, 0.75].
	/// </summary>
	public bool TrySplit(SpanNode other)
	{
		return this.SplitWith(other, (other.tStart + other.tEnd) * 0.5);
	}

	/// <summary>
	/// This takes the upper part [t, other.tEnd] and other is cut to [other.tStart, t]. If t equals
	/// other.tEnd, this is marked collapsed and other is left unchanged. If t equals other.tStart,
	/// other becomes zero-length and collapsed. Both cases return false before any linking. Points
	/// and bounds are not refreshed here; Recompute does that.
	/// </summary>
	public bool SplitWith(SpanNode other, double t)
	{
		this.tStart = t;
		this.tEnd = other.tEnd;
		if (this.tStart == this.tEnd)
		{
			this.collapsed = true;
			return false;
		}
		other.tEnd = t;
		if (other.tStart == other.tEnd)
		{
			other.collapsed = true;
			return false;
		}
		// Splices this directly after other in the previous/next chain.
		this.previous = other;
		this.next = other.next;
		this.isLocked = other.isLocked;
		this.isFlipped = other.isFlipped;
		other.next = this;
		if (this.next != null)
		{
			this.next.previous = this;
		}
		// Copies other's neighbours (prepending, so their order reverses) and then adds this to
		// each neighbour's own list, keeping the links two-way.
		NodeLink link = other.neighbours;
		this.neighbours = null;
		while (link != null)
		{
			this.AddNeighbour(link.node);
			link = link.next;
		}
		link = this.neighbours;
		while (link != null)
		{
			link.node.AddNeighbour(this);
			link = link.next;
		}
		return true;
	}

	public SpanNode FindNeighbour(SpanNode span)
	{
		for (NodeLink link = this.neighbours; link != null; link = link.next)
		{
			SpanNode neighbour = link.node;
			if (span == neighbour)
			{
				return neighbour;
			}
		}
		return null;
	}

	public SpanNode FindSpan(double t)
	{
		return this.FindSpanContaining(t);
	}

	public bool ContainsParam(double t)
	{
		return this.FindSpanContaining(t) != null;
	}

	/// <summary>
	/// Scans the most recently added neighbours first and returns the first one whose range passes
	/// NumericComparer.IsOppositeSide with t.
	/// </summary>
	public SpanNode FindSpanContaining(double t)
	{
		for (NodeLink link = this.neighbours; link != null; link = link.next)
		{
			SpanNode neighbour = link.node;
			if (NumericComparer.IsOppositeSide(neighbour.tStart, t, neighbour.tEnd))
			{
				return neighbour;
			}
		}
		return null;
	}

	/// <summary>
	/// Prepends in constant time and does not check for duplicates.
	/// </summary>
	public void AddNeighbour(SpanNode span)
	{
		NodeLink link = new NodeLink();
		link.node = span;
		link.next = this.neighbours;
		this.neighbours = link;
	}

	/// <summary>
	/// Removes this from every neighbour's list but leaves this span's own list intact. Returns
	/// true if any neighbour's list became empty.
	/// </summary>
	public bool UnlinkFromNeighbours()
	{
		bool emptied = false;
		for (NodeLink link = this.neighbours; link != null; link = link.next)
		{
			SpanNode neighbour = link.node;
			emptied |= neighbour.UnlinkNeighbour(this);
		}
		return emptied;
	}

	/// <summary>
	/// While cacheStale holds, both end states are kept only if the remaining neighbours still
	/// cover both stored parameters; otherwise both are reset. Only the first link to span is
	/// removed. The method returns true only when that link was the head and the list is now empty.
	/// </summary>
	public bool UnlinkNeighbour(SpanNode span)
	{
		if (this.cacheStale)
		{
			bool leftCovered = false;
			bool rightCovered = false;
			NodeLink link = this.neighbours;
			while (link != null)
			{
				SpanNode neighbour = link.node;
				if (span != neighbour)
				{
					leftCovered |= NumericComparer.IsOppositeSide(neighbour.tStart, this.leftBounds.GetParameter(), neighbour.tEnd);
					rightCovered |= NumericComparer.IsOppositeSide(neighbour.tStart, this.rightBounds.GetParameter(), neighbour.tEnd);
				}
				link = link.next;
			}
			if (!leftCovered || !rightCovered)
			{
				this.cacheStale = false;
				this.leftBounds.Reset();
				this.rightBounds.Reset();
			}
		}
		NodeLink current = this.neighbours;
		NodeLink before = null;
		while (current != null)
		{
			NodeLink following = current.next;
			if (span == current.node)
			{
				if (before != null)
				{
					before.next = following;
					return false;
				}
				this.neighbours = following;
				return this.neighbours == null;
			}
			before = current;
			current = following;
		}
		return false;
	}

	/// <summary>
	/// Clears the lock and flip flags, then recomputes, discarding Recompute's result.
	/// </summary>
	public void Setup(NodeBase2 source)
	{
		this.isLocked = (this.isFlipped = false);
		this.Recompute(source);
	}

	public void ClearNeighbours()
	{
		this.neighbours = null;
	}

	public bool HasNeighbours()
	{
		return this.neighbours != null;
	}

	/// <summary>
	/// Returns 0 when the boxes do not contain each other. Otherwise it tries TestOverlap from this
	/// side, then with roles swapped; the ref flags are swapped too, so each stays tied to its own
	/// span. It returns -1 when neither side decides.
	/// </summary>
	public int CompareOverlap(SpanNode other, ref bool fromStart, ref bool otherFromStart)
	{
		if (!this.bounds.Contains(other.bounds))
		{
			return 0;
		}
		int result = this.TestOverlap(other, ref fromStart, ref otherFromStart);
		if (result >= 0)
		{
			return result;
		}
		result = other.TestOverlap(this, ref otherFromStart, ref fromStart);
		if (result >= 0)
		{
			return result;
		}
		return -1;
	}

	/// <summary>
	/// Looks for a shared endpoint in this order: first/first, other's first with this last,
	/// other's last with this first, then last/last. It returns true only if every point of other
	/// near that end projects negatively onto every direction from the shared point to this span's
	/// points, meaning the two spans leave it on opposite sides.
	/// </summary>
	public bool CheckSeparation(SpanNode other, ref bool fromStart, ref bool otherFromStart, ref bool touching)
	{
		if (other.GetFirstPoint() == this.GetFirstPoint())
		{
			otherFromStart = (fromStart = true);
		}
		else if (other.GetFirstPoint() == this.GetLastPoint())
		{
			fromStart = false;
			otherFromStart = true;
		}
		else if (other.GetLastPoint() == this.GetFirstPoint())
		{
			fromStart = true;
			otherFromStart = false;
		}
		else
		{
			if (other.GetLastPoint() != this.GetLastPoint())
			{
				touching = false;
				return false;
			}
			otherFromStart = (fromStart = false);
		}
		touching = true;
		DoublePoint2[] points = new DoublePoint2[4];
		DoublePoint2[] otherPoints = new DoublePoint2[4];
		// GetWidth() serves as the last point's index, as in GetLastPoint.
		int index = (fromStart ? 0 : this.vertices.GetWidth());
		this.vertices.GetPointsFrom(index, points);
		other.vertices.GetPointsFrom(otherFromStart ? 0 : other.vertices.GetWidth(), otherPoints);
		DoublePoint2 origin = this.vertices[index];
		for (int i = 0; i < this.GetPointCount() - 1; i++)
		{
			Vector2D direction = points[i] - origin;
			for (int j = 0; j < other.GetPointCount() - 1; j++)
			{
				if ((otherPoints[j] - origin).DotProduct(direction) >= 0.0)
				{
					return false;
				}
			}
		}
		return true;
	}

	public int GetPointCount()
	{
		return this.vertices.GetCount();
	}

	public DoublePoint2 GetFirstPoint()
	{
		return this.vertices[0];
	}

	public DoublePoint2 GetLastPoint()
	{
		return this.vertices[this.vertices.GetWidth()];
	}

	/// <summary>
	/// Walks this span and every following one through next.
	/// </summary>
	public bool ReachesParam(double t)
	{
		SpanNode span = this;
		do
		{
			if (NumericComparer.IsOppositeSide(span.tStart, t, span.tEnd))
			{
				return true;
			}
		}
		while ((span = span.next) != null);
		return false;
	}

	/// <summary>
	/// ClassifySide yields 0, 1 or 3. A 3 means "only near-zero in single precision", so the test
	/// is repeated with other's baseline.
	/// </summary>
	public bool IsOverlapping(SpanNode other)
	{
		int side = this.ClassifySide(other.vertices);
		if (side <= 1)
		{
			return side != 0;
		}
		side = other.ClassifySide(this.vertices);
		return side != 0;
	}

	public void ResetBounds()
	{
		this.leftBounds.MarkHit();
		this.rightBounds.MarkHit();
	}

	/// <summary>
	/// Uses Chebyshev distance to each neighbour's endpoints, with strict comparison so ties keep
	/// the earlier candidate. Returns -1 when there are no neighbours.
	/// </summary>
	public double GetNearestParam(DoublePoint2 point)
	{
		double result = -1.0;
		double minDistance = double.MaxValue;
		for (NodeLink link = this.neighbours; link != null; link = link.next)
		{
			SpanNode neighbour = link.node;
			double startDistance = neighbour.GetFirstPoint().ChebyshevDistance(point);
			if (minDistance > startDistance)
			{
				minDistance = startDistance;
				result = neighbour.tStart;
			}
			double endDistance = neighbour.GetLastPoint().ChebyshevDistance(point);
			if (minDistance > endDistance)
			{
				minDistance = endDistance;
				result = neighbour.tEnd;
			}
		}
		return result;
	}

	/// <summary>
	/// The baseline runs from the first point to the last. For a non-leaf it uses the farthest pair
	/// of points, with later pairs winning ties. The result is 1 if any cross product is zero in
	/// double relative precision or the signs differ, 3 if one is zero only in single precision,
	/// and 0 if all points lie strictly on one side.
	/// </summary>
	private int ClassifySide(NodeBase2 other)
	{
		int startIndex = 0;
		int endIndex = this.vertices.GetWidth();
		if (!this.vertices.IsLeaf())
		{
			double maxDistance = 0.0;
			for (int i = 0; i < this.GetPointCount() - 1; i++)
			{
				for (int j = i + 1; j < this.GetPointCount(); j++)
				{
					double distance = (this.vertices[i] - this.vertices[j]).LengthSquared();
					if (!(maxDistance > distance))
					{
						maxDistance = distance;
						startIndex = i;
						endIndex = j;
					}
				}
			}
		}
		double originX = this.vertices[startIndex].GetX();
		double originY = this.vertices[startIndex].GetY();
		double dirX = this.vertices[endIndex].GetX() - originX;
		double dirY = this.vertices[endIndex].GetY() - originY;
		double firstSide;
		double tolerance;
		double baseScale = Math.Max(Math.Abs(dirX), Math.Abs(dirY));
		firstSide = 0.0;
		for (int k = 0; k < other.GetCount(); k++)
		{
			double offsetY = other[k].GetY() - originY;
			double offsetX = other[k].GetX() - originX;
			tolerance = Math.Max(baseScale, Math.Max(Math.Abs(offsetY), Math.Abs(offsetX)));
			// For the baseline (0,0)->(2,0), the point (1,1) gives cross 2 and (1,-1) gives -2.
			// Their product is negative, so the result is 1.
			double cross = (other[k].GetY() - originY) * dirX - (other[k].GetX() - originX) * dirY;
			if (NumericComparer.AreEqualRelativeDouble(cross, tolerance))
			{
				return 1;
			}
			if (NumericComparer.AreEqualRelativeSingle(cross, tolerance))
			{
				return 3;
			}
			if (k == 0)
			{
				firstSide = cross;
			}
			else if (cross * firstSide < 0.0)
			{
				return 1;
			}
		}
		return 0;
	}

	/// <summary>
	/// Returns -1 if locked or undecided, 2 when separated at a shared end, and 1 when other is
	/// contained. Containment with the inside flag locks this span and sets isFlipped from IsLeaf;
	/// it then returns 1 only if the spans touch. Otherwise the result is 2 if they touch and 0 if
	/// not.
	/// </summary>
	private int TestOverlap(SpanNode other, ref bool fromStart, ref bool otherFromStart)
	{
		if (this.isLocked)
		{
			return -1;
		}
		bool touching = false;
		if (this.CheckSeparation(other, ref fromStart, ref otherFromStart, ref touching))
		{
			return 2;
		}
		bool inside = false;
		if (this.vertices.Contains(other.vertices, ref inside))
		{
			if (!inside)
			{
				return 1;
			}
			this.isLocked = true;
			this.isFlipped = this.vertices.IsLeaf();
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
