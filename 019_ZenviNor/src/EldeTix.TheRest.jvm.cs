/*
 * SurfaceNode keeps a weighted node that takes part in two circular structures: a Next cycle that
 * groups nodes, and a ring of RingNode entries that starts at its own HalfEdges entry. Its own
 * entry carries the node's weight (key) and position (value). Initialize must run first, because
 * it makes both structures singletons. TryMerge runs TrySplice over the two rings, splices them
 * with SpliceBetween, then walks the result in ResetEdges. Walks over the Next cycle and the ring
 * stop when they return to their start, and some of them also stop after a fixed step cap.
 */
using System;

internal class SurfaceNode
{
	public enum Classification
	{
		None = 0,
		Contained = 1,
		Unresolved = 2
	}

	protected CurveSegment Face = default(CurveSegment);

	protected SurfaceNode Next = default(SurfaceNode);

	protected Region2 Region = default(Region2);

	protected ConstraintNode Owner = default(ConstraintNode);

	protected int Degree = default(int);

	protected bool IsActive = default(bool);

	protected bool IsMarked = default(bool);

	/// <summary>
	/// Each node owns this entry, and its key and value supply GetWeight and GetPosition.
	/// </summary>
	protected RingNode HalfEdges = new RingNode();

	public SurfaceNode()
	{
	}

	public RingNode GetHalfEdges()
	{
		return HalfEdges;
	}

	public CurveSegment GetFace()
	{
		return Face;
	}

	public bool IsMarked2()
	{
		return IsMarked;
	}

	public void SetMarked(bool marked)
	{
		this.IsMarked = marked;
	}

	public SurfaceNode GetNext()
	{
		return Next;
	}

	public ElementNode3 GetFaceData()
	{
		return Face.GetDomain();
	}

	public ParseState4 GetMesh()
	{
		return GetFaceData().GetOwner();
	}

	/// <summary>
	/// Reports only whether the node's own ring entry is marked deleted.
	/// </summary>
	public bool IsEdgeListEmpty()
	{
		return HalfEdges.IsDeleted();
	}

	/// <summary>
	/// Exact floating-point equality, so a weight of 0.9999999 does not count.
	/// </summary>
	public bool HasUnitWeight()
	{
		return HalfEdges.GetKey() == 1.0;
	}

	public Region2 GetRegion()
	{
		return Region;
	}

	public void SetRegion(Region2 region)
	{
		this.Region = region;
	}

	public double GetWeight()
	{
		return HalfEdges.GetKey();
	}

	public Vector22 GetPosition()
	{
		return HalfEdges.GetValue();
	}

	public ConstraintNode GetOwner()
	{
		return Owner;
	}

	public void SetOwner(ConstraintNode owner)
	{
		this.Owner = owner;
	}

	public int GetDegree()
	{
		return Degree;
	}

	public void Initialize(CurveSegment face, ConstraintNode owner, double weight, Vector22 position)
	{
		Face = face;
		HalfEdges.Initialize(this, weight, position, false);
		// Pointing Next at itself makes a one-node cycle, which Reaches and MergeWith depend on.
		Next = this;
		Region = null;
		Owner = owner;
		Degree = 0;
		IsActive = true;
		IsMarked = false;
	}

	public bool TryMerge(SurfaceNode other)
	{
		RingNode previous = GetHalfEdges().FindPrevious(other.GetHalfEdges());
		// When other's entry is not in this ring, the call succeeds without changing anything.
		if (previous == null)
		{
			return true;
		}
		if (!TrySplice(other))
		{
			return false;
		}
		GetHalfEdges().SpliceBetween(other.GetHalfEdges(), previous);
		ResetEdges();
		return true;
	}

	public void IncrementDegree()
	{
		Degree++;
	}

	public void ResetEdges()
	{
		Worklist worklist = GetMesh().GetCurrent();
		// Visits each ring entry once, starting at this node's own entry and stopping when the
		// walk comes back to it.
		if (!worklist.ewhg())
		{
			RingNode first = GetHalfEdges();
			RingNode current = first;
			while (true)
			{
				current.IsLocked();
				RingNode next = current.GetNext();
				if (next == first)
				{
					break;
				}
				current = next;
			}
			worklist.ewhu();
		}
	}

	public Classification Classify(double start, double end)
	{
		RingNode first = HalfEdges;
		RingNode stop = null;
		RingNode current = first;
		double min = current.GetKey();
		double max = min;
		// A step cap, so a damaged ring that never returns to the start ends as Unresolved rather
		// than looping forever.
		int remaining = 100000;
		CurveSegment face = Face;
		while ((current = current.GetNext()) != first)
		{
			remaining--;
			if (remaining <= 0 || current == stop)
			{
				return Classification.Unresolved;
			}
			// Only entries anchored on this node's own face widen the key range, which starts at
			// this node's weight.
			if (current.GetAnchor() == face)
			{
				min = Math.Min(min, current.GetKey());
				max = Math.Max(max, current.GetKey());
				if (NumericComparer.IsOppositeSide(min, start, max) && NumericComparer.IsOppositeSide(min, end, max))
				{
					return Classification.Contained;
				}
				// After the first matching entry, reaching the entry just after the start again
				// means the walk is looping without returning to the start.
				stop = first.GetNext();
			}
		}
		return Classification.None;
	}

