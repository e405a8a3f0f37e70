using System;

/// <summary>
/// A node that owns a chain of curve segments, their bounds and traversal flags.
/// </summary>
internal sealed class ElementNode3 : IComparable
{
    /// <summary>
    /// Several fields are never read here; only the accessors below and the traversal methods touch
    /// the rest.
    /// </summary>
    private ParseState4 owner;
    private CurveSegment firstSegment = new CurveSegment();
    private CurveSegment lastSegment;
    private ElementNode3 next;
    private BoundingBox3 bounds;
    private int order;
    private int count;
    private bool dirty;
    private bool visible;
    private bool pending;
    private bool enabled;
    private bool locked;

    /// <summary>
    /// firstSegment is allocated once in its initializer and reused by CreateItem as the first
    /// segment, so ResetState leaves it in place.
    /// </summary>
    public ElementNode3()
    {
        ResetState();
    }

    /// <summary> Returns the owner. </summary>
    /// <returns> The owner. </returns>
    public ParseState4 GetOwner()
    {
        return this.owner;
    }

    /// <summary> Sets the owner. </summary>
    /// <param name="value"> The owner. </param>
    public void SetOwner(ParseState4 value)
    {
        this.owner = value;
    }

    /// <summary>
    /// 	Returns the next sibling or null if there are no more siblings.
    /// </summary>
    /// <returns> An item. </returns>
    public ElementNode3 GetNext()
    {
        return this.next;
    }

    /// <summary> Set the next sibling item. </summary>
    /// <param name="value"> The next sibling item. </param>
    public void SetNext(ElementNode3 value)
    {
        this.next = value;
    }

    /// <summary> Bounds of the segments. </summary>
    /// <returns> The bounds. </returns>
    public BoundingBox3 GetBounds()
    {
        return this.bounds;
    }

    /// <summary> Number of child items. </summary>
    /// <returns> The number of child items. </returns>
    public int GetCount()
    {
        return this.count;
    }

    /// <summary> Flag set once all segments have been explored. </summary>
    /// <returns> True when explored, otherwise false. </returns>
    public bool IsDirty()
    {
        return this.dirty;
    }

    /// <summary> Query if this object is visited. </summary>
    /// <returns> True if visited, false if not. </returns>
    public bool IsVisible()
    {
        return this.visible;
    }

    /// <summary> Set the visited state. </summary>
    /// <param name="value"> True if visited, false to clear. </param>
    public void SetVisible(bool value)
    {
        this.visible = value;
    }

    /// <summary>
    /// 	Query if this object is enabled.
    /// </summary>
    /// <returns> True if enabled, false if not. </returns>
    public bool IsEnabled()
    {
        return this.enabled;
    }

    /// <summary> Sets the enabled state. </summary>
    /// <param name="value"> True to enable. </param>
    public void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    /// <summary> Query if this object is locked. </summary>
    /// <returns> True if locked, false if not. </returns>
    public bool IsLocked()
    {
        return this.locked;
    }

    /// <summary> Sets the locked state. </summary>
    /// <param name="value"> True to lock. </param>
    public void SetLocked(bool value)
    {
        this.locked = value;
    }

    /// <summary> Gets the order stamp. </summary>
    /// <returns> The order stamp. </returns>
    public int GetOrder()
    {
        return this.order;
    }

    /// <summary> Sets the order stamp. </summary>
    /// <param name="value"> Order stamp. </param>
    public void SetOrder(int value)
    {
        this.order = value;
    }

    /// <summary> Query if this object is pending. </summary>
    /// <returns> True if pending, false if not. </returns>
    public bool IsPending()
    {
        return this.pending;
    }

    /// <summary> Sets the pending state. </summary>
    /// <param name="value"> True if pending, otherwise false. </param>
    public void SetPending(bool value)
    {
        this.pending = value;
    }

