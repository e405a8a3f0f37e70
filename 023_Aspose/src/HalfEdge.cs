/*
 * Describes an edge that lies on a curve and takes part in two circular structures. One is a cycle
 * of HalfEdge objects linked through twin, which SpliceWith joins and IsConnectedTo and HasFace
 * walk. The other is a ring of RingNode objects entered through loop, whose Cost holds this edge's
 * parameter along the curve. TryLink, TryMerge, MergeVertex and ReleaseRing combine or walk these
 * rings. Classify, IsInSameRing and FindLoopByFace read them. Initialize must run first: it resets
 * the ring node, makes the edge its own twin and clears the owner and counters.
 */
using System;

    internal partial class HalfEdge
    {
      /// <summary>
      /// The curve this edge lies on. HasFace, FindLoopByFace, Classify and TryMerge compare it by
      /// reference with each RingNode's Port.
      /// </summary>
      protected CurveGeometry face;
      /// <summary>
      /// Next member in a circular cycle of edges. Initialize sets it to this, so a lone edge forms
      /// a cycle of one.
      /// </summary>
      protected HalfEdge twin;
      protected FaceOwner owner;
      protected Segment2D vertex;
      protected int visitCount;
      /// <summary>
      /// This edge's own node in the RingNode ring. It is created once with the object and reset by
      /// Initialize, which stores this edge, the parameter and the arc in it.
      /// </summary>
      protected RingNode loop = new RingNode();
      protected bool isActive;
      protected bool isVisited;
      public HalfEdge() { }
      public RingNode GetLoop() {
        return loop;
      }
      public CurveGeometry GetFace() {
        return face;
      }
      public bool IsVisited() {
        return isVisited;
      }
      public void SetVisited(bool value) {
        isVisited = value;
      }
      public HalfEdge GetTwin() {
        return twin;
      }
      public Endpoint GetFaceInfo() {
        return face.llg();
      }
      public ProcessingState GetFaceBounds() {
        return GetFaceInfo().d();
      }
      public bool IsLoopMarked() {
        return loop.IsRemoved();
      }
      /// <summary>
      /// Uses an exact comparison with 1.0 and no tolerance, so a parameter of 0.9999999 does not
      /// count as a boundary.
      /// </summary>
      public bool IsBoundary() {
        return loop.Cost() == 1.0;
      }
      public FaceOwner GetOwner() {
        return owner;
      }
      public void SetOwner(FaceOwner value) {
        owner = value;
      }
      public double GetParameter() {
        return loop.Cost();
      }
      public Arc GetLoopInfo() {
        return loop.Priority();
      }
      public Segment2D GetVertex() {
        return vertex;
      }
      public void SetVertex(Segment2D value) {
        vertex = value;
      }
      public int GetVisitCount() {
        return visitCount;
      }
      /// <summary>
      /// Resets every field, so an edge can be reused. Until this runs, face is null and
      /// GetFaceInfo, GetFaceBounds and ReleaseRing would throw NullReferenceException.
      /// </summary>
      public void Initialize(CurveGeometry curve, Segment2D segment, double parameter, Arc arc) {
        face = curve;
        loop.Reset(this, parameter, arc, false);
        twin = this;
        owner = null;
        vertex = segment;
        visitCount = 0;
        isActive = true;
        isVisited = false;
      }
      /// <summary>
      /// Returns true without changes when FindPredecessor finds no predecessor node. Otherwise
      /// TryMerge must succeed before the rings are spliced at that predecessor and ReleaseRing
      /// walks the combined ring. If TryMerge gives up, it returns false and the rings stay apart.
      /// </summary>
      public bool TryLink(HalfEdge other) {
        RingNode predecessor = GetLoop().FindPredecessor(other.GetLoop());
        if (predecessor == null) {
          return true;
        }
        if (!TryMerge(other)) {
          return false;
        }
        GetLoop().SpliceWith(other.GetLoop(), predecessor);
        ReleaseRing();
        return true;
      }
      public void IncrementVisitCount() {
        visitCount++;
      }
      /// <summary>
      /// Does nothing when the face handler's jnl() is true. Otherwise it calls IsMarked on every
      /// node of the ring once, starting at this edge's node, and only then calls jnp().
      /// </summary>
      public void ReleaseRing() {
        Handler handler = GetFaceBounds().GetHandler();
        if (handler.jnl()) {
          return;
        }
        RingNode start = GetLoop();
        RingNode node = start;
        RingNode next;
        do {
          node.IsMarked();
          next = node.Next();
          node = next;
        } while (next != start);
        handler.jnp();
      }
      /// <summary>
      /// Walks the ring once and widens a [min, max] range of Cost values, which starts at this
      /// edge's own parameter, using only nodes on the same curve. It returns Inside as soon as
      /// both arguments fall within the range. For example, with a start cost of 0.2 and a matching
      /// node at 0.8, Classify(0.3, 0.5) returns Inside. If the walk returns to the start first,
      /// the result is Outside.
      /// </summary>
      public ContainmentResult Classify(double first, double second) {
        RingNode start = loop;
        RingNode guard = null;
        RingNode node = start;
        double min = node.Cost();
        double max = min;
        CurveGeometry curve = face;
        int remaining = 100000;
        while ((node = node.Next()) != start) {
          // The 100000-step cap stops a ring that never leads back to start and returns
          // Undetermined instead of looping.
          if (--remaining <= 0) {
            return ContainmentResult.Undetermined;
          }
          // After a matching node, guard holds the first node visited, so reaching it again
          // without passing start means the ring loops elsewhere.
          if (node == guard) {
            return ContainmentResult.Undetermined;
          }
          if (node.Port() == curve) {
            min = Math.Min(min, node.Cost());
            max = Math.Max(max, node.Cost());
            if (ApproxMath.IsBetweenDouble(min, first, max) && ApproxMath.IsBetweenDouble(min, second, max)) {
              return ContainmentResult.Inside;
            }
            guard = start.Next();
          }
        }
        return ContainmentResult.Outside;
      }
      /// <summary>
      /// Does not check the start node itself, so IsInSameRing(this) is false.
      /// </summary>
      public bool IsInSameRing(HalfEdge other) {
        RingNode start = loop;
        RingNode target = other.loop;
        RingNode node = start;
        while ((node = node.Next()) != start) {
          if (node == target) {
            return true;
          }
        }
        return false;
      }
      /// <summary>
      /// Returns the first live node after this one that lies on the given curve and is its owning
      /// edge's own loop node, or null when there is none. This edge's own node is skipped.
      /// </summary>
      public RingNode FindLoopByFace(CurveGeometry curve) {
        RingNode start = loop;
        RingNode node = start;
        while ((node = node.Next()) != start) {
          if (!node.IsRemoved() && node.Port() == curve && node.Slot().GetLoop() == node) {
            return node;
          }
        }
        return null;
      }
      /// <summary>
      /// Walks the twin cycle starting after this edge. Passing this edge itself returns false.
      /// </summary>
      public bool IsConnectedTo(HalfEdge other) {
        HalfEdge edge = this;
        while ((edge = edge.GetTwin()) != this) {
          if (edge == other) {
            return true;
          }
        }
        return false;
      }
      public bool HasFace(CurveGeometry curve) {
        HalfEdge edge = this;
        while ((edge = edge.GetTwin()) != this) {
          if (edge.GetFace() == curve) {
            return true;
          }
        }
        return false;
      }
      /// <summary>
      /// Swapping the twin pointers of two edges in separate cycles joins the cycles. For example,
      /// lone A and lone B become A→B→A. Doing the same within one cycle would split it, which is
      /// why connected edges return early.
      /// </summary>
      public void SpliceWith(HalfEdge other) {
        if (IsConnectedTo(other)) {
          return;
        }
        HalfEdge otherTwin = other.GetTwin();
        other.twin = twin;
        twin = otherTwin;
      }
      /// <summary>
      /// A direct cast, so it throws InvalidCastException when this edge is not a Segment2D.
      /// </summary>
      public Segment2D AsVertex() {
        return (Segment2D)this;
      }
      public Segment2D GetVertexIfBoundary() {
        if (IsBoundary()) {
          return AsVertex();
        }
        return null;
      }
      /// <summary>
      /// Hands this edge's loop to other.d and stops if the two rings are already one. Otherwise it
      /// links other's node after this edge's node. It then reinserts each remaining node of the
      /// old ring after other's node, skipping any node whose Slot and Cost already appear further
      /// along. Finally it adds other's visit count to this edge's count.
      /// </summary>
      public void MergeVertex(Segment2D other) {
        RingNode otherLoop = other.loop;
        other.d(loop);
        if (IsInSameRing(other)) {
          return;
        }
        // Each node's successor is saved before the inner scan, because InsertNext may relink the
        // node being moved.
        RingNode node = otherLoop.Next();
        loop.InsertNext(otherLoop);
        while (node != otherLoop) {
          RingNode following = node.Next();
          RingNode candidate = otherLoop.Next();
          while (true) {
            if (candidate == otherLoop) {
              otherLoop.InsertNext(node);
              break;
            }
            RingNode next = candidate.Next();
            // A node with the same owning edge and the same cost counts as a duplicate and is not
            // inserted.
            if (next.Slot() == node.Slot() && next.Cost() == node.Cost()) {
              break;
            }
            candidate = next;
          }
          node = following;
        }
        visitCount += other.visitCount;
      }
      /// <summary>
      /// For each live node of this ring whose curve's b() is false, it finds the first live node
      /// of other's ring on the same curve and resolves that pair. It returns false only when the
      /// 1000000-step cap runs out. The successor is read before the pair is resolved, because the
      /// node may be removed.
      /// </summary>
      public bool TryMerge(HalfEdge other) {
        RingNode node = loop;
        RingNode start = node;
        int remaining = 1000000;
        do {
          if (--remaining <= 0) {
            return false;
          }
          RingNode following = node.Next();
          if (!node.IsRemoved()) {
            HalfEdge slot = node.Slot();
            CurveGeometry curve = node.Port();
            if (!curve.b()) {
              RingNode otherNode = other.loop;
              RingNode otherStart = otherNode;
              RingNode otherNext;
              do {
                if (otherNode.Port() == curve && !otherNode.IsRemoved()) {
                  HalfEdge otherSlot = otherNode.Slot();
                  // An interior parameter on either side wins and is handed to the other side's
                  // vertex through d. Only when both parameters are 0 or 1 are both nodes removed
                  // after curve.lmm() is called.
                  if (!ApproxMath.IsZeroOrOne(otherNode.Cost())) {
                    otherSlot.AsVertex().d(node);
                    break;
                  }
                  if (!ApproxMath.IsZeroOrOne(node.Cost())) {
                    slot.AsVertex().d(otherNode);
                    break;
                  }
                  curve.lmm();
                  node.Remove();
                  otherNode.Remove();
                  break;
                }
                otherNext = otherNode.Next();
                otherNode = otherNext;
              } while (otherNext != otherStart);
            }
          }
          node = following;
        } while (node != start);
        return true;
      }
      public void Activate() {
        isActive = true;
      }
      public void Deactivate() {
        isActive = false;
      }
      /// <summary>
      /// True when the ring has one or two nodes, because two steps forward then lead back to this
      /// edge's node.
      /// </summary>
      public bool IsSingleLoop() {
        return loop.Next().Next() == loop;
      }
      /// <summary>
      /// Ties go to other, since the comparison is strict.
      /// </summary>
      public Segment2D GetLowerVertex(HalfEdge other) {
        return ((GetParameter() < other.GetParameter()) ? this : other).AsVertex();
      }
      /// <summary>
      /// Returns the vertex with the smaller parameter and leaves the larger one in other. For
      /// example, with this at 0.7 and other at 0.3, it returns other's vertex and sets other to
      /// this. With this at 0.2, other is left as it was.
      /// </summary>
      public Segment2D GetLowerVertexAndSwap(ref HalfEdge other) {
        HalfEdge candidate = other;
        HalfEdge lower;
        if (GetParameter() < candidate.GetParameter()) {
          lower = this;
        } else {
          lower = candidate;
          other = this;
        }
        return lower.AsVertex();
      }
      /// <summary>
      /// Returns 1 when this parameter is strictly smaller and -1 otherwise, including when the
      /// parameters are equal, so it never returns 0.
      /// </summary>
      public int CompareParameter(HalfEdge other) {
        if (!(GetParameter() < other.GetParameter())) {
          return -1;
        }
        return 1;
      }
    }