	public bool HasEdgeTo(SurfaceNode other)
	{
		RingNode first = HalfEdges;
		RingNode target = other.HalfEdges;
		RingNode current = first;
		// The node's own entry is never compared, so HasEdgeTo(this) is false.
		while ((current = current.GetNext()) != first)
		{
			if (current == target)
			{
				return true;
			}
		}
		return false;
	}

	public RingNode FindEdge(CurveSegment segment)
	{
		RingNode first = HalfEdges;
		RingNode current = first;
		while ((current = current.GetNext()) != first)
		{
			// Only matches an entry that is the head entry of the node that owns it.
			if (!current.IsDeleted() && current.GetAnchor() == segment && current.GetList().GetHalfEdges() == current)
			{
				return current;
			}
		}
		return null;
	}

	public bool Reaches(SurfaceNode other)
	{
		SurfaceNode current = this;
		while ((current = current.GetNext()) != this)
		{
			if (current == other)
			{
				return true;
			}
		}
		return false;
	}

	public bool Reaches(CurveSegment segment)
	{
		SurfaceNode current = this;
		while ((current = current.GetNext()) != this)
		{
			if (current.GetFace() == segment)
			{
				return true;
			}
		}
		return false;
	}

	public void MergeWith(SurfaceNode other)
	{
		// Swapping Next pointers joins two separate cycles into one, for example A→A and B→B
		// become A→B→A. If both nodes were already in one cycle the swap would split it, so in
		// that case nothing is done.
		if (!Reaches(other))
		{
			SurfaceNode next = other.GetNext();
			other.Next = Next;
			Next = next;
		}
	}

	public ConstraintNode AsNode()
	{
		// Casting through object throws InvalidCastException if this instance is not a
		// ConstraintNode.
		return (ConstraintNode)(object)this;
	}

	public ConstraintNode GetRootNode()
	{
		if (HasUnitWeight())
		{
			return null;
		}
		return AsNode();
	}

	public void Absorb(ConstraintNode node)
	{
		RingNode first = node.HalfEdges;
		node.InsertIntoRing(this.HalfEdges);
		// When the inserted node is already in this ring, its degree is not added again.
		if (HasEdgeTo(node))
		{
			return;
		}
		RingNode current = first.GetNext();
		HalfEdges.InsertAfter(first);
		while (current != first)
		{
			RingNode following = current.GetNext();
			bool duplicate = false;
			// An entry with the same owning node and the same key as one already linked is treated
			// as a duplicate and skipped.
			for (RingNode probe = first.GetNext(); probe != first; )
			{
				RingNode candidate = probe.GetNext();
				if (candidate.GetList() == current.GetList() && candidate.GetKey() == current.GetKey())
				{
					duplicate = true;
					break;
				}
				probe = candidate;
			}
			if (!duplicate)
			{
				first.InsertAfter(current);
			}
			current = following;
		}
		Degree += node.Degree;
	}

	public bool TrySplice(SurfaceNode other)
	{
		RingNode current = HalfEdges;
		RingNode first = current;
		// Returns false only when this cap runs out.
		int remaining = 1000000;
		do
		{
			if (--remaining <= 0)
			{
				return false;
			}
			// The next entry is read before any insertion, because an insertion can change
			// current's successor.
			RingNode following = current.GetNext();
			if (!current.IsDeleted())
			{
				SurfaceNode list = current.GetList();
				CurveSegment segment = current.GetAnchor();
				if (!segment.IsFullyMarked())
				{
					RingNode match = other.HalfEdges;
					RingNode matchFirst = match;
					do
					{
						// Only the first live entry in other's ring with the same anchor is
						// handled. If one key is not 0 or 1, that entry's owner is inserted into
						// the other ring; if both are, the pair is deleted and the segment chain
						// is marked.
						if (match.GetAnchor() == segment && !match.IsDeleted())
						{
							SurfaceNode matchList = match.GetList();
							if (!NumericComparer.IsOneOrZero(match.GetKey()))
							{
								matchList.AsNode().InsertIntoRing(current);
							}
							else if (!NumericComparer.IsOneOrZero(current.GetKey()))
							{
								list.AsNode().InsertIntoRing(match);
							}
							else
							{
								segment.MarkChain();
								current.MarkDeleted();
								match.MarkDeleted();
							}
							break;
						}
						match = match.GetNext();
					}
					while (match != matchFirst);
				}
			}
			current = following;
		}
		while (current != first);
		return true;
	}

	public void Enable()
	{
		IsActive = true;
	}

	public void Disable()
	{
		IsActive = false;
	}

	public bool HasTwoEdges()
	{
		RingNode second = HalfEdges.GetNext().GetNext();
		// Also true for a ring with a single entry, because then next.next is the entry itself.
		return second == HalfEdges;
	}

	public ConstraintNode SelectLighter(SurfaceNode other)
	{
		// When the weights are equal, other is chosen.
		SurfaceNode lighter = (GetWeight() < other.GetWeight()) ? this : other;
		return lighter.AsNode();
	}

	public ConstraintNode SelectLighter(ref SurfaceNode other)
	{
		SurfaceNode candidate = other;
		SurfaceNode lighter;
		if (GetWeight() < candidate.GetWeight())
		{
			lighter = this;
		}
		else
		{
			lighter = candidate;
			// The ref argument ends up holding the heavier node, or this node when the weights are
			// equal.
			other = this;
		}
		return lighter.AsNode();
	}

	public int CompareWeight(SurfaceNode other)
	{
		// Never returns 0: equal weights give -1, and a lighter node compares as greater.
		if (GetWeight() < other.GetWeight())
		{
			return 1;
		}
		return -1;
	}
}