    /// <summary>
    /// 	The less-than operator. Two items are compared by the minimal Y of
    /// 	their bounds, and when equal by the minimal X.
    /// </summary>
    /// <param name="left"> Left operand to compare. </param>
    /// <param name="right"> Right operand to compare. </param>
    /// <returns> Result for the less-than operator. </returns>
    public static bool operator <(ElementNode3 left, ElementNode3 right)
    {
        // Ordering is top-down by minimal Y, then left-right by minimal X; two nodes with equal
        // MinY and MinX compare as neither less nor greater.
        if (left.bounds.MinY() != right.bounds.MinY())
        {
            return left.bounds.MinY() < right.bounds.MinY();
        }

        return (left.bounds.MinX() < right.bounds.MinX());
    }

    /// <summary>
    /// Greater-than operator. Two items are compared by the minimal Y of
    /// their bounds, and when equal by the minimal X.
    /// </summary>
    /// <param name="left"> The lhs. </param>
    /// <param name="right"> The rhs. </param>
    /// <returns> The result of the operation. </returns>
    public static bool operator >(ElementNode3 left, ElementNode3 right)
    {
        if (left.bounds.MinY() != right.bounds.MinY())
        {
            return left.bounds.MinY() > right.bounds.MinY();
        }

        return (left.bounds.MinX() > right.bounds.MinX());
    }

