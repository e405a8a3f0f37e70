/*
 * Base for the nodes of a layout tree, each with a position, a size, a kind flag set and links to
 * a layout parent and to its previous and next siblings. The layout parent is kept either directly
 * or through a NodeOwner. Navigation, moves and removal go through Parent(), while GetParent()
 * from the base type ties a node to its story. ComputeOffset sums positions up the Parent() chain
 * to turn local coordinates into page or other ancestor coordinates.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Layout;
using ZenbeMex.XAttr;

internal abstract class LayoutEntity : LayoutNode5
{
    internal abstract DocumentPartKinds Kind();

    internal abstract bool RaiseEvent(NodeKind5 kind);

    /// <summary>
    /// Only a node attached to a story reports invalidation; a detached node ignores the layout
    /// arguments.
    /// </summary>
    internal override void Process(object sender, LayoutArgs args)
    {
        if (GetParent() != null)
            RaiseEvent(NodeKind5.Invalidated);
    }

    [xza(true)]
    internal abstract int Width();
    internal abstract void SetWidth(int value);

    [xza(true)]
    internal abstract int Height();
    [xza(true)]
    internal abstract void SetHeight(int value);

    internal override DocumentContext2 GetLayoutSource()
    {
        if (GetParent() != null)
            return GetParent().azwk();

        return null;
    }

    /// <summary>
    /// When an owner is set, the parent is resolved through owner.afui() on every call; otherwise
    /// the directly stored node is returned.
    /// </summary>
    internal virtual CompositeNode5 Parent()
    {
        if (owner == null)
            return parentNode;
        else
            return owner.afui();
    }

    /// <summary>
    /// At most one of owner and parentNode is non-null afterwards. A value that has its own
    /// ParentRef is stored through that reference, any other value is stored directly, and null
    /// clears both.
    /// </summary>
    internal virtual void SetParent(CompositeNode5 value)
    {
        if (value == null)
        {
            owner = null;
            parentNode = null;
        }
        else if (value.ParentRef() == null)
        {
            parentNode = value;
            owner = null;
        }
        else
        {
            owner = value.ParentRef();
            parentNode = null;
        }
    }

    internal virtual NodeOwner ParentRef()
    {
        return null;
    }

    internal virtual void SetParentRef(NodeOwner value)
    {
    }

    /// <summary>
    /// Lookup is delegated to the parent's SplitNode, with true asking for the next entity and
    /// false for the previous one; without a parent the result is null.
    /// </summary>
    internal LayoutEntity NextEntity()
    {
        if (Parent() != null)
            return Parent().SplitNode(this, true);

        return null;
    }

    internal LayoutEntity PreviousEntity()
    {
        if (Parent() != null)
            return Parent().SplitNode(this, false);

        return null;
    }

    /// <summary>
    /// Requires a non-null Parent(). It is true only when this node is its parent's LastChild and
    /// the parent passes the same test, recursively.
    /// </summary>
    internal virtual bool IsFirstChainLink()
    {
        return this == Parent().LastChild() && Parent().IsFirstChainLink();
    }

    internal virtual bool IsLastChainLink()
    {
        return this == Parent().FirstChild() && Parent().IsLastChainLink();
    }

    /// <summary>
    /// The search includes this node and matches when any flag in kinds is set in Kind(). Asking
    /// for Page or Cell returns the nearest node of either kind, or null past the top.
    /// </summary>
    internal virtual LayoutEntity FindAncestor(DocumentPartKinds kinds)
    {
        if ((Kind() & kinds) != 0)
            return this;

        if (Parent() != null)
            return Parent().FindAncestor(kinds);

        return null;
    }

    internal virtual LayoutEntity CloneShallow()
    {
        // MemberwiseClone copies every link field, so the parent, story, sibling and source links
        // are cleared to leave the clone detached; left and top are kept.
        LayoutEntity result = (LayoutEntity)MemberwiseClone();
        result.SetParentRef((NodeOwner)null);
        result.SetParent((CompositeNode5)null);
        result.SetParent((DocumentNode)null);
        result.SetNextSibling((LayoutEntity)null);
        result.SetPreviousSibling((LayoutEntity)null);
        result.SetLayoutSource((DocumentContext2)null);
        return result;
    }

    internal virtual CompositeNode5 CloneAndInsert()
    {
        // The cast throws InvalidCastException unless this entity is a CompositeNode5. The clone
        // is handed to GetParent().ydo together with this node and its current next sibling.
        CompositeNode5 child = (CompositeNode5)CloneShallow();
        GetParent().ydo(this, NextSibling(), (LayoutEntity)child, true);
        return child;
    }

    internal virtual void Remove()
    {
        // The layout parent and the story are detached independently, each only if present.
        if (Parent() != null)
            Parent().RemoveChild(this, true);

        if (GetParent() != null)
            GetParent().yds(this);
    }

    internal virtual void OnChildInserted(CompositeNode5 child)
    {
        RaiseEvent(NodeKind5.ChildrenChanged);
    }

    internal virtual void OnChildRemoved(CompositeNode5 child)
    {
        RaiseEvent(NodeKind5.ChildrenChanged);
    }

    internal virtual int X()
    {
        return left;
    }

    internal virtual void SetX(int value)
    {
        left = value;
    }

    [xza(true)]
    internal virtual int Y()
    {
        return top;
    }

    internal virtual void SetY(int value)
    {
        top = value;
    }

    [xza(true)]
    internal virtual int ContentHeight()
    {
        // Always throws InvalidOperationException unless a derived type overrides it.
        throw new InvalidOperationException($"Cannot set {GetType().Name} Layout.Width" +
                                            $" because this property's value is calculated and is not stored.");
    }

    internal virtual void OnResized(int value)
    {
    }

    [xza(true)]
    internal virtual int RequiredHeight()
    {
        return Height();
    }

    internal virtual void OnWidthChanged(int value)
    {
    }

    internal virtual Point GetPagePosition()
    {
        return ComputeOffset(this, Point.Empty, DocumentPartKinds.Page, false, false);
    }

    [xyy]
    internal LayoutEntity NextSibling()
    {
        return nextSibling;
    }

    internal void SetNextSibling(LayoutEntity value)
    {
        nextSibling = value;
    }

    internal LayoutEntity PreviousSibling()
    {
        return previousSibling;
    }

    internal void SetPreviousSibling(LayoutEntity value)
    {
        previousSibling = value;
    }

    [xyy]
    internal bool HasStory()
    {
        return GetParent() != null;
    }

    internal bool IsLastChild()
    {
        return (Parent() != null && Parent().FirstChild() == this);
    }

    internal bool IsFirstChild()
    {
        return (Parent() != null && Parent().LastChild() == this);
    }

    /// <summary>
    /// True when there is no previous sibling or that sibling's GetParent() differs from this
    /// node's.
    /// </summary>
    internal bool StartsNewStory()
    {
        return PreviousSibling() == null || PreviousSibling().GetParent() != GetParent();
    }

    internal bool EndsStory()
    {
        return NextSibling() == null || NextSibling().GetParent() != GetParent();
    }

    [DebuggerStepThrough]
    internal BoxInfo AsPage()
    {
        return (BoxInfo)FindAncestor(DocumentPartKinds.Page);
    }

    internal CellNode AsCell()
    {
        return (CellNode)FindAncestor(DocumentPartKinds.Cell);
    }

    /// <summary>
    /// Both moves require a non-null Parent() and delegate to it with this node and the target.
    /// </summary>
    internal void Attach(CompositeNode5 target)
    {
        Parent().MoveTo(this, target);
    }

    internal void Detach(CompositeNode5 target)
    {
        Parent().MoveChildTo(this, target);
    }

    internal Point Location()
    {
        return new Point(X(), Y());
    }

    internal Size SizeOf()
    {
        return new Size(Width(), Height());
    }

    internal Rectangle Bounds()
    {
        return new Rectangle(X(), Y(), Width(), Height());
    }

    internal int Right()
    {
        return X() + Width();
    }

    internal int Bottom()
    {
        return Y() + Height();
    }

    [xyy]
    internal virtual ParagraphContext GetLine()
    {
        return (ParagraphContext)(Parent() == null ? null : Parent().FindAncestor(DocumentPartKinds.Line));
    }

    [xyy]
    internal virtual CellNode GetCell()
    {
        return (CellNode)(Parent() == null ? null : Parent().FindAncestor(DocumentPartKinds.Cell));
    }

    [xyy]
    internal virtual RowNode GetRow()
    {
        return (RowNode)(Parent() == null ? null : Parent().FindAncestor(DocumentPartKinds.Row));
    }

    [xyy]
    internal virtual ColumnNode GetColumn()
    {
        return (ColumnNode)(Parent() == null ? null : Parent().FindAncestor(DocumentPartKinds.Column));
    }

    /// <summary>
    /// Walks from entity up the Parent() chain, adding each node's X and Y, and stops at the first
    /// node whose Kind() shares a flag with stopAt; that node's own position is not added. A node
    /// at (10, 5) whose parent sits at (100, 200) on a page gives origin plus (110, 205). An entity
    /// that is itself of kind stopAt gives origin unchanged.
    /// </summary>
    internal static Point ComputeOffset(LayoutEntity entity, Point origin, DocumentPartKinds stopAt, bool counterCaption, bool ensurePositioned)
    {
        int tx = 0;
        int ty = 0;

        LayoutEntity node;
        for (node = entity; node != null && (node.Kind() & stopAt) == 0; node = node.Parent())
        {
            if (ensurePositioned)
                EnsurePositioned(node, counterCaption);

            LayoutCell cell = node as LayoutCell;
            EditContext context = cell == null ? null : cell.bvbr();

            // A cell whose edit context reports allo() adds the point alll().dgup(). Unless allj()
            // holds, the parent's location is subtracted, which cancels it when the next pass adds
            // the parent.
            if (context != null && context.allo())
            {
                Point p = context.alll().dgup();
                tx += p.X;
                ty += p.Y;

                if (!context.allj())
                {
                    p = node.Parent().Location();
                    tx -= p.X;
                    ty -= p.Y;
                }
            }

            // With counterCaption set, a nonzero brpr() on a cell is added to the vertical offset.
            if (counterCaption)
            {
                LayoutCell captioned = node as LayoutCell;
                if (captioned != null && captioned.brpr() != 0)
                    ty += captioned.brpr();
            }

            // Stop at top because the Shape node may be drawn in header footer or other internal TextBox.
            if (node.Parent() == null && node.Kind() == DocumentPartKinds.TextBox && stopAt == DocumentPartKinds.Page)
            {
                // shapeBase is followed out of nested text box stories until its story type is no
                // longer Textbox, and its location is added. The break leaves node non-null, so no
                // exception follows.
                TextboxNode shapeBase = ((NodeLink)node).byim();
                while (shapeBase.azwk().ydm() == StoryType.Textbox)
                    shapeBase = ((NodeLink)shapeBase.azwk().ydn()).byim();

                Point p = shapeBase.GetLocation();
                tx += p.X;
                ty += p.Y;
                break;
            }

            tx += node.X();
            ty += node.Y();
        }

        // Reached only when the chain ran out before meeting a node of kind stopAt.
        if (node == null)
            throw new InvalidOperationException($"Cannot find ancestor {entity.Kind()} of {entity.GetLayoutSource().ydm()} in {stopAt}.");

        return new Point(origin.X + tx, origin.Y + ty);
    }

    static void EnsurePositioned(LayoutEntity node, bool counterCaption)
    {
        // int.MinValue in left or top, the field default, marks a node that has not been
        // positioned. The enclosing text box's offset is then computed with ensurePositioned
        // false, which prevents recursion; the returned point is not used.
        if (node.X() == int.MinValue || node.Y() == int.MinValue)
        {
            NodeLink textbox = node.FindAncestor(DocumentPartKinds.TextBox) as NodeLink;
            if (textbox != null)
                ComputeOffset((LayoutEntity)textbox, Point.Empty, DocumentPartKinds.Page, counterCaption, false);
        }
    }

    internal void Recalculate()
    {
        if (!GetVisible())
            return;

        // When a layout document with embu() exists and the source's azwv().aheq() is false, the
        // change is sent through Notify with -1; otherwise it is raised directly as Invalidated.
        // An invisible node does neither.
        if (GetLayoutDocument() != null && GetLayoutDocument().embu() != null && !GetLayoutSource().azwv().aheq())
        {
            Notify(this, new LayoutArgs(this, jne.Invalidated, -1, null));
        }
        else
        {
            RaiseEvent(NodeKind5.Invalidated);
        }
    }

    internal static void NotifyAdded(LayoutEntity node)
    {
        NotifyLayoutEvent(node, true);
    }

    internal static void NotifyRemoved(LayoutEntity node)
    {
        NotifyLayoutEvent(node, false);
    }

    static void NotifyLayoutEvent(LayoutEntity node, bool render)
    {
        // A null node or one without a story is skipped; render selects AddedEvent or
        // RemovedEvent.
        if (node != null && node.HasStory())
            Dispatch(node, render ? AddedEvent : RemovedEvent);
    }

    internal virtual void Refresh()
    {
    }

    const PageLayoutEvent AddedEvent = (PageLayoutEvent)8;
    const PageLayoutEvent RemovedEvent = (PageLayoutEvent)9;

    protected int left = int.MinValue;
    protected int top = int.MinValue;

    CompositeNode5 parentNode;
    NodeOwner owner;
    LayoutEntity nextSibling;
    [xzi]
    LayoutEntity previousSibling;
}
