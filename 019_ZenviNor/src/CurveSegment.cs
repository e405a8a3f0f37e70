/*
 * Models one curve piece (linear, quadratic, cubic or conic by SegmentKind) as a chain of nodes
 * ordered by parameter, from headNode at t=0 through parent links to tailNode at t=1. Each node
 * carries a ring of RingNode half-edges that joins it to coincident points on other segments.
 * Region2 spans between neighbouring nodes hold winding values in ConstraintNode X/Y positions.
 * ComputeWindingTotal, AdjustWinding*, ApplyWinding and TryPropagate fill unknown windings from
 * known ones, and the TraceBoundary* methods walk spans to pick the next boundary segment. stamp
 * and markedCount are shared counters that tell when every counted edge is marked.
 */
using System.Collections.Generic;

internal sealed class CurveSegment
{
	#region Fields

	/// <summary>
	/// Owner element; IsDomainFlipped, IsDomainClosed and IsDomainLocked only forward to its
	/// IsVisible, IsLocked and IsEnabled, and GetDomainSummary reads its owner.
	/// </summary>
	private ElementNode3 domain;
	/// <summary>
	/// Neighbour links are only stored and returned here; Initialize clears leftLink but leaves
	/// rightLink as it was.
	/// </summary>
	private CurveSegment leftLink;
	private CurveSegment rightLink;

	/// <summary>
	/// Both end nodes are created once per object and re-initialised by Initialize, so the object
	/// can be reused. headNode is a ConstraintNode and is also used wherever a SurfaceNode is
	/// expected.
	/// </summary>
	private ConstraintNode headNode = new ConstraintNode();
	private SurfaceNode tailNode = new SurfaceNode();
	/// <summary>
	/// Held by reference, not copied. Index 0 is the start point and CurveMath.cytd(mode) gives the
	/// index of the last point, so the array must be at least that long for the current mode.
	/// </summary>
	private Vector22[] controlPoints;
	/// <summary>
	/// Filled by InitializeLinear, InitializeBezier and InitializeHermite. The comparison
	/// operators, IsAtStart, IsAtEnd and CollectCrossings read it; Initialize alone does not reset
	/// it.
	/// </summary>
	private BoundingBox3 sampler;
	/// <summary>
	/// Passed unchanged as the second argument to every CurveMath evaluator, together with
	/// controlPoints.
	/// </summary>
	private float parameter;

	/// <summary>
	/// Raised by IncrementStamp and lowered by UnmarkEdge, while markedCount rises once per edge
	/// that MarkEdge newly flags. IsFullyMarked compares the two.
	/// </summary>
	private int stamp;
	private int markedCount;
	private SegmentKind mode;
	/// <summary>
	/// Per-pass flag used by TryVisit and cleared by ResetVisit; ClearMarks clears it on every
	/// segment reached through a chain's rings.
	/// </summary>
	private bool visited;
	#endregion
	#region Static methods
	/// <summary>
	/// Orders segments by the lowest Y of their bounding box. Two segments with equal MinY compare
	/// false both ways, so callers sorting with these see them as equal.
	/// </summary>
	public static bool operator <(CurveSegment left, CurveSegment right)
	{
		return left.sampler.MinY() < right.sampler.MinY();
	}
	public static bool operator >(CurveSegment left, CurveSegment right)
	{
		return left.sampler.MinY() > right.sampler.MinY();
	}
	#endregion
	#region Methods

	/// <summary>
	/// Returns the owner of the domain; locking, MarkFinished and the worklist used by
	/// ResolveOverlaps and ClearChain are all reached through it.
	/// </summary>
	public ParseState4 GetDomainSummary()
	{
		return domain.GetOwner();
	}
	public BoundingBox3 GetSampler()
	{
		return sampler;
	}
	public ElementNode3 GetDomain()
	{
		return domain;
	}
	public void SetDomain(ElementNode3 value)
	{
		domain = value;
	}
	public ConstraintNode GetHeadNode()
	{
		return headNode;
	}
	public SurfaceNode GetTailNode()
	{
		return tailNode;
	}
	public SegmentKind GetMode()
	{
		return mode;
	}
	public void SetMode(SegmentKind value)
	{
		mode = value;
	}
	public bool IsDomainFlipped()
	{
		return domain.IsVisible();
	}
	public bool IsDomainClosed()
	{
		return domain.IsLocked();
	}
	public int GetStamp()
	{
		return stamp;
	}
	public CurveSegment GetLeftLink()
	{
		return leftLink;
	}
	public void SetLeftLink(CurveSegment value)
	{
		leftLink = value;
	}
	public CurveSegment GetRightLink()
	{
		return rightLink;
	}
	public void SetRightLink(CurveSegment value)
	{
		rightLink = value;
	}
	public Vector22[] GetControlPoints()
	{
		return controlPoints;
	}
	public float GetParameter()
	{
		return parameter;
	}
	/// <summary>
	/// Resets the segment to a fresh two-node chain: head at key 0 on points[0], tail at key 1.0 on
	/// the last control point, with both counters zero so IsFullyMarked is true at once. The head's
	/// parent is set to the tail before the tail is initialised with the head as its second
	/// argument, which closes the link in both directions.
	/// </summary>
	public void Initialize(Vector22[] points, float weight, ElementNode3 source, SegmentKind kind)
	{
		domain = source;
		leftLink = null;
		controlPoints = points;
		parameter = weight;
		mode = kind;
		stamp = 0;
		markedCount = 0;
		visited = false;
		ConstraintNode head = headNode;
		// The head gets a null second argument (no predecessor) and key 0.
		head.Initialize3(this, null, 0, points[0]);
		SurfaceNode tail = tailNode;
		head.SetParent(tail);
		// The end point index depends on mode, which is why mode is assigned above before this
		// call.
		tail.Initialize(this, head, 1.0, controlPoints[CurveMath.cytd(mode)]);
	}

	/// <summary>
	/// Tries the node's own edges first and, only if that yields nothing, the edges of the segment
	/// found through the node's ring; the first non-null span wins. first, second and resolved are
	/// shared between both attempts.
	/// </summary>
	public Region2 FindCrossing(SurfaceNode node, ref SurfaceNode first, ref SurfaceNode second, ref bool resolved)
	{
		Region2 region = FindCrossingFromEdges(node, ref first, ref second, ref resolved);
		if (region != null)
		{
			return region;
		}
		region = FindCrossingFromFace(node, ref first, ref second, ref resolved);
		if (region != null)
		{
			return region;
		}
		return null;
	}

