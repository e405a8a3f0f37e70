using System;
using System.Collections.Generic;

/// <summary>
/// Base implementation for layout entities that are also composites (entity with children).
/// </summary>
internal abstract class CompositeNode5 : LayoutEntity
{
    private bool locked;
    private bool visible;
    private LayoutEntity lastChild;
    private LayoutEntity firstChild;
    private int layoutOrder;
    /// <summary>
    /// Width and height start at int.MinValue rather than zero.
    /// </summary>
    private int width = int.MinValue;
    private int height = int.MinValue;

    /// <summary>
    /// Splits this node at the specified child.
    /// </summary>
    internal abstract LayoutEntity SplitNode(LayoutEntity child, bool after);

    protected CompositeNode5()
    {
    }

    internal override bool GetVisible()
    {
        return visible;
    }

    internal override void SetVisible(bool value)
    {
        visible = value;
    }

    /// <summary>
    /// Marks this node and all of its descendants.
    /// </summary>
    internal void MarkDirty()
    {
        // This sets the visible flag, the opposite of what Self does in RaiseEvent. Children that
        // are not composites get the flag set directly.
        SetVisible(true);
        for (LayoutEntity child = FirstChild(); child != null; child = child.NextEntity())
        {
            CompositeNode5 composite = child as CompositeNode5;
            if (composite != null)
                composite.MarkDirty();
            else
                child.SetVisible(true);
        }
    }

    /// <summary>
    /// Creates a copy of this node without its children.
    /// </summary>
    internal override LayoutEntity CloneShallow()
    {
        CompositeNode5 copy = (CompositeNode5)base.CloneShallow();

        // Both ends are cleared so the copy starts with no children, whatever the base clone
        // copied.
        copy.SetFirstChild(null);
        copy.SetLastChild(null);

        return copy;
    }

    /// <summary>
    /// Passes the event to this node, its parent and its children as the flags ask.
    /// </summary>
    internal override bool RaiseEvent(NodeKind5 kind)
    {
        // Returns true and does nothing when the node is locked, or when its visible flag is
        // already clear and Children is not asked for. A locked node stops the event from going up
        // or down any further.
        if (!GetVisible() && (kind & NodeKind5.Children) == 0 || IsLocked())
            return true;

        if ((kind & NodeKind5.Parent) != 0)
        {
            if (Parent() != null)
                Parent().RaiseEvent(kind);

            if (GetLayoutSource() != null)
                GetLayoutSource().yds();
        }

        // The flag is cleared only after the parent chain has been told.
        if ((kind & NodeKind5.Self) != 0)
            SetVisible(false);

        // Line nodes never pass the event to their children. Each child gets Self added, so it
        // clears its own flag. Because Children stays set, the child's early return for a clear
        // flag does not apply.
        if ((kind & NodeKind5.Children) != 0 && Kind() != DocumentPartKinds.Line)
        {
            for (LayoutEntity child = FirstChild(); child != null; child = child.NextEntity())
                child.RaiseEvent(kind | NodeKind5.Self);
        }

        return false;
    }

    /// <summary>
    /// Computes the height taken by the leading run of visible children.
    /// </summary>
    protected int ComputeHeight()
    {
        LayoutEntity child = FirstChild();
        // Expects at least one child. The result is the bottom of the last child in the leading
        // visible run, for example Y 40, Height 10, ContentHeight 15 gives 55. It returns 0 if the
        // first child is not visible.
        while (child.GetVisible())
        {
            LayoutEntity next = child.NextEntity();
            if (next == null || !next.GetVisible())
                return child.Y() + Math.Max(child.Height(), child.ContentHeight());

            child = next;
        }

        return 0;
    }

    internal override int Width()
    {
        return width;
    }

    internal override void SetWidth(int value)
    {
        width = value;
    }

    internal override int Height()
    {
        return height;
    }

    internal override void SetHeight(int value)
    {
        height = value;
    }

    internal virtual int Gap
    {
        get { return 0; }
    }

    internal virtual int Spacing
    {
        get { return 0; }
    }

    internal virtual int Inset
    {
        get { return 0; }
    }

    internal virtual int GetContentWidth()
    {
        return 0;
    }