    /// <summary> Comparison for use in the sortable implementation. </summary>
    /// <param name="obj"> The object being compared. </param>
    /// <returns> (1, 0, -1) if this instance is bigger, equal or smaller. </returns>
    public int CompareTo(object obj)
    {
        // A null argument sorts before this node, following the IComparable convention.
        if (obj == null)
        {
            return 1;
        }

        ElementNode3 other = obj as ElementNode3;

        if (other == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922953475));
        }

        // Both operators are asked so that ties return 0; CompareTo is therefore consistent with
        // the two operators, not with reference equality.
        if (this < other)
        {
            return -1;
        }

        return this > other ? 1 : 0;
    }

    /// <summary> Sets the owner and the visited and enabled flags. </summary>
    /// <param name="owner"> The owner. </param>
    /// <param name="visible"> True if visited, false to clear. </param>
    /// <param name="enabled"> True if enabled, false to clear. </param>
    public void Initialize(ParseState4 owner, bool visible, bool enabled)
    {
        this.owner = owner;
        this.visible = visible;
        this.enabled = enabled;
    }

    /// <summary> Appends a new element at the end of the sibling list. </summary>
    /// <returns> The new list item. </returns>
    public ElementNode3 Append()
    {
        // The new node is linked after the current tail, which is found by walking from this node,
        // so appending costs time linear in the list length.
        ElementNode3 created = new ElementNode3();
        created.SetNext(null);

        ElementNode3 current = this;
        ElementNode3 following;

        while ((following = current.GetNext()) != null)
        {
            current = following;
        }

        current.SetNext(created);

        return (created);
    }

    /// <summary> Compacts this item and its siblings that have no child items. </summary>
    public void PruneEmpty()
    {
        // Every node in the chain, this one included, is visited; a node with no segments has only
        // the preallocated first segment, which Compact links to itself.
        ElementNode3 node = this;

        do
        {
            if (node.GetCount() == 0)
            {
                node.Compact();
            }

            ElementNode3 following = node.GetNext();
            node = following;
        }
        while (node != null);
    }

    /// <summary> Cuts the list before the given item. </summary>
    /// <param name="item"> Item to detach. </param>
    public void Detach(ElementNode3 item)
    {
        // Detaching the head itself is a no-op; otherwise the list must contain the item, because
        // the walk has no null check and would fail at the end of the chain.
        if (item == this)
        {
            return;
        }

        ElementNode3 current = this;

        while (true)
        {
            ElementNode3 following = current.GetNext();

            if (following == item)
            {
                break;
            }

            current = following;
        }

        // The item and everything after it are cut off from this list but stay linked among
        // themselves.
        current.SetNext(null);
    }

    /// <summary> Resets the state to defaults. </summary>
    public void ResetState()
    {
        // firstSegment is kept and only the chain head is forgotten, so the next CreateItem hands
        // out firstSegment again with no right link.
        this.lastSegment = null;
        this.next = null;
        this.count = 0;
        this.dirty = false;
    }

    /// <summary> Clears the order stamp and pending flag of all non-empty items. </summary>
    public void ClearOrders()
    {
        ElementNode3 node = this;

        do
        {
            // Empty nodes keep their order stamp and pending flag; only nodes with segments are
            // reset to order -1.
            if (node.count != 0)
            {
                node.order = -1;
                node.pending = false;
            }

            ElementNode3 following = node.GetNext();
            node = following;
        }
        while (node != null);
    }

    /// <summary> Adds a linear segment. </summary>
    /// <param name="points"> The points to process. </param>
    /// <returns> The initialized segment. </returns>
    public CurveSegment GetSelection(Vector22[] points)
    {
        return this.CreateItem().InitializeLinear(points, this);
    }

    /// <summary> Adds a segment with a parameter. </summary>
    /// <param name="points"> The points to process. </param>
    /// <param name="parameter"> The parameter. </param>
    public void Offset(Vector22[] points, float parameter)
    {
        this.CreateItem().InitializeWithParameter(points, parameter, this);
    }

    /// <summary> Adds a Bezier segment. </summary>
    /// <param name="points"> The points to process. </param>
    public void Apply(Vector22[] points)
    {
        this.CreateItem().InitializeBezier(points, this);
    }

    /// <summary> Adds a Hermite segment. </summary>
    /// <param name="points"> The points to process. </param>
    public void Remove(Vector22[] points)
    {
        this.CreateItem().InitializeHermite(points, this);
    }

    /// <summary> Allocates a new segment linked to this item. </summary>
    /// <returns> The segment. </returns>
    public CurveSegment CreateItem()
    {
        // The count is bumped before the segment is chosen, so the first call reuses firstSegment
        // and later calls allocate.
        int previousCount = count;
        this.count = previousCount + 1;

        CurveSegment segment = previousCount == 0 ? firstSegment : new CurveSegment();
        // Segments form a doubly linked chain: the right link points back to the previous segment
        // and the left link forward to the next, so walking left from firstSegment visits them in
        // insertion order.
        segment.SetRightLink(lastSegment);

        if (lastSegment != null)
        {
            lastSegment.SetLeftLink(segment);
        }

        lastSegment = segment;
        return segment;
    }

    /// <summary> Normalizes the segment chain. </summary>
    public void Finish()
    {
        // Like the other chain walks, this always processes firstSegment at least once, even when
        // count is 0.
        CurveSegment segment = firstSegment;

        do
        {
            segment.NormalizeChain();
            segment = segment.GetLeftLink();
        } while (segment != null);
    }

    /// <summary> Compute bounds. </summary>
    public void Rebuild()
    {
        this.BuildBounds();
    }

    /// <summary> Compute bounds. </summary>
    public void BuildBounds()
    {
        CurveSegment segment = firstSegment;
        // Bounds start from the first segment's sampler and grow by each following one; the box
        // returned by GetSampler is the one grown in place.
        bounds = segment.GetSampler();
        segment = segment.GetLeftLink();

        while (segment != null)
        {
            bounds.Include(segment.GetSampler());
            segment = segment.GetLeftLink();
        }
    }

    /// <summary> Child item access. </summary>
    /// <returns> The first segment. </returns>
    public CurveSegment GetItems()
    {
        return this.firstSegment;
    }

    /// <summary> First control point access. </summary>
    /// <returns> The first control point of the first segment. </returns>
    public Vector22 GetFirstShape()
    {
        return this.firstSegment.GetControlPoints()[0];
    }

    /// <summary> Control point of the most recently added segment. </summary>
    /// <returns> The control point selected by the segment's mode. </returns>
    public Vector22 PickShape()
    {
        // The index into the control points comes from the segment's mode through CurveMath;
        // lastSegment is null until a segment has been added.
        return this.lastSegment.GetControlPoints()[CurveMath.cytd(this.lastSegment.GetMode())];
    }

    /// <summary>
    /// 	Searches all not fully marked segments for an edge.
    /// </summary>
    /// <param name="target"> The node to search for. </param>
    /// <returns>
    /// 	The found edge, otherwise null.
    /// </returns>
    public ConstraintNode TryHit(ElementNode3 target)
    {
        // allMarked stays true for an empty node, so a node without segments is flagged dirty on
        // the first search.
        bool allMarked = true;
        if (count != 0)
        {
            CurveSegment segment = firstSegment;

            do
            {
                if (segment.IsFullyMarked() == false)
                {
                    allMarked = false;
                    ConstraintNode found = segment.FindEdgeForDomain(target);
                    // The first edge found is returned at once, which leaves dirty unchanged even
                    // if later segments are fully marked.
                    if (found != null)
                    {
                        return found;
                    }
                }

                segment = segment.GetLeftLink();
            } while (segment != null);
        }

        // When every segment is fully marked, this item is done.
        if (allMarked)
        {
            dirty = true;
        }

        return null;
    }

    /// <summary> Links every segment with its follower, the last one with the first. </summary>
    public void Compact()
    {
        CurveSegment segment = this.firstSegment;

        do
        {
            CurveSegment following = segment.GetLeftLink();
            // The last segment wraps around to firstSegment, closing the chain into a loop for
            // LinkWith.
            segment.LinkWith(following ?? this.firstSegment);
            segment = following;
        }
        while (segment != null);
    }

    /// <summary> Marks all segments. </summary>
    public void Flush()
    {
        CurveSegment segment = this.firstSegment;

        do
        {
            segment.MarkChain();
            segment = segment.GetLeftLink();
        }
        while (segment != null);
    }

    /// <summary> Resolves overlaps of all segments. </summary>
    /// <returns> True if any segment reported a change, false if not. </returns>
    public bool AnyFlag()
    {
        bool changed = false;

        CurveSegment segment = firstSegment;

        do
        {
            // Every segment is resolved, not just until the first change, so the result is an OR
            // over all segments.
            if (segment.ResolveOverlaps())
            {
                changed = true;
            }

            segment = segment.GetLeftLink();
        } while (segment != null);

        return changed;
    }

    /// <summary> Resolves contours of the segments. </summary>
    /// <returns> True if all segments succeeded, false otherwise. </returns>
    public bool AllReady()
    {
        CurveSegment segment = firstSegment;

        do
        {
            // The walk stops at the first failure; later segments are then left unprocessed.
            if (segment.ResolveContours() == false)
            {
                return false;
            }

            CurveSegment following = segment.GetLeftLink();
            segment = following;
        } while (segment != null);

        return true;
    }

    /// <summary> Reduces the segment chains. </summary>
    /// <returns> True if all segments succeeded, false otherwise. </returns>
    public bool AllVisible()
    {
        CurveSegment segment = firstSegment;

        do
        {
            if (segment.ReduceChain() == false)
            {
                return false;
            }

            segment = segment.GetLeftLink();
        } while (segment != null);

        return true;
    }

    /// <summary> Simplifies the edges of the segments. </summary>
    /// <returns> True if all segments succeeded, false otherwise. </returns>
    public bool AllMarked()
    {
        CurveSegment segment = firstSegment;

        do
        {
            if (segment.SimplifyEdges() == false)
            {
                return false;
            }

            segment = segment.GetLeftLink();
        } while (segment != null);

        return true;
    }

    /// <summary> Collects the crossings of all segments with the stepper. </summary>
    /// <param name="stepper"> The stepper. </param>
    /// <param name="flags"> The arc flags. </param>
    /// <param name="result"> [in,out] The collected result. </param>
    public void Layout(CurveStepper stepper, ArcFlags flags, ref CurveStepper result)
    {
        float frameValue = GeometryHelpers.PickFloatOrDefault(stepper.Frame, flags);
        float boundsValue = GeometryHelpers.GetComponent(this.bounds.Source(), flags);
        bool flagClear = GeometryHelpers.IsFlagClear(flags);

        // Skips the whole node when the stepper's frame lies strictly on the excluded side of the
        // bounds component chosen by flags; values equal within NumericComparer's tolerance are
        // always processed.
        if (!NumericComparer.AreEqualSingle(frameValue, boundsValue) && (frameValue < boundsValue) == flagClear)
        {
            return;
        }

        CurveSegment segment = this.firstSegment;
        do
        {
            segment.CollectCrossings(stepper, flags, ref result);
            segment = segment.GetLeftLink();
        } while (segment != null);
    }

    /// <summary> Emits all segments from the last one, tail to head. </summary>
    /// <param name="builder"> The mesh builder. </param>
    public void TraverseForward(MeshBuilder4 builder)
    {
        // Walks backwards via right links from the last segment, emitting each from tail to head,
        // so the output runs in reverse insertion order.
        CurveSegment segment = this.lastSegment;
        do
        {
            segment.EmitSegment(segment.GetTailNode(), segment.GetHeadNode(), builder);
            segment = segment.GetRightLink();
        } while (segment != null);
    }

    /// <summary> Emits the segments from the first one, head to tail. </summary>
    /// <param name="builder"> The mesh builder. </param>
    public void TraverseBackward(MeshBuilder4 builder)
    {
        // Starts at the first segment and follows left links, so every segment is emitted in
        // insertion order, head to tail.
        CurveSegment segment = this.firstSegment;
        do
        {
            segment.EmitSegment(segment.GetHeadNode(), segment.GetTailNode(), builder);
            segment = segment.GetLeftLink();
        } while (segment != null);
    }

    /// <summary> Emits all segments of an item without children and builds the mesh. </summary>
    /// <param name="builder"> The mesh builder. </param>
    public void Visit(MeshBuilder4 builder)
    {
        // Only a node with no segments is emitted; in that case just the preallocated firstSegment
        // is sent to the builder.
        if (count != 0)
        {
            return;
        }

        CurveSegment segment = this.firstSegment;
        do
        {
            segment.EmitSegment(segment.GetHeadNode(), segment.GetTailNode(), builder);
            segment = segment.GetLeftLink();
        } while (segment != null);

        // Flush precedes Build so buffered segment data reaches the mesh before it is built.
        builder.Flush();
        builder.Build();
    }

    /// <summary> Emits all segments in reverse order and builds the mesh. </summary>
    /// <param name="builder"> The mesh builder. </param>
    public void VisitReverse(MeshBuilder4 builder)
    {
        CurveSegment segment = this.lastSegment;
        do
        {
            segment.EmitSegment(segment.GetTailNode(), segment.GetHeadNode(), builder);
            segment = segment.GetRightLink();
        } while (segment != null);

        builder.Flush();
        builder.Build();
    }

    /// <summary> Finds the first unmarked edge of the first not fully marked segment. </summary>
    /// <returns> The found edge, otherwise null. </returns>
    public ConstraintNode FirstFree()
    {
        CurveSegment segment = firstSegment;

        do
        {
            if (segment.IsFullyMarked() == false)
            {
                // Only the first not fully marked segment is searched; its result, even null, is
                // returned without looking at later segments.
                return segment.FindFirstUnmarked();
            }

            CurveSegment following = segment.GetLeftLink();
            segment = following;
        } while (segment != null);

        // When every segment is fully marked, this item is done.
        dirty = true;
        return null;
    }
}
