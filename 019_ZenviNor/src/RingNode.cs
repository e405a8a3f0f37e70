/// <summary>
/// Node of a circular singly linked ring, carrying a double key, a Vector22 value, the SurfaceNode
/// it belongs to, and deleted, locked and root flags. A new or reinitialised node links to itself.
/// InsertAfter and SpliceBetween grow rings by relinking next pointers, while GetPrevious and
/// FindPrevious walk forward because there is no back link. Deleting only sets a flag, so each
/// search decides for itself whether deleted nodes count. Several scans start after this node and
/// stop on returning to it. The anchor, and through it the snapshot, is reached through the owning
/// list.
/// </summary>
internal sealed class RingNode
{
    private double key;

    private Vector22 value;

    private SurfaceNode list;

    private RingNode next;

    private bool deleted;

    private bool root;

    private bool locked;

    public RingNode(ConstraintNode list, double key, Vector22 value, bool root)
    {
        Initialize(list, key, value, root);
    }

    /// <summary>
    /// The copy shares list, key, value and root flag, but starts as its own one-node ring with the
    /// deleted and locked flags cleared.
    /// </summary>
    public RingNode(RingNode other)
    {
        Initialize(other.GetList(), other.GetKey(), other.GetValue(), other.IsRoot());
    }

    public double GetKey()
    {
        return key;
    }

    public void SetKey(double newKey)
    {
        key = newKey;
    }

    public Vector22 GetValue()
    {
        return value;
    }

    public void SetValue(Vector22 newValue)
    {
        value = newValue;
    }

    public bool IsNotHeadOfList()
    {
        return list.GetHalfEdges() != this;
    }

    public bool IsLocked()
    {
        return locked;
    }

    public bool IsDeleted()
    {
        return deleted;
    }

    public bool IsRoot()
    {
        return root;
    }

    public ElementNode3 GetSnapshot()
    {
        return GetAnchor().GetDomain();
    }

    public CurveSegment GetAnchor()
    {
        return list.GetFace();
    }

    public SurfaceNode GetList()
    {
        return list;
    }

    public void SetList(SurfaceNode newList)
    {
        list = newList;
    }

    public RingNode GetNext()
    {
        return next;
    }

    /// <summary>
    /// Walks the whole ring, so the cost grows with ring size. A one-node ring returns the node
    /// itself.
    /// </summary>
    public RingNode GetPrevious()
    {
        RingNode previous = this;
        RingNode current = this;
        while ((current = current.next) != this)
        {
            previous = current;
        }

        return previous;
    }

    public void Initialize(SurfaceNode newList, double newKey, Vector22 newValue, bool isRoot)
    {
        SetKey(newKey);
        SetValue(newValue);
        list = newList;
        // Pointing next at itself makes a valid one-node ring. This lets Initialize also detach a
        // reused node from its old ring view.
        next = this;
        root = isRoot;
        deleted = false;
        locked = false;
    }

    /// <summary>
    /// Returns the node with the larger key. On equal keys it returns this.
    /// </summary>
    public RingNode PickLower(RingNode other)
    {
        if (GetKey() < other.GetKey())
        {
            return other;
        }

        return this;
    }

    public RingNode FindLiveSibling()
    {
        if (!deleted)
        {
            return this;
        }

        RingNode node = this;
        RingNode start = node;
        // Starts at this node, which is deleted, so the first match is a later node with the same
        // list that is not deleted. Null means every such node is deleted.
        do
        {
            if (node.list == list && !node.deleted)
            {
                return node;
            }

            node = node.next;
        }
        while (node != start);
        return null;
    }

    /// <summary>
    /// Links the chain first..last in right after this node. The chain must reach last by following
    /// next from first.
    /// </summary>
    public void SpliceBetween(RingNode first, RingNode last)
    {
        RingNode oldNext = next;
        next = first;
        last.next = oldNext;
    }

    public bool Contains(RingNode other)
    {
        RingNode node = this;
        // Skips this node itself, so a.Contains(a) is false.
        while ((node = node.next) != this)
        {
            if (node == other)
            {
                return true;
            }
        }

        return false;
    }

    public bool ContainsEntry(CurveSegment anchor, Vector22 entryValue)
    {
        RingNode node = this;
        while ((node = node.next) != this)
        {
            if (node.GetValue() == entryValue && node.GetAnchor() == anchor)
            {
                return true;
            }
        }

        return false;
    }