    internal int GetLeftEdge()
    {
        // Example: Width 500 and Inset 20 give 480; with Gap 5 the outer left is 475.
        return Width() - Inset;
    }

    internal int GetOuterLeft()
    {
        return GetLeftEdge() - Gap;
    }

    /// <summary>
    /// Appends a node to the list of child nodes.
    /// </summary>
    internal virtual void AppendChild(LayoutEntity newChild)
    {
        newChild.OnChildInserted(this);
        // The invalidation runs before the child is linked, so it covers this node and its
        // ancestors.
        RaiseEvent(NodeKind5.Self | NodeKind5.Parent);
        LinkChild(newChild);
    }

    /// <summary>
    /// Sets the parent of the child and updates the first and last child links.
    /// </summary>
    internal void LinkChild(LayoutEntity newChild)
    {
        newChild.SetParent(this);
        // The child's sibling links must already be set. It becomes last only if it follows the
        // current last child, and first only if it comes before the current first. On an empty
        // node it becomes both.
        if (LastChild() == null || newChild.PreviousEntity() == LastChild())
            SetLastChild(newChild);
        if (FirstChild() == null || newChild.NextEntity() == FirstChild())
            SetFirstChild(newChild);
    }

    /// <summary>
    /// Removes the specified child node.
    /// </summary>
    internal virtual void RemoveChild(LayoutEntity child, bool removeIfEmpty)
    {
        child.OnChildRemoved(this);
        RaiseEvent(NodeKind5.Self | NodeKind5.Parent);

        // Only the end links of this node move to the child's neighbours; the child's own sibling
        // links stay as they are.
        if (FirstChild() == child)
            SetFirstChild(child.NextEntity());

        if (LastChild() == child)
            SetLastChild(child.PreviousEntity());

        child.SetParent((CompositeNode5)null);

        // With removeIfEmpty set, this node is removed once its last child is gone.
        if (removeIfEmpty && HasNoChildren())
            Remove();
    }

    /// <summary>
    /// Moves the last children of the following nodes, up to and including the specified child, to the target node.
    /// </summary>
    internal virtual void MoveChildTo(LayoutEntity child, CompositeNode5 target)
    {
        if (target == this)
            return;

        if (target == null)
            target = CloneAndInsert();

        // Children invalidates the target's subtree even if the target's own flag is already
        // clear.
        target.RaiseEvent(NodeKind5.Children);

        // The row value is read before the move. Only a row whose value changes during the move is
        // invalidated together with its children.
        int rowValue = 0;
        if (child.Kind() == DocumentPartKinds.Row)
            rowValue = ((RowNode)child).baiu();

        bool more = true;
        CompositeNode5 node = target.NextSibling2();
        while (more && node != null)
        {
            // This relies on Attach taking the last child out of node. Moving stops once child
            // itself has been moved.
            while (more && node.LastChild() != null)
            {
                if (node.LastChild() == child)
                    more = false;

                node.LastChild().Attach(target);
            }

            node = node.NextSibling2();
        }

        if (child.Kind() == DocumentPartKinds.Row && rowValue != ((RowNode)child).baiu())
            child.RaiseEvent(NodeKind5.Self | NodeKind5.Children);
    }

    /// <summary>
    /// Moves the specified child to the new parent.
    /// </summary>
    internal virtual void MoveTo(LayoutEntity child, CompositeNode5 newParent)
    {
        if (child.Parent() == newParent)
            return;

        bool removeIfEmpty = true;
        // A column whose eiwj value equals the new column's is kept even if it is left empty.
        if (Kind() == DocumentPartKinds.Column)
        {
            ColumnNode thisColumn = (ColumnNode)this;
            ColumnNode newColumn = (ColumnNode)newParent;
            removeIfEmpty = thisColumn.eiwj() != newColumn.eiwj();
        }

        RemoveChild(child, removeIfEmpty);
        newParent.AppendChild(child);
    }

    /// <summary>
    /// Gets the first child node.
    /// </summary>
    internal LayoutEntity FirstChild()
    {
        return firstChild;
    }

    internal void SetFirstChild(LayoutEntity value)
    {
        firstChild = value;
    }