	/// <summary>
	/// Looks at the edge toward the parent (via GetRootNode) and then the edge toward the owner.
	/// Edges whose X and Y steps are both zero are ignored. The first usable pair is saved into
	/// first/second only while second is still null, so earlier calls keep priority. An unvisited
	/// edge with a known X position yields its span; an unvisited edge without one sets resolved to
	/// false and the search goes on.
	/// </summary>
	public Region2 FindCrossingFromEdges(SurfaceNode node, ref SurfaceNode first, ref SurfaceNode second, ref bool resolved)
	{
		{
			ConstraintNode root = node.GetRootNode();
			if (root != null)
			{
				if (!(root.GetXStep() == 0 && root.GetYStep() == 0))
				{
					SurfaceNode parent = root.GetParent();
					if (second == null)
					{
						first = node;
						second = parent;
					}
					if (!root.IsVisited())
					{
						if (root.GetXPosition() != NoPosition)
						{
							return CreateSpanBetween(node, parent);
						}
						resolved = false;
					}
				}
			}
		}
		{
			ConstraintNode owner = node.GetOwner();
			if (owner != null)
			{
				if (!(owner.GetXStep() == 0 && owner.GetYStep() == 0))
				{
					if (second == null)
					{
						first = node;
						second = owner;
					}
					if (!owner.IsVisited())
					{
						if (owner.GetXPosition() != NoPosition)
						{
							return CreateSpanBetween(node, owner);
						}
						resolved = false;
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Moves one step around the node's half-edge ring and lets the segment anchoring that entry
	/// run the edge search from its own node. The ring is assumed to have a next entry.
	/// </summary>
	public Region2 FindCrossingFromFace(SurfaceNode node, ref SurfaceNode first, ref SurfaceNode second, ref bool resolved)
	{
		RingNode next = node.GetHalfEdges().GetNext();
		CurveSegment anchor = next.GetAnchor();
		Region2 region = anchor.FindCrossingFromEdges(next.GetList(), ref first, ref second, ref resolved);

		return region;
	}


	/// <summary>
	/// A forward span (toward the parent) is stored as the lighter node's bound object and a
	/// backward span (toward the owner) as the node's region. When from is lighter than to, the
	/// forward span of from is returned; otherwise its backward span. For example, from at 0.2 and
	/// to at 0.5 returns from's bound object.
	/// </summary>
	public Region2 CreateSpanBetween(SurfaceNode from, SurfaceNode to)
	{
		if (from.GetWeight() < to.GetWeight())
		{
			return from.AsNode().GetBoundObject();
		}
		return from.GetRegion();
	}
	/// <summary>
	/// Reads the winding of the edge in the to→from direction (X position for lower, Y position for
	/// upper). They are swapped for a flipped domain before the full classification runs.
	/// </summary>
	public bool ClassifyPair(SurfaceNode from, SurfaceNode to, int lowerMask, int upperMask, PathGeometry2.ClassifyRule rule)
	{
		int lower = GetWindingOffset(to, from);
		int upper = GetWindingLimit(to, from);
		if (IsDomainFlipped())
		{
			MathUtil2.bzmw<int>(ref lower, ref upper);
		}
		return ClassifyPair(lowerMask, upperMask, from, to, rule, ref lower, ref upper);
	}

	/// <summary>
	/// Computes the winding before and after crossing this span on both sides, masks them into four
	/// bits and looks the rule up in classifyTable. Example, not flipped: startBefore 1, startAfter
	/// 0, endBefore 0, endAfter 0 with lowerMask 1 gives index [rule,1,0,0,0]. lower and upper are
	/// advanced in place, so a caller looping over a span ring carries the running winding from one
	/// span to the next.
	/// </summary>
	public bool ClassifyPair(int lowerMask, int upperMask, SurfaceNode from, SurfaceNode to, PathGeometry2.ClassifyRule rule, ref int lower, ref int upper)
	{
		int startBefore = 0;
		int startAfter = 0;
		int endBefore = 0;
		int endAfter = 0;
		ComputeIntervals(from, to, ref lower, ref upper, ref startBefore, ref startAfter, ref endBefore, ref endAfter);
		bool flag_00;
		bool flag_01;
		bool flag_10;
		bool flag_11;
		// A flipped domain takes the lower mask from the end side and the upper mask from the
		// start side, mirroring the swap done by ComputeIntervals.
		if (IsDomainFlipped())
		{
			flag_00 = ((endBefore & lowerMask) != 0);
			flag_01 = ((endAfter & lowerMask) != 0);
			flag_10 = ((startBefore & upperMask) != 0);
			flag_11 = ((startAfter & upperMask) != 0);
		}
		else
		{
			flag_00 = ((startBefore & lowerMask) != 0);
			flag_01 = ((startAfter & lowerMask) != 0);
			flag_10 = ((endBefore & upperMask) != 0);
			flag_11 = ((endAfter & upperMask) != 0);
		}
		return classifyTable[(int)rule, flag_00 ? 1 : 0, flag_01 ? 1 : 0, flag_10 ? 1 : 0, flag_11 ? 1 : 0];
	}

	/// <summary>
	/// Starts from the X position of the edge between the two nodes and asks the edge to Resolve it
	/// when it is unset. The lower step is subtracted only if the winding is nonzero and the
	/// stepped value orders before it by IsOrderedBefore. Example: winding 2, step 1 gives 1, which
	/// orders before 2, so 1 is returned. With step −1 the result would be 3, which does not order
	/// before 2, so 2 is kept. NoPosition is returned unchanged.
	/// </summary>
	public int GetWindingOffset(SurfaceNode from, SurfaceNode to)
	{
		ConstraintNode node = from.SelectLighter(to);
		{
			int winding = node.GetXPosition();
			if (winding == NoPosition)
			{
				winding = node.Resolve();
			}

			if (winding == NoPosition)
			{
				return winding;
			}

			int step = GetLowerWinding(from, to);
			if (!(winding == 0 || IsOrderedBefore(winding - step, winding) == false || winding == NoPosition))
			{
				winding -= step;
			}

			return winding;
		}
	}


	/// <summary>
	/// The end→start direction of the span; GetReverseWindingOffset below uses start→end.
	/// </summary>
	public int GetWindingOffset(Region2 region)
	{
		SurfaceNode start = region.eaml();
		SurfaceNode end = region.eamm();

		return GetWindingOffset(end, start);
	}

	public int GetReverseWindingOffset(Region2 region)
	{
		SurfaceNode start = region.eaml();
		SurfaceNode end = region.eamm();

		return GetWindingOffset(start, end);
	}
	/// <summary>
	/// Stores each side's winding before the crossing, then subtracts that side's step and writes
	/// the result back into first/second and into the "after" outputs. Example, not flipped: first
	/// 3, second 1, lowerStep 1, upperStep −1 gives startBefore 3, startAfter 2, endBefore 1,
	/// endAfter 2, and first = second = 2. When flipped, the start side reads second with the lower
	/// step and the end side reads first with the upper step.
	/// </summary>
	public void ComputeIntervals(SurfaceNode from, SurfaceNode to, ref int first, ref int second, ref int startBefore, ref int startAfter, ref int endBefore, ref int endAfter)
	{
		int lowerStep;
		{
			lowerStep = GetLowerWinding(from, to);
			int upperStep = GetUpperWinding(from, to);
			if (IsDomainFlipped())
			{
				startBefore = second;
				int shiftedSecond;
				second = shiftedSecond = second - lowerStep;
				startAfter = shiftedSecond;
				endBefore = first;
				int shiftedFirst;
				first = shiftedFirst = first - upperStep;
				endAfter = shiftedFirst;
			}
			else
			{
				startBefore = first;
				first = startAfter = first - lowerStep;
				endBefore = second;
				second = endAfter = second - upperStep;
			}
		}
	}

	/// <summary>
	/// Single-winding form: previous receives the incoming value and current is stepped, except
	/// that NoPosition is left untouched so an unset winding stays unset.
	/// </summary>
	public void ComputeIntervals(SurfaceNode from, SurfaceNode to, ref int previous, ref int current)
	{
		{
			int step = GetLowerWinding(from, to);
			previous = current;
			if (current == NoPosition)
			{
				return;
			}

			current -= step;
		}
	}
	/// <summary>
	/// Like the form above but also copies the stepped value to result, with no NoPosition check.
	/// </summary>
	public void ComputeIntervals(SurfaceNode from, SurfaceNode to, ref int current, ref int previous, ref int result)
	{
		{
			int step = GetLowerWinding(from, to);
			previous = current;
			current -= step;
			result = current;
		}
	}
	/// <summary>
	/// The step lives on the lighter node's edge. Crossing it from the lighter side negates it, and
	/// crossing from the heavier side uses it as stored. Example: XStep 1 gives −1 for from at 0.2
	/// and to at 0.5, and +1 the other way. Equal weights take the second branch.
	/// </summary>
	public static int GetLowerWinding(SurfaceNode from, SurfaceNode to)
	{
		if (from.GetWeight() < to.GetWeight())
		{
			return -from.AsNode().GetXStep();
		}
		return to.AsNode().GetXStep();
	}
	public static int GetUpperWinding(SurfaceNode from, SurfaceNode to)
	{
		if (from.GetWeight() < to.GetWeight())
		{
			return -from.AsNode().GetYStep();
		}
		return to.AsNode().GetYStep();
	}
	/// <summary>
	/// True exactly when one of the windings before and after the crossing is zero and the other is
	/// not, as given by orderTable. Example: winding 1 and step 1 give previous 1 and after 0, so
	/// the result is true.
	/// </summary>
	public bool IsOrdered(SurfaceNode from, SurfaceNode to)
	{
		int winding = GetWindingOffset(to, from);
		return IsOrdered(from, to, ref winding);
	}

	public bool IsOrdered(SurfaceNode from, SurfaceNode to, ref int winding)
	{
		int previous = 0;
		ComputeIntervals(from, to, ref previous, ref winding);
		bool flag_0 = (previous != 0);
		bool flag_1 = (winding != 0);
		return orderTable[flag_0 ? 1 : 0, flag_1 ? 1 : 0];
	}
	/// <summary>
	/// Emits the curve between two nodes at most once: the lighter node's edge is flagged, and a
	/// second call returns false. The sub-curve polygon is solved, and if the solver rejects its
	/// first result the piece is emitted as a straight line. A Conic kind falls to the default
	/// branch, appends nothing and still returns true.
	/// </summary>
	public bool EmitSegment(SurfaceNode from, SurfaceNode to, MeshBuilder4 builder)
	{
		{
			ConstraintNode edge = from.SelectLighter(to);
			if (edge.IsFlagged())
			{
				return false;
			}

			edge.MarkFlagged();
			PointSetSolver solver = new PointSetSolver();
			from.GetFace().FillPolygon(from, to, ref solver.chqa());
			solver.SolveDirections(mode);
			SegmentKind kind = solver.IsFirstValid() ? mode : SegmentKind.Linear;
			builder.Start(from.GetHalfEdges());
			switch (kind)
			{
				default:
					break;
				case SegmentKind.Linear:
					// Only the linear case can fail here, when the builder refuses the end
					// half-edge.
					if (builder.TryAppend(to.GetHalfEdges()) == false)
					{
						return false;
					}
					break;
				case SegmentKind.Quadratic:
					builder.AddSegment(solver.chqa().GetCurveView()[1].ToFloatPoint(), to.GetHalfEdges());
					break;
				case SegmentKind.Cubic:
					builder.AddEdge(solver.chqa().GetPolygonView()[1].ToFloatPoint(), solver.chqa().GetPolygonView()[2].ToFloatPoint(), to.GetHalfEdges());
					break;
			}
			return true;
		}
	}
	/// <summary>
	/// Creates the forward span from the head to its parent and stores it as the head's bound
	/// object, matching where CreateSpanBetween looks for it.
	/// </summary>
	public Region2 AddHeadSpan()
	{
		Region2 region = new Region2();
		region.eamq(headNode, headNode.GetParent());

		headNode.SetBoundObject(region);
		return region;
	}
	/// <summary>
	/// Creates the backward span from the tail to its owner and stores it as the tail's region.
	/// </summary>
	public Region2 AddTailSpan()
	{
		Region2 region = new Region2();
		region.eamq(tailNode, tailNode.GetOwner());

		tailNode.SetRegion(region);
		return region;
	}
	/// <summary>
	/// Walks the chain from head to tail asking each node's ring for an entry keyed to this segment
	/// at t. The loop ends only at tailNode, so the parent chain must reach it.
	/// </summary>
	public bool ContainsParameter(double t)
	{
		{
			for (SurfaceNode node = headNode; ; node = node.AsNode().GetParent())
			{
				if (node.GetHalfEdges().ContainsKeyedEntry(this, t))
				{
					return true;
				}
				if (node == tailNode)
				{
					break;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Returns true at once when t is already present. Otherwise the domain summary is unlocked
	/// before a node is found or split at t, and its lock state afterwards is OR-ed into locked so
	/// the caller learns whether the split locked it again. The new entry then takes the curve
	/// point at t and is spliced into the target's ring when the target finds a predecessor for it.
	/// </summary>
	public bool TryExtendTo(double t, SurfaceNode target, ref bool locked)
	{
		if (ContainsParameter(t))
		{
			return true;
		}
		GetDomainSummary().Unlock();

		RingNode entry = FindOrSplitAt(t);
		locked = locked | GetDomainSummary().IsLocked();
		if (entry == null)
		{
			return false;
		}

		entry.SetValue(GetControlPointAt(t));
		{
			RingNode previous = target.GetHalfEdges().FindPrevious(entry);
			if (previous != null)
			{
				target.TrySplice(entry.GetList());
				target.GetHalfEdges().SpliceBetween(entry, previous);
				target.ResetEdges();
			}
		}
		return true;
	}
	/// <summary>
	/// Walks nodes in parameter order. An exact key match, or for interior t a match within
	/// tolerance through IsCoveredBy, reuses that node and raises its degree. At the first node
	/// whose key exceeds t, a new node is split in after that node's owner. Example: keys 0, 0.5, 1
	/// and t 0.3: 0.3 passes 0, then 0.3 &lt; 0.5, so a node keyed 0.3 is inserted between 0 and
	/// 0.5. It returns null when t precedes a node that has no owner or when the walk runs past the
	/// end.
	/// </summary>
	public RingNode FindOrSplitAt(double t, Vector22 point)
	{
		SurfaceNode node = headNode;

		do
		{
			RingNode entry = node.GetHalfEdges();
			if (t == entry.GetKey())
			{
				node.IncrementDegree();
				return entry;
			}


			// At t of exactly 0 or 1, only the exact key test above can reuse a node.
			if (NumericComparer.IsOneOrZero(t) == false)
			{
				if (IsCoveredBy(entry, this, t, point))
				{
					node.IncrementDegree();
					return entry;
				}
			}

			if (t < entry.GetKey())
			{
				{
					ConstraintNode owner = entry.GetList().GetOwner();
					if (owner == null)
					{
						return null;
					}

					ConstraintNode split = SplitEdge(owner);
					split.Initialize3(this, owner, t, point);
					split.IncrementDegree();
					return split.GetHalfEdges();
				}
			}
			node = node.AsNode().GetParent();
		} while (node != null);

		return null;
	}

	public RingNode FindOrSplitAt(double t)
	{
		return FindOrSplitAt(t, GetControlPointAt(t));
	}

	/// <summary>
	/// The same segment with an equal key (double tolerance) always matches. Otherwise the points
	/// must lie within tolerance. For a different segment that is enough, but for the same segment
	/// the curve must also not bulge between the two parameters, so a loop returning to the same
	/// point at a far t is not merged.
	/// </summary>
	public bool IsCoveredBy(RingNode entry, CurveSegment segment, double t, Vector22 point)
	{
		if ((this == segment) && (NumericComparer.AreEqualDouble(entry.GetKey(), t)))
		{
			return true;
		}

		if (DoublePoint2.IsWithinTolerance(point, entry.GetValue()) == false)
		{
			return false;
		}

		return (this != segment) || !IsDeviating(entry.GetKey(), entry.GetValue(), t, point);
	}

	/// <summary>
	/// Inserts a fresh node directly after node: node → split → old parent, with the old parent's
	/// owner moved to split. The new node is not initialised; callers must call Initialize3 on it.
	/// </summary>
	public ConstraintNode SplitEdge(ConstraintNode node)
	{
		ConstraintNode split = new ConstraintNode();
		SurfaceNode parent = node.GetParent();
		split.SetOwner(node);
		node.SetParent(split);
		split.SetParent(parent);
		if (parent != null)
		{
			parent.SetOwner(split);
		}
		return split;
	}
	/// <summary>
	/// Linear segments never deviate. Otherwise the curve is evaluated at the mid parameter and
	/// counts as deviating when its squared distance to either end exceeds twice the squared chord,
	/// with a small floor for near-zero chords. Example: ends (0,0) and (1,0) give a limit of 2; a
	/// midpoint at (0.5,2) is 4.25 from the start, so it deviates.
	/// </summary>
	public bool IsDeviating(double startT, Vector22 start, double endT, Vector22 end)
	{
		if (mode == SegmentKind.Linear)
		{
			return false;
		}

		double middle = (startT + endT) / 2.0;
		Vector22 middlePoint = GetControlPointAt(middle);
		double limit = System.Math.Max((DistanceHelper.SquaredDistance(start, end) * 2.0f), 2.3841858e-07f);
		return (DistanceHelper.SquaredDistance(middlePoint, start) > limit) || (DistanceHelper.SquaredDistance(middlePoint, end) > limit);
	}
	public bool IsDeviating(RingNode first, RingNode second)
	{
		return IsDeviating(first.GetKey(), first.GetValue(), second.GetKey(), second.GetValue());
	}

	public bool IsDeviating(RingNode entry, double t, Vector22 point)
	{
		return IsDeviating(entry.GetKey(), entry.GetValue(), t, point);
	}
	/// <summary>
	/// Finds the node that holds t on this segment. An exact key stops the walk. A covered node
	/// returns its entry when segment is null; otherwise the ring must also hold an entry of this
	/// segment with the same key and point, or null is returned. A non-covered node whose key
	/// already exceeds t ends the search with null. Finally a non-null segment must have an edge on
	/// the found node.
	/// </summary>
	public RingNode FindMatchingLoop(double t, CurveSegment segment)
	{
		{
			SurfaceNode node = headNode;
			Vector22 point = GetControlPointAt(t);
			RingNode entry;
			while (true)
			{
				entry = node.GetHalfEdges();
				if (entry.GetKey() == t)
				{
					break;
				}
				if (IsCoveredBy(entry, this, t, point) == false)
				{
					if (t < entry.GetKey())
					{
						return null;
					}
				}
				else
				{
					if (segment == null)
					{
						return entry;
					}

					bool matched = false;
					for (RingNode other = entry.GetNext(); other != entry; other = other.GetNext())
					{
						if (((other.GetAnchor() == this) && (other.GetKey() == t)) && (other.GetValue() == point))
						{
							matched = true;
							break;
						}
					}
					if (!matched)
					{
						return null;
					}
					break;
				}
				node = node.AsNode().GetParent();
				if (node == null)
				{
					break;
				}
			}
			if (segment == null || node.FindEdge(segment) != null)
			{
				return entry;
			}

			return null;
		}
	}

	/// <summary>
	/// Advances a boundary walk one step. If the current edge continues straight into a neighbour
	/// segment, that edge is marked and the neighbour is returned. Otherwise the winding totals of
	/// the span ring at this edge are computed, each span is classified with the running
	/// lower/upper windings, and an inside span is chosen. Any failure sets failed and marks the
	/// edge so the walk does not return to it.
	/// </summary>
	public CurveSegment TraceBoundaryForward(ref List<SurfaceNode> pending, ref SurfaceNode from, ref SurfaceNode to, ref bool failed, ref bool stepped, PathGeometry2.ClassifyRule rule, int lowerMask, int upperMask)
	{
		SurfaceNode start = from;
		SurfaceNode end = to;
		int direction = start.CompareWeight(end);
		CurveSegment neighbor = FindNeighborSegment(ref from, ref direction);
		stepped = (neighbor != null);
		if (neighbor != null)
		{
			ConstraintNode edge = start.SelectLighter(end);
			if (edge.IsVisited())
			{
				return null;
			}
			MarkEdge(edge);
			// from has already been moved to the neighbour's node by FindNeighborSegment, so to is
			// the next node along that segment in the walk direction.
			to = ((direction > 0) ? from.AsNode().GetParent() : from.GetOwner());
			return neighbor;
		}
		SurfaceNode next = (direction > 0) ? from.AsNode().GetParent() : from.GetOwner();
		// int.MinValue here means no span ring exists at this edge (see ComputeWindingTotal), not
		// an unset winding.
		if (ComputeWindingTotal(start, next, Region2.SpanKind.all) == int.MinValue)
		{
			failed = true;
			MarkEdge(start.SelectLighter(end));
			return null;
		}
		Region2 span = CreateSpanBetween(end, start);
		if (span.eamn())
		{
			failed = true;
			MarkEdge(start.SelectLighter(end));
			return null;
		}
		// An unset lower winding cannot be classified, so the edge is given up.
		int lower = GetWindingOffset(end, start);
		if (lower == NoPosition)
		{
			failed = true;
			MarkEdge(start.SelectLighter(end));
			return null;
		}
		int upper = GetWindingLimit(end, start);
		if (IsDomainFlipped())
		{
			MathUtil2.bzmw<int>(ref lower, ref upper);
		}
		// Visits every span in the ring once, starting after the span on this edge, while
		// lower/upper are advanced by each ClassifyPair call.
		Region2 current = span.eamh();
		Region2 selected = null;
		bool selectedMarked = false;
		int count = 0;
		do
		{
			CurveSegment segment = current.eamk();
			bool inside = segment.ClassifyPair(lowerMask, upperMask, current.eaml(), current.eamm(), rule, ref lower, ref upper);
			if (inside)
			{
				count++;
				// The first inside span is taken. It is replaced later only while the chosen span
				// is already marked and the inside count is odd. Example: A inside and marked
				// (count 1) is chosen, B inside (count 2) changes nothing, and C inside (count 3)
				// replaces A because A was marked.
				if (selected == null || (selectedMarked && (count & 1) != 0))
				{
					selected = current;
					selectedMarked = segment.IsMarkedSpan(current);
				}
			}
			// Segments with unmarked edges left have outside runs marked and their pending node
			// queued for a later pass.
			if (!segment.IsFullyMarked())
			{
				if (!inside)
				{
					SurfaceNode stop = null;
					segment.CollectRuns(current.eaml(), current.eamm(), ref stop);
				}
				SurfaceNode pendingNode = current.eams();
				if (pendingNode != null)
				{
					pending.Add(pendingNode);
				}
			}
		} while ((current = current.eamh()) != span);
		// The edge is marked on the segment that owns the start node, which may differ from this
		// one, so its counters stay consistent.
		start.GetFace().MarkEdge(start.SelectLighter(end));
		if (selected == null)
		{
			return null;
		}

		from = selected.eaml();
		to = selected.eamm();
		return selected.eamk();
	}

	/// <summary>
	/// Same walk as TraceBoundaryForward with a single winding: spans are tested by IsOrdered, and
	/// totals are computed with SpanKind.zero.
	/// </summary>
	public CurveSegment TraceBoundaryBackward(List<SurfaceNode> pending, ref SurfaceNode from, ref SurfaceNode to, ref bool failed)
	{
		{
			SurfaceNode start = from;
			SurfaceNode end = to;
			int direction = start.CompareWeight(end);
			CurveSegment neighbor = FindNeighborSegment(ref from, ref direction);
			if (neighbor != null)
			{
				ConstraintNode edge = start.SelectLighter(end);
				if (edge.IsVisited())
				{
					return null;
				}
				MarkEdge(edge);
				to = ((direction > 0) ? from.AsNode().GetParent() : from.GetOwner());
				return neighbor;
			}
			SurfaceNode next = (direction > 0) ? from.AsNode().GetParent() : from.GetOwner();
			if (ComputeWindingTotal(start, next, Region2.SpanKind.zero) == int.MinValue)
			{
				failed = true;
				MarkEdge(start.SelectLighter(end));
				return null;
			}

			Region2 span = CreateSpanBetween(end, start);
			if (span.eamn())
			{
				failed = true;
				MarkEdge(start.SelectLighter(end));
				return null;
			}

			int winding = GetWindingOffset(end, start);
			Region2 current = span.eamh();
			Region2 selected = null;
			bool selectedMarked = false;
			int count = 0;

			do
			{
				CurveSegment segment = current.eamk();
				bool inside = segment.IsOrdered(current.eaml(), current.eamm(), ref winding);
				if (inside)
				{
					count++;
					if (selected == null || (selectedMarked && (count & 1) != 0))
					{
						selected = current;
						selectedMarked = segment.IsMarkedSpan(current);
					}
				}
				if (segment.IsFullyMarked() == false)
				{
					if (!inside)
					{
						SurfaceNode stop = null;
						segment.CollectRuns(current.eaml(), current.eamm(), ref stop);
					}
					SurfaceNode pendingNode = current.eams();
					if (pendingNode != null)
					{
						pending.Add(pendingNode);
					}
				}
			} while ((current = current.eamh()) != span);
			start.GetFace().MarkEdge(start.SelectLighter(end));
			if (selected == null)
			{
				return null;
			}

			from = selected.eaml();
			to = selected.eamm();
			return selected.eamk();
		}
	}
	/// <summary>
	/// Same neighbour step as the other traces but with no winding tests: every span counts as
	/// inside, and the scan stops at the first chosen span that is not yet marked.
	/// </summary>
	public CurveSegment TraceBoundaryRefined(ref SurfaceNode from, ref SurfaceNode to, ref bool failed)
	{
		{
			SurfaceNode start = from;
			SurfaceNode end = to;
			int direction = start.CompareWeight(end);
			CurveSegment neighbor = FindNeighborSegment(ref from, ref direction);
			if (neighbor != null)
			{
				ConstraintNode edge = start.SelectLighter(end);
				if (edge.IsVisited())
				{
					return null;
				}

				MarkEdge(edge);
				to = ((direction > 0) ? from.AsNode().GetParent() : from.GetOwner());
				return neighbor;
			}

			Region2 span = CreateSpanBetween(end, start);
			if (span == null)
			{
				failed = true;
				MarkEdge(start.SelectLighter(end));
				return null;
			}
			if (span.eamn())
			{
				failed = true;
				MarkEdge(start.SelectLighter(end));
				return null;
			}
			Region2 current = span.eamh();
			Region2 selected = null;
			bool selectedMarked = false;
			int count = 0;
			do
			{
				if (current == null)
				{
					return null;
				}

				CurveSegment segment = current.eamk();
				count++;
				if (selected == null || (selectedMarked && (count & 1) != 0))
				{
					selected = current;
					if (!(selectedMarked = segment.IsMarkedSpan(current)))
					{
						break;
					}
				}
				current = current.eamh();
			} while (current != span);
			start.GetFace().MarkEdge(start.SelectLighter(end));
			if (selected == null)
			{
				return null;
			}

			from = selected.eaml();
			to = selected.eamm();
			return selected.eamk();
		}
	}
	/// <summary>
	/// Returns the first unvisited edge from the head that already has an X position or that
	/// TryPlace accepts for source. The walk stops before a node for which HasUnitWeight is true.
	/// </summary>
	public ConstraintNode FindEdgeForDomain(ElementNode3 source)
	{
		ConstraintNode node = headNode;
		while (true)
		{
			SurfaceNode parent = node.GetParent();
			if (!node.IsVisited())
			{
				if (node.GetXPosition() != NoPosition)
				{
					return node;
				}

				if (node.TryPlace(source))
				{
					return node;
				}
			}
			if (!parent.HasUnitWeight())
			{
				ConstraintNode next = parent.AsNode();
				if (next != null)
				{
					node = next;
					continue;
				}
			}
			break;
		}
		return null;
	}
	public CurveSegment FindNeighborSegment(ref SurfaceNode node, ref int direction)
	{
		ConstraintNode edge = null;
		SurfaceNode stop = null;
		return StepToNeighbor(ref node, ref direction, ref edge, ref stop);
	}

	/// <summary>
	/// Tries to continue from node to the next node in direction. It reads the span stored on that
	/// node: its region going forward, its bound object going back. With no span, only nodes of
	/// weight 0 or 1 continue, through the first ring entry. A span with eamv() above 2 stops the
	/// walk. The candidate must keep the same weight order and the same X/Y steps as the current
	/// edge; otherwise stop records where the walk ended and null is returned. On success node,
	/// direction and edge are updated.
	/// </summary>
	public CurveSegment StepToNeighbor(ref SurfaceNode node, ref int direction, ref ConstraintNode edge, ref SurfaceNode stop)
	{
		SurfaceNode next = (direction > 0) ? node.AsNode().GetParent() : node.GetOwner();
		CurveSegment segment;
		SurfaceNode start;
		SurfaceNode end;
		{
			Region2 region = (direction > 0) ? next.GetRegion() : next.AsNode().GetBoundObject();
			if (region == null)
			{
				if (next.GetWeight() != 0 && next.GetWeight() != 1)
				{
					return null;
				}

				RingNode entry = next.GetHalfEdges().GetNext();
				segment = entry.GetAnchor();
				start = entry.GetList();
				end = ((direction > 0) ? (start.GetRootNode() == null ? null : start.AsNode().GetParent()) : start.GetOwner());
			}
			else
			{
				if (region.eamv() > 2)
				{
					return StopAt(ref stop, next);
				}

				Region2 span = region.eamh();
				if (span == null)
				{
					return null;
				}

				segment = span.eamk();
				start = (next = span.eaml());
				end = span.eamm();
			}
		}
		if (end == null)
		{
			return null;
		}

		int order = start.CompareWeight(end);
		if (direction != order)
		{
			return StopAt(ref stop, next);
		}

		ConstraintNode current = (direction < 0) ? node.GetOwner() : node.AsNode();
		ConstraintNode candidate;
		{
			candidate = start.SelectLighter(end);
			if (candidate.GetXStep() != current.GetXStep() || candidate.GetYStep() != current.GetYStep())
			{
				return StopAt(ref stop, next);
			}
		}
		node = start;
		direction = order;
		edge = candidate;
		return segment;
	}
	#region ps
	/// <summary>
	/// Straight segment: weight 1, and the box is filled from the first two points.
	/// </summary>
	public CurveSegment InitializeLinear(Vector22[] points, ElementNode3 source)
	{
		Initialize(points, 1, source, SegmentKind.Linear);
		sampler.Fill(points, 2);
		return this;
	}

	public CurveSegment InitializeWithParameter(Vector22[] points, float weight, ElementNode3 source)
	{
		return this;
	}

	/// <summary>
	/// Cubic segment; the box comes from rendering the control polygon over t 0 to 1.
	/// </summary>
	public CurveSegment InitializeBezier(Vector22[] points, ElementNode3 source)
	{
		Initialize(points, 1, source, SegmentKind.Cubic);
		BezierCurveModel model = new BezierCurveModel();
		model.GetPolygonView().eyyw(points);
		model.RenderPolygon(points, 1, 0, 1, ref sampler);
		return this;
	}

	/// <summary>
	/// Quadratic segment; the box comes from rendering the curve view over t 0 to 1.
	/// </summary>
	public CurveSegment InitializeHermite(Vector22[] points, ElementNode3 source)
	{
		Initialize(points, 1, source, SegmentKind.Quadratic);
		BezierCurveModel model = new BezierCurveModel();
		model.GetCurveView().awcp(points);
		model.RenderCurve(points, 1, 0, 1, ref sampler);
		return this;
	}
	public void IncrementStamp()
	{
		++stamp;
	}
	/// <summary>
	/// Builds the span objects along the chain. open records whether the previous edge has steps.
	/// While open, each node gets a backward region to the previous node, and every edge whose
	/// HasNoStep is false gets a forward span. The head and tail spans are added only when the end
	/// edge is stepped and the end node lacks two edges.
	/// </summary>
	public void NormalizeChain()
	{
		SurfaceNode node;
		SurfaceNode next;
		bool open = (!headNode.HasNoStep());
		if (open)
		{
			if (!headNode.HasTwoEdges())
			{
				this.AddHeadSpan();
			}
		}
		ConstraintNode previous = headNode;
		{
			node = headNode.GetParent();
			for (; node != tailNode; node = next)
			{
				Region2 region;
				if (open)
				{
					region = new Region2();
					region.eamq(node, previous);
					node.SetRegion(region);
				}

				ConstraintNode current = node.AsNode();
				bool stepped = !current.HasNoStep();
				next = current.GetParent();
				if (stepped)
				{
					Region2 span = new Region2();
					span.eamq(current, next);

					current.SetBoundObject(span);
				}
				open = stepped;
				previous = current;
			}
		}
		if (open && !tailNode.HasTwoEdges())
		{
			this.AddTailSpan();
		}
	}

	/// <summary>
	/// Returns the first nonzero classification found along the chain from the head, or 0 when none
	/// decides. The walk stops once a node has no root node.
	/// </summary>
	public SurfaceNode.Classification LocatePoint(double x, double y)
	{
		SurfaceNode node = headNode;
		do
		{
			SurfaceNode.Classification result = node.Classify(x, y);
			if (result != 0)
			{
				return result;
			}

			if (node.GetRootNode() != null)
			{
				SurfaceNode next = node.AsNode().GetParent();
				if (next != null)
				{
					node = next;
					continue;
				}
			}
			break;
		} while (true);
		return 0;
	}

	/// <summary>
	/// Carries the winding across the source span (start→end order) into the target span: the
	/// intervals are computed, applied with ApplyWinding, and the stop node is recorded on the
	/// target. SpanKind values at or above sides also carry the upper winding, swapped for a
	/// flipped domain.
	/// </summary>
	public static bool AdjustWindingForward(Region2 source, Region2 target, Region2.SpanKind kind)
	{
		CurveSegment owner = source.eamk();
		int lower = owner.GetReverseWindingOffset(source);
		int upper = 0;
		bool both = (kind >= Region2.SpanKind.sides);
		if (both)
		{
			upper = owner.GetReverseWindingLimit(source);
			if (owner.IsDomainFlipped())
			{
				MathUtil2.bzmw<int>(ref lower, ref upper);
			}
		}
		CurveSegment segment = target.eamk();
		int before = 0;
		int after = 0;
		SurfaceNode stop = null;
		if (both)
		{
			int upperBefore = 0;
			int upperAfter = 0;
			segment.ComputeIntervals(target.eaml(), target.eamm(), ref lower, ref upper, ref before, ref after, ref upperBefore, ref upperAfter);
			if (!segment.ApplyWinding(before, after, upperBefore, upperAfter, target, ref stop))
			{
				return false;
			}
		}
		else
		{
			segment.ComputeIntervals(target.eaml(), target.eamm(), ref lower, ref before, ref after);
			if (!segment.ApplyWinding(before, after, target, ref stop))
			{
				return false;
			}
		}
		target.eamt(stop);
		return true;
	}

	/// <summary>
	/// Mirror of AdjustWindingForward: reads the source in end→start order and steps the target
	/// from its end node to its start node.
	/// </summary>
	public static bool AdjustWindingBackward(Region2 source, Region2 target, Region2.SpanKind kind)
	{
		CurveSegment owner = source.eamk();
		int lower = owner.GetWindingOffset(source);
		int upper = 0;
		bool both = (kind >= Region2.SpanKind.sides);
		if (both)
		{
			upper = owner.GetWindingLimit(source);
			if (owner.IsDomainFlipped())
			{
				MathUtil2.bzmw<int>(ref lower, ref upper);
			}
		}
		CurveSegment segment = target.eamk();
		int before = 0;
		int after = 0;
		SurfaceNode stop = null;
		if (both)
		{
			int upperBefore = 0;
			int upperAfter = 0;
			segment.ComputeIntervals(target.eamm(), target.eaml(), ref lower, ref upper, ref before, ref after, ref upperBefore, ref upperAfter);
			if (!segment.ApplyWinding(before, after, upperBefore, upperAfter, target, ref stop))
			{
				return false;
			}
		}
		else
		{
			segment.ComputeIntervals(target.eamm(), target.eaml(), ref lower, ref before, ref after);
			if (!segment.ApplyWinding(before, after, target, ref stop))
			{
				return false;
			}
		}
		target.eamt(stop);
		return true;
	}
	/// <summary>
	/// Fills unset windings around the span ring at this edge and returns the edge's X position, or
	/// int.MinValue when there is no ring. A forward pass turns each known span into a source and
	/// fills unknown spans that follow it. If the start span is still unknown, the backward pass
	/// starts from the last source. Triples that touch a span where eamn() is true break the chain.
	/// Example: S0 = 2 with S1 and S2 unknown fills S1 from S0, then S2 from S1.
	/// </summary>
	public int ComputeWindingTotal(SurfaceNode from, SurfaceNode to, Region2.SpanKind kind)
	{
		Region2 span = CreateSpanBetween(to, from);
		if (span == null || span.eamh() == null)
		{
			return int.MinValue;
		}

		Region2 pending = null;

		bool found = false;
		// Starting from the predecessor makes the first loop step treat span itself as current, so
		// each span is visited once before next wraps back to it.
		Region2 current = span.eamj();
		Region2 next = current.eamh();
		span = next;
		do
		{
			Region2 previous = current;
			current = next;
			next = current.eamh();
			if (previous.eamn() || current.eamn() || next.eamn())
			{
				pending = null;
			}
			else
			{
				int winding = current.eamp().GetXPosition();
				if (NoPosition != winding)
				{
					pending = current;
					found = true;
				}
				else if (pending != null)
				{
					AdjustWindingForward(pending, current, kind);
					pending = ((NoPosition != current.eamp().GetXPosition()) ? current : null);
				}
			}
		} while (next != span);

		if (pending != null && NoPosition == span.eamp().GetXPosition())
		{
			span = pending;
			found = true;
		}

		if (found)
		{
			pending = null;

			Region2 back = span;
			do
			{
				current = back;
				back = current.eamj();
				next = current.eamh();
				if (back.eamn() || current.eamn() || next.eamn())
				{
					pending = null;
				}
				else
				{
					int winding = current.eamp().GetXPosition();
					if (NoPosition != winding)
					{
						pending = current;
					}
					else if (pending != null)
					{
						AdjustWindingBackward(pending, current, kind);
						pending = ((NoPosition != current.eamp().GetXPosition()) ? current : null);
					}
				}
			} while (back != span);
		}
		return from.SelectLighter(to).GetXPosition();
	}
	/// <summary>
	/// A zeroed edge no longer carries any step and is counted as marked.
	/// </summary>
	public void ResetEdge(ConstraintNode node)
	{
		node.SetXStep(0);
		node.SetYStep(0);
		MarkEdge(node);
	}
	/// <summary>
	/// Flattens every edge from the head until a parent has no root node, then reports the segment
	/// to the current worklist.
	/// </summary>
	public void ClearChain()
	{
		ConstraintNode node = headNode;
		while (true)
		{
			this.ResetEdge(node);
			ConstraintNode next = node.GetParent().GetRootNode();
			if (next == null)
			{
				break;
			}
			node = next;
		};
		this.GetDomainSummary().GetCurrent().ewhv(this);
	}

	/// <summary>
	/// Clears the visited flag of every segment anchored in the rings of node and its parents, up
	/// to the first node for which HasUnitWeight is true. Each ring's first entry is skipped.
	/// </summary>
	public void ClearMarks(SurfaceNode node)
	{
		while (true)
		{
			RingNode first = node.GetHalfEdges();
			for (RingNode entry = first.GetNext(); entry != first; entry = entry.GetNext())
			{
				entry.GetAnchor().ResetVisit();
			}
			if (node.HasUnitWeight())
			{
				break;
			}
			node = node.AsNode().GetParent();
			if (node == null)
			{
				break;
			}
		};
	}
	public void ResetVisit()
	{
		visited = false;
	}

	/// <summary>
	/// Returns the previous flag and sets it: false on the first call after ResetVisit, true
	/// afterwards.
	/// </summary>
	public bool TryVisit()
	{
		if (visited)
		{
			return true;
		}

		visited = true;
		return false;
	}
	/// <summary>
	/// Looks for another segment that touches this one at two separate nodes. For each ring entry
	/// of a node, the owners behind that node are searched for a ring holding the same segment.
	/// Matched pairs are ordered by key and, when the worklist does not already have them and
	/// IsSplitInside agrees, added to it. The budget caps ring entries examined and returns false
	/// when used up.
	/// </summary>
	public bool ResolveOverlaps()
	{
		if (this.IsFullyMarked())
		{
			return false;
		}
		ConstraintNode matchNode = null;
		SurfaceNode node = headNode;
		bool resolved = false;
		int budget = 100000;
		do
		{
			RingNode entry = node.GetHalfEdges();
			RingNode first = entry;
			while ((entry = entry.GetNext()) != first)
			{
				if ((budget = budget - 1) <= 0)
				{
					return false;
				}
				if (entry.IsDeleted() == false)
				{
					CurveSegment other = entry.GetList().GetFace();
					// Because TryVisit sets the flag, the test passes only for a segment already
					// seen in this pass. The head node and entries anchored to this segment are
					// skipped.
					if (!other.IsFullyMarked() && other.TryVisit() && node != headNode && entry.GetAnchor() != this)
					{
						ConstraintNode root = node.GetRootNode();
						if (root == null || !root.IsAncestorOf(other))
						{
							if (!node.Reaches(other))
							{
								RingNode match = null;
								CurveSegment matched = null;
								for (ConstraintNode owner = node.GetOwner(); matched == null && owner != null; owner = owner.GetOwner())
								{
									RingNode ownerFirst = match = owner.GetHalfEdges();
									while ((match = match.GetNext()) != ownerFirst)
									{
										if (match.IsDeleted() == false && match.GetList().GetFace() == other)
										{
											matchNode = owner;
											matched = other;
											break;
										}
									}
								}
								if (matched != null && match != entry)
								{
									RingNode matchHead = matchNode.GetHalfEdges();
									RingNode nodeHead = node.GetHalfEdges();
									// Swapping makes the lower key come first for the worklist
									// calls; the entries are swapped back after them.
									bool swapped = match.GetKey() > entry.GetKey();
									if (swapped)
									{
										MathUtil2.bzmw<RingNode>(ref match, ref entry);
										MathUtil2.bzmw<RingNode>(ref matchHead, ref nodeHead);
									}
									Worklist worklist = GetDomainSummary().GetCurrent();
									RingNode lowEntry = match.GetList().GetHalfEdges();
									RingNode highEntry = entry.GetList().GetHalfEdges();
									RingNode lowHead = matchHead.GetList().GetHalfEdges();
									RingNode highHead = nodeHead.GetList().GetHalfEdges();
									if (!worklist.ewhx(lowEntry, highEntry, lowHead, highHead) && this.IsSplitInside(lowEntry, highEntry, matchNode, node, other))
									{
										if (!worklist.ewia(lowEntry, highEntry, lowHead, highHead))
										{
											worklist.ewhi(lowEntry, highEntry, lowHead, highHead);
										}
										resolved = true;
									}
									if (swapped)
									{
										MathUtil2.bzmw<RingNode>(ref match, ref entry);
									}
								}
							}
						}
					}
				}
			}
			node = ((!node.HasUnitWeight()) ? node.AsNode().GetParent() : null);
		} while (node != null);
		// Resets the flags set by TryVisit so a later call starts clean.
		ClearMarks(headNode);
		return resolved;
	}
	/// <summary>
	/// Merges the spans that meet at each node into one group: the node's region and bound span are
	/// joined, then any span of other nodes in its ring that is not yet a member. A group where
	/// eamv() is 1 is removed from the node. It returns false if a join fails or a ring exceeds its
	/// budget.
	/// </summary>
	public bool SimplifyEdges()
	{
		SurfaceNode node = headNode;
		{
			do
			{
				Region2 region = node.GetRegion();
				Region2 bound = (node.HasUnitWeight() ? null : node.AsNode().GetBoundObject());
				if (region != null || bound != null)
				{
					Region2 merged = region;
					if (region != null && bound != null)
					{
						if (region.eamr(bound) == false)
						{
							return false;
						}
					}
					else
					{
						if (region == null)
						{
							merged = bound;
						}
					}
					{
						RingNode entry = node.GetHalfEdges();
						RingNode first = entry;
						int budget = 1000000;
						while (true)
						{
							--budget;
							if (budget <= 0)
							{
								return false;
							}
							SurfaceNode list = entry.GetList();
							if (list != node)
							{
								Region2 otherRegion = list.GetRegion();
								if (otherRegion != null && otherRegion.eamu(merged) == false)
								{
									merged.eamr(otherRegion);
								}
								if (list.HasUnitWeight() == false)
								{
									Region2 otherBound = list.AsNode().GetBoundObject();
									if (otherBound != null && otherBound.eamu(merged) == false)
									{
										merged.eamr(otherBound);
									}
								}
							}
							RingNode next = entry.GetNext();
							entry = next;
							if (next == first)
							{
								break;
							}
						}
					}
					if (merged.eamv() == 1)
					{
						node.SetRegion(null);
						if (bound != null)
						{
							node.AsNode().SetBoundObject(null);
						}
					}
				}
				if (node.HasUnitWeight())
				{
					break;
				}
				node = node.AsNode().GetParent();
				if (node == null)
				{
					break;
				}
			} while (true);
		}
		return true;
	}
	/// <summary>
	/// At nodes of degree above 1, finds ring neighbours on other segments whose degree differs. It
	/// scans their equal-weight run through owners and parents for the lowest and highest such
	/// nodes. When the run holds more than one node, it merges a run member into the neighbour if
	/// that member's first foreign ring entry is anchored to a segment that also appears in this
	/// node's ring. At most one merge is done per node.
	/// </summary>
	public bool ResolveContours()
	{
		SurfaceNode node = headNode;
		{
			while (true)
			{
				int degree = node.GetDegree();
				if (degree > 1)
				{
					RingNode first = node.GetHalfEdges();
					RingNode entry = first;
					int budget = 1000000;
					bool merged = false;
					do
					{
						if ((budget = budget - 1) <= 0)
						{
							return false;
						}
						SurfaceNode list = entry.GetList();
						if (list.GetDegree() != degree && list.IsEdgeListEmpty() == false && list.GetFace() != this)
						{
							SurfaceNode lowest = list;
							SurfaceNode scan = list;
							while ((scan = scan.GetOwner()) != null)
							{
								// Weights are compared with an absolute tolerance, so the run
								// covers nodes at practically the same parameter.
								if (!NumericComparer.AreEqualWithinAbsolute(scan.GetWeight(), list.GetWeight()))
								{
									break;
								}
								if (scan.GetDegree() != degree && scan.IsEdgeListEmpty() == false)
								{
									lowest = scan;
								}
							}
							SurfaceNode highest = list;
							scan = list;
							while ((scan = (scan.HasUnitWeight() ? null : scan.AsNode().GetParent())) != null)
							{
								if (!NumericComparer.AreEqualWithinAbsolute(scan.GetWeight(), list.GetWeight()))
								{
									break;
								}
								if (scan.GetDegree() != degree && scan.IsEdgeListEmpty() == false)
								{
									highest = scan;
								}
							}
							if (lowest != highest)
							{
								SurfaceNode current = lowest;
								do
								{
									if (current != list)
									{
										RingNode head = current.GetHalfEdges();
										RingNode other = head;
										// This loop always breaks after its first foreign entry,
										// so only one entry per run member is tested.
										while ((other = other.GetNext()) != head)
										{
											CurveSegment anchor = other.GetAnchor();
											if (anchor == this)
											{
												break;
											}
											bool shared = false;
											RingNode probe = first;
											do
											{
												if (probe.GetAnchor() == anchor)
												{
													shared = true;
													break;
												}
												probe = probe.GetNext();
											} while (probe != first);
											if (shared)
											{
												current.TrySplice(list);
												current.TryMerge(list);
												merged = true;
											}
											break;
										}
										if (merged)
										{
											break;
										}
									}
									if (current == highest)
									{
										break;
									}
									current = current.AsNode().GetParent();
								} while (current != null);
							}
						}
						if (merged)
						{
							break;
						}
						entry = entry.GetNext();
					} while (entry != first);
				}
				node = ((!node.HasUnitWeight()) ? node.AsNode().GetParent() : null);
				if (node == null)
				{
					break;
				}
			};
		}
		return true;
	}
	/// <summary>
	/// Decides whether two neighbouring nodes should be merged. Nodes whose points are not nearly
	/// equal are never merged. Otherwise it finds the closest pair of non-deleted ring entries,
	/// where a pair on the same segment must not deviate, and merges when that pair is covered by
	/// IsCoveredBy. It returns false only when the budget runs out.
	/// </summary>
	public bool ValidatePair(SurfaceNode from, SurfaceNode to, ref bool merge)
	{
		RingNode first = from.GetHalfEdges();
		RingNode second = to.GetHalfEdges();
		if (DoublePoint2.IsNearlyEqual(first.GetValue(), second.GetValue()) == false)
		{
			merge = false;
			return true;
		}

		float best = float.MaxValue;
		RingNode bestFirst = null;
		RingNode bestSecond = null;

		RingNode entry = first;
		do
		{
			if (!entry.IsDeleted())
			{
				bool wrapped = false;
				// Skips entries whose value repeats one already met from the ring start; wrapping
				// fully around ends the search.
				while (entry.HasSameValueBefore(first))
				{
					entry = entry.GetNext();
					if (entry == first)
					{
						wrapped = true;
						break;
					}
				}
				if (wrapped)
				{
					break;
				}
				CurveSegment owner = entry.GetAnchor();
				RingNode candidate = second;
				int budget = 100000;
				do
				{
					if (!candidate.IsDeleted())
					{
						bool candidateWrapped = false;
						while (candidate.HasSameValueBefore(second))
						{
							candidate = candidate.GetNext();
							if (candidate == second)
							{
								candidateWrapped = true;
								break;
							}
						}
						if (candidateWrapped)
						{
							break;
						}
						float distance = DistanceHelper.SquaredDistance(entry.GetValue(), candidate.GetValue());
						if (best > distance)
						{
							if ((owner != candidate.GetAnchor()) || !owner.IsDeviating(entry, candidate))
							{
								best = distance;
								bestFirst = entry;
								bestSecond = candidate;
							}
						}
						if ((budget = budget - 1) <= 0)
						{
							return false;
						}
					}
					candidate = candidate.GetNext();
				} while (candidate != second);
			}
			entry = entry.GetNext();
		} while (entry != first);

		merge = (bestSecond != null) && bestFirst.GetAnchor().IsCoveredBy(bestFirst, bestSecond.GetAnchor(), bestSecond.GetKey(), bestSecond.GetValue());
		return true;
	}

	/// <summary>
	/// Undoes one count: markedCount falls only if the edge is visited, and stamp always falls. The
	/// edge's visited flag is left set.
	/// </summary>
	public void UnmarkEdge(ConstraintNode node)
	{
		if (node.IsVisited())
		{
			markedCount--;
		}
		stamp--;
	}
	/// <summary>
	/// Example: after three IncrementStamp calls and three MarkEdge calls on different edges the
	/// counters are equal, so the result is true; a freshly initialised segment is also fully
	/// marked.
	/// </summary>
	public bool IsFullyMarked()
	{
		return markedCount == stamp;
	}

	public bool IsMarkedSpan(Region2 region)
	{
		return region.eaml().SelectLighter(region.eamm()).IsVisited();
	}

	/// <summary>
	/// Counts each edge only once, because already visited edges return early.
	/// </summary>
	public void MarkEdge(ConstraintNode node)
	{
		if (node.IsVisited())
		{
			return;
		}

		node.SetVisited(true);
		markedCount++;
	}
	/// <summary>
	/// Marks every edge from the head until a parent has no root node, mirroring ClearChain.
	/// </summary>
	public void MarkChain()
	{
		ConstraintNode node = headNode;
		while (true)
		{
			this.MarkEdge(node);
			ConstraintNode next = node.GetParent().GetRootNode();
			if (next == null)
			{
				break;
			}
			node = next;
		};
	}
	/// <summary>
	/// The CurveMath tables are indexed by the integer value of mode, so each SegmentKind needs an
	/// entry in each table.
	/// </summary>
	public Vector22 GetControlPointAt(double t)
	{
		return CurveMath.cyru[(int)mode](controlPoints, parameter, t);
	}

	public DoublePoint2 EvaluatePoint(double t)
	{
		return CurveMath.cyrv[(int)mode](controlPoints, parameter, t);
	}

	public Vector2D EvaluateTangent(double t)
	{
		return CurveMath.cyrp[(int)mode](controlPoints, parameter, t);
	}

	/// <summary>
	/// Orders by magnitude, and on a tie puts the negative value first. Examples: (1,3) true, (3,3)
	/// false, (−2,2) true, (2,−2) false.
	/// </summary>
	public static bool IsOrderedBefore(int first, int second)
	{
		int absFirst = System.Math.Abs(first);
		int absSecond = System.Math.Abs(second);
		if (absFirst != absSecond)
		{
			return absFirst < absSecond;
		}
		return first < 0;
	}

	public bool IsDomainLocked()
	{
		return domain.IsEnabled();
	}

	/// <summary>
	/// Casts a line from the point at t along the tangent turned by −90° (tangent (tx,ty) gives
	/// direction (ty,−tx)). It intersects that line with the other segment and reports a hit that
	/// coincides with the start point.
	/// </summary>
	public bool HitsSegment(double t, CurveSegment other)
	{
		DoublePoint2 point = EvaluatePoint(t);
		Vector2D tangent = CurveMath.cyrp[(int)mode](controlPoints, parameter, t);
		LineSegment2 normal = new LineSegment2(point, new DoublePoint2((point.GetX() + tangent.GetY()), (point.GetY() - tangent.GetX())));
		IntersectionList hits = new IntersectionList();
		CurveMath.cyrq[(int)other.GetMode()](other.controlPoints, other.parameter, normal, hits);
		for (int count = hits.djxz(), i = 0; i < count; i++)
		{
			if (point.IsIntersecting(hits.djxu(i)))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when the box has zero height; IsAtEnd tests zero width.
	/// </summary>
	public bool IsAtStart()
	{
		return sampler.MinY() == sampler.MaxY();
	}

	public bool IsAtEnd()
	{
		return sampler.MinX() == sampler.MaxX();
	}

	public bool IsCurvedBetween(SurfaceNode from, SurfaceNode to)
	{
		// The two nodes' weights are passed as the parameter range to the mode's CurveMath test.
		return CurveMath.cyrs[(int)mode](controlPoints, parameter, from.GetWeight(), to.GetWeight());
	}

	public void LinkWith(CurveSegment other)
	{
		// Splices the other segment's head entry into this tail's ring, so this end and the
		// other's start share one ring.
		tailNode.GetHalfEdges().SpliceBetween(other.headNode.GetHalfEdges(), other.headNode.GetHalfEdges());
	}

	public Vector22 GetLastControlPoint()
	{
		return controlPoints[(CurveMath.cytd(mode))];
	}
	/// <summary>
	/// Marks the edge between from and to, then follows the straight run through neighbour
	/// segments, marking each edge on its own segment. The walk ends at a fully marked segment or
	/// where StepToNeighbor stops, and stop receives that node. If an edge repeats one of the last
	/// two, the walk is cycling, so stop becomes null.
	/// </summary>
	public bool CollectRuns(SurfaceNode from, SurfaceNode to, ref SurfaceNode stop)
	{
		SurfaceNode end = to;
		int direction = from.CompareWeight(end);
		ConstraintNode edge = from.SelectLighter(end);
		MarkEdge(edge);
		SurfaceNode last = null;
		ConstraintNode previous = null;
		ConstraintNode beforePrevious = null;
		CurveSegment segment = this;
		int budget = 100000;
		while ((segment = segment.StepToNeighbor(ref from, ref direction, ref edge, ref last)) != null)
		{
			if ((budget = budget - 1) <= 0)
			{
				return false;
			}

			if (segment.IsFullyMarked())
			{
				break;
			}

			if (previous == edge || beforePrevious == edge)
			{
				stop = null;
				return true;
			}
			segment.MarkEdge(edge);
			beforePrevious = previous;
			previous = edge;
		}
		stop = last;
		return true;
	}

	public bool TryPropagate(SurfaceNode from, SurfaceNode to, int winding, ref SurfaceNode stop)
	{
		return false;
	}

	/// <summary>
	/// Writes lower/upper on the first edge (unless visited), then copies them along the straight
	/// run, swapping them where a neighbour's domain is flipped the other way. The walk stops at
	/// the first edge that already has a position. If that edge matches, the walk ends normally. A
	/// mismatch with the same flip marks the domain summary finished and returns true; a mismatch
	/// with opposite flip returns false. Otherwise the result says whether the first edge was
	/// written.
	/// </summary>
	public bool TryPropagate(SurfaceNode from, SurfaceNode to, int lower, int upper, ref SurfaceNode stop)
	{
		ConstraintNode edge = from.SelectLighter(to);
		int direction = from.CompareWeight(to);
		bool marked = MarkRange(edge, lower, upper);
		SurfaceNode last = null;
		CurveSegment segment = this;
		int budget = 100000;
		while ((segment = segment.StepToNeighbor(ref from, ref direction, ref edge, ref last)) != null)
		{
			if ((budget = budget - 1) <= 0)
			{
				return false;
			}

			if (edge.GetXPosition() != NoPosition)
			{
				if (IsDomainFlipped() == segment.IsDomainFlipped())
				{
					if (edge.GetXPosition() == lower && edge.GetYPosition() == upper)
					{
						break;
					}
					GetDomainSummary().MarkFinished();
					return true;
				}
				if (edge.GetXPosition() != upper)
				{
					return false;
				}
				if (edge.GetYPosition() == lower)
				{
					break;
				}
				return false;
			}
			if (IsDomainFlipped() == segment.IsDomainFlipped())
			{
				segment.MarkRange(edge, lower, upper);
			}
			else
			{
				segment.MarkRange(edge, upper, lower);
			}
		}
		stop = last;
		return marked;
	}

	/// <summary>
	/// Visited edges keep their values; the result says whether the value was written.
	/// </summary>
	public bool MarkRange(ConstraintNode node, int lower)
	{
		if (node.IsVisited())
		{
			return false;
		}

		node.SetXPosition(lower);
		return true;
	}

	public bool MarkRange(ConstraintNode node, int lower, int upper)
	{
		if (node.IsVisited())
		{
			return false;
		}

		node.SetXPosition(lower);
		node.SetYPosition(upper);
		return true;
	}

	/// <summary>
	/// Keeps the value that is further from zero by IsOrderedBefore: the limit replaces value only
	/// when value orders before it.
	/// </summary>
	public bool ApplyWinding(int value, int limit, Region2 region, ref SurfaceNode stop)
	{
		if (IsOrderedBefore(value, limit))
		{
			value = limit;
		}
		if (!this.TryPropagate(region.eaml(), region.eamm(), value, ref stop))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Each side keeps the value of larger magnitude, as in the single form. The upper side is left
	/// alone when both values are equal.
	/// </summary>
	public bool ApplyWinding(int lower, int lowerLimit, int upper, int upperLimit, Region2 region, ref SurfaceNode stop)
	{
		if (IsOrderedBefore(lower, lowerLimit))
		{
			lower = lowerLimit;
		}
		if (upper != upperLimit && IsOrderedBefore(upper, upperLimit))
		{
			upper = upperLimit;
		}
		if (!this.TryPropagate(region.eaml(), region.eamm(), lower, upper, ref stop))
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// First pass: for each node, finds an entry of this segment that heads another node's ring.
	/// When that node's HasUnitWeight is true, the chain collapses if it is the head, or the entry
	/// moves into this node's ring. Otherwise this ring's first entry moves into that node when it
	/// has an owner. Second pass: merges neighbouring nodes that ValidatePair approves. Both passes
	/// stop at the first node for which HasUnitWeight is true.
	/// </summary>
	public bool ReduceChain()
	{
		SurfaceNode node = headNode;
		int budget = 9999;
		do
		{
			RingNode entry = node.GetHalfEdges();
			RingNode first = entry;
			while ((entry = entry.GetNext()) != first)
			{
				if ((budget = budget - 1) <= 0)
				{
					return false;
				}
				SurfaceNode list = entry.GetList();
				if (entry.GetAnchor() == this && entry.IsDeleted() == false && list != node && list.GetHalfEdges() == entry)
				{
					if (list.HasUnitWeight())
					{
						if (node == headNode)
						{
							this.ClearChain();
							return true;
						}
						node.AsNode().InsertIntoRing(entry);
						break;
					}
					if (list.GetOwner() == null)
					{
						break;
					}
					list.AsNode().InsertIntoRing(first);
					break;
				}
			}
			node = node.AsNode().GetParent();
		} while (node.HasUnitWeight() == false);
		node = headNode;
		do
		{
			SurfaceNode next = node.AsNode().GetParent();
			bool merge = false;
			{
				if (this.ValidatePair(node, next, ref merge) == false)
				{
					return false;
				}

				if (merge)
				{
					// When the next node is the end node, the current node is absorbed into it,
					// unless the current node has no owner, in which case the whole segment
					// collapses.
					if (next.HasUnitWeight())
					{
						if (node.GetOwner() != null)
						{
							next.Absorb(node.AsNode());
						}
						else
						{
							this.ClearChain();
							return true;
						}
					}
					else
					{
						node.Absorb(next.AsNode());
					}
				}
			}
			node = next;
		} while (node.HasUnitWeight() == false);
		return true;
	}

	/// <summary>
	/// Tests whether the curve's mid point between from and to is met by the other segment. A ring
	/// point within tolerance of it counts at once. Two far points on the same list node reject it.
	/// Otherwise a normal line through the mid point is intersected with the other segment's
	/// matching sub-curve, and any hit that passes IsOppositeSide and lies near the point counts as
	/// inside.
	/// </summary>
	public bool IsSplitInside(RingNode first, RingNode second, SurfaceNode from, SurfaceNode to, CurveSegment other)
	{
		double middle = ((from.GetWeight() + to.GetWeight()) / 2.0);
		Vector22 point = GetControlPointAt(middle);
		bool inside = true;
		if (DoublePoint2.IsWithinTolerance(first.GetValue(), point) == false)
		{
			if (DoublePoint2.IsWithinTolerance(second.GetValue(), point) == false)
			{
				if (first.GetList() == second.GetList())
				{
					return false;
				}

				inside = false;
				IntersectionList hits = new IntersectionList();
				BezierCurveModel model = new BezierCurveModel();
				FillPolygon(from, to, ref model);
				Vector2D tangent = CurveMath.cyrx[(int)mode](model, 0.5);
				DoublePoint2 middlePoint = CurveMath.cyrw[(int)mode](model, 0.5);
				LineSegment2 normal = new LineSegment2(new DoublePoint2((double)point.cdkt, (double)point.cdku), new DoublePoint2((middlePoint.GetX() + tangent.GetY()), (middlePoint.GetY() - tangent.GetX())));
				BezierCurveModel otherModel = new BezierCurveModel();
				other.FillPolygon(first.GetList(), second.GetList(), ref otherModel);
				CurveMath.cyrr[(int)other.GetMode()](otherModel, normal, hits);
				for (int i = 0; i < hits.djxz(); ++i)
				{
					if (NumericComparer.IsOppositeSide(0, hits[0][i], 1))
					{
						if (hits.djxu(i).IsNear(point))
						{
							inside = true;
						}
					}
				}
			}
		}

		return inside;
	}

	/// <summary>
	/// Fills model with the control points of this segment restricted to the two nodes' parameters.
	/// It returns false for a Linear segment and when the nodes cover the whole curve, where the
	/// original points are copied, reversed for a cubic traversed from 1 to 0. It returns true when
	/// interior points are derived for a partial range.
	/// </summary>
	public bool FillPolygon(SurfaceNode from, SurfaceNode to, ref BezierCurveModel model)
	{
		RingNode start = from.GetHalfEdges();
		RingNode end = to.GetHalfEdges();
		model.SetKind(mode);
		model[0].CopyFrom(start.GetValue());
		model[CurveMath.cytd(mode)].CopyFrom(end.GetValue());
		if (mode == SegmentKind.Linear)
		{
			return false;
		}

		double startT = start.GetKey();
		double endT = end.GetKey();
		// Keys of exactly 0 and 1 together mean the whole curve; only then are the stored control
		// points copied directly.
		if (startT == 0 || endT == 0)
		{
			if (startT == 1 || endT == 1)
			{
				if (mode == SegmentKind.Quadratic)
				{
					model.lineView[1].CopyFrom(controlPoints[1]);
					return false;
				}
				if (mode == SegmentKind.Conic)
				{
					return false;
				}
				if (startT == 0)
				{
					model.polygonView[1].CopyFrom(controlPoints[1]);
					model.polygonView[2].CopyFrom(controlPoints[2]);
					return false;
				}
				model.polygonView[1].CopyFrom(controlPoints[2]);
				model.polygonView[2].CopyFrom(controlPoints[1]);
				return false;
			}
		}

		if (mode == SegmentKind.Quadratic)
		{
			model.curveView[1] = Curve3.awdd(controlPoints, model.curveView[0], model.curveView[2], startT, endT);
		}
		else if (mode != SegmentKind.Conic)
		{
			DoublePoint2 firstControl = model.polygonView[1];
			DoublePoint2 secondControl = model.polygonView[2];
			BilinearPatch.eyzq(controlPoints, model.polygonView[0], model.polygonView[3], startT, endT, ref firstControl, ref secondControl);
			model.polygonView[1].CopyFrom(firstControl);
			model.polygonView[2].CopyFrom(secondControl);
		}
		return true;
	}

	/// <summary>
	/// Adds to result every point where this segment crosses the probe's level on the side picked
	/// by flags. Each point is pushed onto the front of the linked list. The bounding box is
	/// checked first so segments that cannot cross are skipped. The probe's own point on the same
	/// segment is left out, and a point is flagged steep when the alternate tangent component,
	/// scaled by 1e4, exceeds the main one in magnitude.
	/// </summary>
	public void CollectCrossings(CurveStepper probe, ArcFlags flags, ref CurveStepper result)
	{
		if (!GeometryHelpers.IsInside(sampler.Source(), probe.Frame, flags))
		{
			return;
		}
		float probeValue = GeometryHelpers.PickFloatOrDefault(probe.Frame, flags);
		float boundValue = GeometryHelpers.GetComponent(sampler.Source(), flags);
		bool clear = GeometryHelpers.IsFlagClear(flags);
		if (!NumericComparer.AreEqualSingle(probeValue, boundValue))
		{
			if (probeValue < boundValue == clear)
			{
				return;
			}
		}
		{
			double[] roots = new double[3];
			float level = GeometryHelpers.PickFloatAlternate(probe.Frame, flags);
			// Up to three roots fit the buffer. The solver table holds two entries per mode,
			// chosen by the low bit of flags.
			int count = CurveMath.cyrt[(int)this.mode * 2 + GeometryHelpers.GetLowBit(flags)](this.controlPoints, this.parameter, level, roots);
			for (int i = 0; i < count; ++i)
			{
				double t = roots[i];
				if (probe.Curve.GetFace() != this || !NumericComparer.AreEqualSingle(probe.Parameter, t))
				{
					Vector2D tangent = new Vector2D(0, 0);
					Vector22 point;
					bool steep = false;
					if (NumericComparer.IsZeroSingle(t))
					{
						point = controlPoints[0];
					}
					else if (NumericComparer.AreEqualSingle(t, 1))
					{
						point = controlPoints[CurveMath.cytd(mode)];
					}
					else
					{
						point = GetControlPointAt(t);
						if (DoublePoint2.IsWithinTolerance(point, probe.Frame))
						{
							if (probe.Curve.GetFace() == this)
							{
								continue;
							}
						}
						else
						{
							float value = GeometryHelpers.PickFloatOrDefault(point, flags);
							// Interior roots on the side excluded by clear are dropped, unless
							// their value equals the probe's within tolerance.
							if (!NumericComparer.AreEqualSingle(probeValue, value) && probeValue < value == clear)
							{
								continue;
							}
							tangent = EvaluateTangent(t);
							if (this.mode == SegmentKind.Cubic && probe.Curve.GetFace() == this && NumericComparer.AreEqualWithinAbsolute(probe.Parameter, t) && DoublePoint2.IsIntersecting(point, probe.Frame))
							{
								continue;
							}
							if (System.Math.Abs(GeometryHelpers.PickDoubleAlternate(tangent, flags) * 1e4) > System.Math.Abs(GeometryHelpers.PickDoubleOrDefault(tangent, flags)))
							{
								steep = true;
							}
						}
					}
					// A crossing exactly at a node has no edge, so it is kept without the steep
					// flag. A crossing on an edge with no steps is skipped.
					ConstraintNode node = FindNodeAtParameter(t);
					if (node == null)
					{
						steep = false;
					}
					else if (node.GetXStep() == 0 && node.GetYStep() == 0)
					{
						continue;
					}
					CurveStepper step = new CurveStepper();
					step.Next = result;
					step.Frame = point;
					step.Tangent = tangent;
					step.Curve = node;
					step.Parameter = t;
					step.IsInitialized = steep;
					result = step;
				}
			}
		}
	}
	/// <summary>
	/// Returns the edge whose parameter range holds t. Example: with nodes at 0, 0.5 and 1, t 0.3
	/// gives the head edge, 0.7 gives the edge starting at 0.5, and 0.5 itself gives null because
	/// it falls on a node.
	/// </summary>
	public ConstraintNode FindNodeAtParameter(double t)
	{
		ConstraintNode node = headNode;
		while (true)
		{
			SurfaceNode parent = node.GetParent();
			if (NumericComparer.AreEqualSingle(t, parent.GetWeight()))
			{
				return null;
			}

			if (t < parent.GetWeight())
			{
				return node;
			}
			if (!parent.HasUnitWeight())
			{
				ConstraintNode next = parent.AsNode();
				if (next != null)
				{
					node = next;
					continue;
				}
			}
			break;
		}
		return null;
	}
	/// <summary>
	/// Returns the first unvisited edge from the head, or null once the walk reaches a parent for
	/// which HasUnitWeight is true with every edge visited.
	/// </summary>
	public ConstraintNode FindFirstUnmarked()
	{
		ConstraintNode node = headNode;
		while (true)
		{
			SurfaceNode parent = node.GetParent();
			if (!node.IsVisited())
			{
				return node;
			}
			if (!parent.HasUnitWeight())
			{
				ConstraintNode next = parent.AsNode();
				if (next != null)
				{
					node = next;
					continue;
				}
			}
			break;
		}
		return null;
	}

	/// <summary>
	/// Y position counterpart of GetWindingOffset. The upper step is subtracted only if the result
	/// orders before the current value and the value is not int.MaxValue. There is no NoPosition
	/// handling here.
	/// </summary>
	public int GetWindingLimit(SurfaceNode from, SurfaceNode to)
	{
		ConstraintNode node = from.SelectLighter(to);
		int winding = node.GetYPosition();
		int step = GetUpperWinding(from, to);
		if (step != 0)
		{
			if (IsOrderedBefore(winding - step, winding) == true)
			{
				if (winding != int.MaxValue)
				{
					winding -= step;
				}
			}
		}
		return winding;
	}
	public int GetWindingLimit(Region2 region)
	{
		SurfaceNode start = region.eaml();
		SurfaceNode end = region.eamm();

		return GetWindingLimit(end, start);
	}

	public int GetReverseWindingLimit(Region2 region)
	{
		SurfaceNode start = region.eaml();
		SurfaceNode end = region.eamm();

		return GetWindingLimit(start, end);
	}

	public int GetWindingValue(Region2 region)
	{
		return region.eaml().SelectLighter(region.eamm()).GetXPosition();
	}

	/// <summary>
	/// Records where a neighbour walk ended and returns null, so callers can write return
	/// StopAt(...).
	/// </summary>
	private static CurveSegment StopAt(ref SurfaceNode stop, SurfaceNode node)
	{
		stop = node;
		return null;
	}
	#endregion
	#endregion

	#region Static Fields
	/// <summary>
	/// Sentinel for an unset X position. It differs from int.MinValue, which ComputeWindingTotal
	/// returns when no span ring exists.
	/// </summary>
	private const int NoPosition = int.MinValue + 1;

	/// <summary>
	/// Indexed by [before != 0, after != 0]; true exactly when the two flags differ.
	/// </summary>
	private static readonly bool[,] orderTable = new bool[,]{
	{ false, true },
	{ true, false }
	};
	/// <summary>
	/// Indexed by [rule, flag_00, flag_01, flag_10, flag_11]. There are four rule rows, so the rule
	/// must cast to a value from 0 to 3.
	/// </summary>
	private static readonly bool[,,,,] classifyTable = new bool[,,,,]{
	{ { { { false, false }, { false, false } }, { { true, false }, { true, false } } }, { { { true, true }, { false, false } }, { { false, true }, { true, false } } } },
	{ { { { false, false }, { false, false } }, { { false, true }, { false, true } } }, { { { false, false }, { true, true } }, { { false, true }, { true, false } } } },
	{ { { { false, true }, { true, false } }, { { true, true }, { false, false } } }, { { { true, false }, { true, false } }, { { false, false }, { false, false } } } },
	{ { { { false, true }, { true, false } }, { { true, false }, { false, true } } }, { { { true, false }, { false, true } }, { { false, true }, { true, false } } } }
	};

	#endregion
}