    public bool ContainsKeyedEntry(CurveSegment anchor, double entryKey)
    {
        RingNode node = this;
        while ((node = node.next) != this)
        {
            if (node.GetKey() == entryKey && node.GetAnchor() == anchor)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Scans only the other nodes and skips deleted ones. FindFirstByAnchor also checks this node
    /// first.
    /// </summary>
    public RingNode FindByAnchor(CurveSegment anchor)
    {
        RingNode node = this;
        while ((node = node.next) != this)
        {
            if (node.GetAnchor() == anchor && !node.deleted)
            {
                return node;
            }
        }

        return null;
    }

    public RingNode FindFirstByAnchor(CurveSegment anchor)
    {
        RingNode node = this;
        RingNode start = node;
        while (node.GetAnchor() != anchor || node.deleted)
        {
            node = node.next;
            if (node != start)
            {
                continue;
            }

            return null;
        }

        return node;
    }

    public void MarkLocked()
    {
        locked = true;
    }

    public void MarkDeleted()
    {
        deleted = true;
    }

    public void InsertAfter(RingNode node)
    {
        // The inserted node's own next link is overwritten, so it should not still be part of
        // another ring.
        node.next = next;
        next = node;
    }

    /// <summary>
    /// Walks from target.next and gives up on reaching this node. In ring A→B→C→A,
    /// A.FindPrevious(A) returns C, but A.FindPrevious(B) returns null because the walk from C
    /// reaches A before finding B's predecessor.
    /// </summary>
    public RingNode FindPrevious(RingNode target)
    {
        RingNode node = target.next;
        if (node == this)
        {
            return null;
        }

        while (node.next != target)
        {
            node = node.next;
            if (node == this)
            {
                return null;
            }
        }

        return node;
    }

    /// <summary>
    /// True only when this node heads its list's half-edges and that list is the anchor's head or
    /// tail node.
    /// </summary>
    public bool IsRegistered()
    {
        SurfaceNode surface = list;
        if (surface.GetHalfEdges() != this)
        {
            return false;
        }

        CurveSegment anchor = GetAnchor();
        if (surface != anchor.GetHeadNode())
        {
            return surface == anchor.GetTailNode();
        }

        return true;
    }

    /// <summary>
    /// Lower is one pair's smaller-key node, accepted by NumericComparer.IsOppositeSide against the
    /// other pair's keys. Upper is chosen the same way from the larger-key nodes. On tied keys, the
    /// smaller pick is second or fourth and the larger pick is first or third. The method returns
    /// true only when both are found and are different nodes.
    /// </summary>
    public static bool FindBracketingPair(RingNode first, RingNode second, RingNode third, RingNode fourth, ref RingNode lower, ref RingNode upper)
    {
        RingNode firstLow = first.GetKey() < second.GetKey() ? first : second;
        RingNode secondLow = third.GetKey() < fourth.GetKey() ? third : fourth;
        lower = NumericComparer.IsOppositeSide(first.GetKey(), secondLow.GetKey(), second.GetKey()) ? secondLow : (NumericComparer.IsOppositeSide(third.GetKey(), firstLow.GetKey(), fourth.GetKey()) ? firstLow : null);
        RingNode firstHigh = first.GetKey() < second.GetKey() ? second : first;
        RingNode secondHigh = third.GetKey() < fourth.GetKey() ? fourth : third;
        upper = NumericComparer.IsOppositeSide(first.GetKey(), secondHigh.GetKey(), second.GetKey()) ? secondHigh : (NumericComparer.IsOppositeSide(third.GetKey(), firstHigh.GetKey(), fourth.GetKey()) ? firstHigh : null);
        if (lower != upper && lower != null)
        {
            return upper != null;
        }

        return false;
    }

    public bool HasSameValueBefore(RingNode node)
    {
        // Walks forward from node until it reaches this node, without checking this node itself.
        // This node must therefore be reachable from node.
        while (this != node)
        {
            if (GetValue() == node.GetValue())
            {
                return true;
            }

            node = node.next;
        }

        return false;
    }

    /// <summary>
    /// Returns the node with the smaller key. On equal keys it returns other.
    /// </summary>
    public RingNode PickHigher(RingNode other)
    {
        if (GetKey() < other.GetKey())
        {
            return this;
        }

        return other;
    }
}