    /// <summary>
    /// Gets the last child node.
    /// </summary>
    internal LayoutEntity LastChild()
    {
        return lastChild;
    }

    internal void SetLastChild(LayoutEntity value)
    {
        lastChild = value;
    }

    internal CompositeNode5 PreviousSibling2()
    {
        return (CompositeNode5)NextSibling();
    }

    internal CompositeNode5 NextSibling2()
    {
        return (CompositeNode5)PreviousSibling();
    }

    internal bool HasNoChildren()
    {
        return FirstChild() == null;
    }

    /// <summary>
    /// Gets the children of this node from the start node up to, but not including, the end node.
    /// </summary>
    internal List<LayoutEntity> GetChildRange(LayoutEntity start, LayoutEntity end)
    {
        if (start == null)
            start = FirstChild();

        List<LayoutEntity> children = new List<LayoutEntity>();
        // A null start means the first child. Collecting stops at end (not included), at null, or
        // at the first entity whose parent is not this node; a null end runs to this node's last
        // child.
        for (; start != null && end != start && this == start.Parent(); start = start.NextEntity())
            children.Add(start);

        return children;
    }

    internal bool IsLocked()
    {
        return locked;
    }

    internal void SetLocked(bool value)
    {
        locked = value;
    }

    /// <summary>
    /// True if the node is an ancestor of the specified node.
    /// </summary>
    internal bool IsAncestorOf(LayoutEntity descendant)
    {
        while (descendant != null)
        {
            // A node counts as its own ancestor.
            if (descendant == this) return true;
            descendant = descendant.Parent();
        }

        return false;
    }

    internal virtual bool IsBreak()
    {
        return false;
    }

    internal void ApplyEdit(DocumentNode node)
    {
        NodeRange4 range = new NodeRange4(this);
        GetLayoutDocument().embl(node, range, this);
    }

    internal void ApplyRange(EditContext context)
    {
        DocumentNode node = context.aeet().GetParent();
        NodeRange4 range = context.aeeq(this);
        GetLayoutDocument().embl(node, range, this);
    }

    internal bool Matches(LayoutCell cell)
    {
        return NodeRange4.ebhs(this, cell);
    }

    internal virtual int GetLayoutOrder()
    {
        return layoutOrder;
    }

    internal virtual void SetLayoutOrder(int value)
    {
        layoutOrder = value;
    }

    /// <summary>
    /// True if the only child of this node is a field boundary paragraph formatter.
    /// </summary>
    internal bool IsFieldBoundary()
    {
        // Requires exactly one child.
        if (HasNoChildren() || FirstChild() != LastChild())
            return false;

        ParagraphFormatter formatter = FirstChild() as ParagraphFormatter;
        if (formatter == null)
            return false;

        // Style 21857 counts only when the parent's layout source reports ydt() as true.
        if (formatter.StyleCode == 21857 && !GetParent().GetLayoutSource().ydt())
            return false;

        return formatter.StyleCode == 21858 || formatter.StyleCode == 21860 || formatter.StyleCode == 21857 ||
               formatter.StyleCode == 21859 || formatter.StyleCode == 21861;
    }

    /// <summary>
    /// Gets the sibling of the entity in the given direction if it has the same parent.
    /// </summary>
    internal static LayoutEntity FindSibling(CompositeNode5 parent, LayoutEntity entity, bool next)
    {
        LayoutEntity sibling = next ? entity.NextSibling() : entity.PreviousSibling();
        // A neighbour under a different parent yields null.
        if (sibling != null && sibling.Parent() == parent)
            return sibling;

        return null;
    }

    internal override void Refresh()
    {
        // The base refresh runs first, then the children in order.
        base.Refresh();
        for (LayoutEntity child = FirstChild(); child != null; child = child.NextEntity())
            child.Refresh();
    }

    internal void SeekLastForward()
    {
        for (LayoutEntity entity = PreviousSibling(); entity != null; entity = entity.PreviousSibling())
        {
        }
    }

    internal void SeekFirstBackward()
    {
        for (LayoutEntity entity = PreviousEntity(); entity != null; entity = entity.PreviousEntity())
        {
        }
    }
}
