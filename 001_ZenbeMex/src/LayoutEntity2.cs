/// <summary>
/// Represents a logical entity that occupies a rectangular area on a PageLayout
/// They are stacked together to form the Page layout DOM
/// </summary>
internal abstract class LayoutEntity2 : LayoutEvents
{
    internal abstract LayoutElementKinds Kind();

    internal abstract bool SetFlag(ChangeFlags p0);

    [ZenbeMex.XAttr.xwr(true)]
    internal abstract int Width();

    internal abstract void SetWidthHint(int p0);

    [ZenbeMex.XAttr.xwr(true)]
    internal abstract int Height();

    [ZenbeMex.XAttr.xwr(true)]
    internal abstract void SetIndex(int p0);

    /// <summary>
    /// Flags the whole entity as changed, but only while clex() is non-null; otherwise the event is
    /// ignored.
    /// </summary>
    internal override void aqwz(object sender, Handler args)
    {
        if (clex() != null)
            SetFlag(ChangeFlags.All);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override BlockParent aqxa()
    {
        // Delegates to the object returned by clex(), and returns null when there is none.
        if (clex() != null)
            return clex().aqxa();
        return null;
    }

    /// <summary>
    /// Reads the parent from whichever field SetContainer filled: the holder's value when a holder
    /// is set, otherwise the direct reference.
    /// </summary>
    internal virtual CellItem GetContainer()
    {
        if (containerHolder == null)
            return container;
        return containerHolder.GetValue();
    }

    /// <summary>
    /// Keeps at most one of container and containerHolder non-null. A value whose Shading() is
    /// non-null is stored only through that holder, so later reads go through GetValue. Null clears
    /// both fields.
    /// </summary>
    internal virtual void SetContainer(CellItem value)
    {
        if (value == null)
        {
            containerHolder = null;
            container = null;
        }
        else if (value.Shading() == null)
        {
            container = value;
            containerHolder = null;
        }
        else
        {
            containerHolder = value.Shading();
            container = null;
        }
    }

    internal virtual XfdHolder Shading()
    {
        return null;
    }

    internal virtual void SetShading(XfdHolder value)
    {
    }

    /// <summary>
    /// Direct parent reference, used only while containerHolder is null.
    /// </summary>
    private CellItem container;


    private XfdHolder containerHolder;


    /// <summary>
    /// Delegates to the container's ResolveChild, passing true for the following sibling and false
    /// for the preceding one. An entity without a container has no siblings.
    /// </summary>
    internal LayoutEntity2 NextSibling()
    {
        if (GetContainer() != null)
            return GetContainer().ResolveChild(this, true);
        return null;
    }

    internal LayoutEntity2 PreviousSibling()
    {
        if (GetContainer() != null)
            return GetContainer().ResolveChild(this, false);
        return null;
    }

    /// <summary>
    /// True only when this entity is the container's ezis() child and the container also reports
    /// HasNoPrevious, so the check climbs the whole chain. A container must be set before this is
    /// called.
    /// </summary>
    internal virtual bool HasNoPrevious()
    {
        return this == GetContainer().ezis() && GetContainer().HasNoPrevious();
    }

    /// <summary>
    /// Mirrors HasNoPrevious, using the container's eziq() child instead.
    /// </summary>
    internal virtual bool HasNoNext()
    {
        return this == GetContainer().eziq() && GetContainer().HasNoNext();
    }

    /// <summary>
    /// Kind() is tested as a bit set, so a type with several bits matches any of them. The search
    /// includes this entity and returns null once it passes the root.
    /// </summary>
    internal virtual LayoutEntity2 FindAncestor(LayoutElementKinds type)
    {
        if ((Kind() & type) != 0)
            return this;
        if (GetContainer() != null)
            return GetContainer().FindAncestor(type);
        return null;
    }

    /// <summary>
    /// MemberwiseClone copies every field. The parent, shading, link and clex-related references
    /// are reset so the copy starts detached and shares no tree links with the original, while
    /// position and size stay as copied.
    /// </summary>
    internal virtual LayoutEntity2 ShallowCopy()
    {
        LayoutEntity2 copy = (LayoutEntity2)this.MemberwiseClone();
        copy.SetShading((XfdHolder)null);
        copy.SetContainer((CellItem)null);
        copy.aqwy((CellClone)null);
        copy.SetPreviousLink((LayoutEntity2)null);
        copy.SetNextLink((LayoutEntity2)null);
        copy.aqwy((BlockParent)null);
        return copy;
    }

    internal virtual CellItem CloneInContainer()
    {
        // The runtime type must derive from CellItem, or the cast throws InvalidCastException.
        CellItem clonedNode = (CellItem)ShallowCopy();
        clex().yfb(this, PreviousLink(), clonedNode, true);
        return clonedNode;
    }

    /// <summary>
    /// Removes this entity from its container first, then passes it to clex().yff. Each step is
    /// skipped when its target is null.
    /// </summary>
    internal virtual void Detach()
    {
        if (GetContainer() != null)
        {
            GetContainer().RemoveNode(this, true);
        }

        if (clex() != null)
        {
            clex().yff(this);
        }
    }

    /// <summary>
    /// Adding or removing a child flags only ChangeFlags.Layout, not ChangeFlags.All as aqwz does.
    /// </summary>
    internal virtual void OnChildAdded(CellItem value)
    {
        SetFlag(ChangeFlags.Layout);
    }

    internal virtual void OnChildRemoved(CellItem value)
    {
        SetFlag(ChangeFlags.Layout);
    }

    /// <summary>
    /// int.MinValue marks a coordinate that is unassigned; EnsurePositioned tests for it.
    /// </summary>
    protected int leftPos = int.MinValue;

    internal virtual int Left()
    {
        return this.leftPos;
    }

    internal virtual void SetLeft(int value)
    {
        leftPos = value;
    }

    protected int topPos = int.MinValue;

    [ZenbeMex.XAttr.xwr(true)]
    internal virtual int Top()
    {
        return this.topPos;
    }

    internal virtual void SetTop(int value)
    {
        topPos = value;
    }

    /// <summary>
    /// The base implementation always throws, naming the runtime type in the message; only
    /// overrides return a value.
    /// </summary>
    [ZenbeMex.XAttr.xwr(true)]
    internal virtual int TrailingSpace()
    {
        throw new System.InvalidOperationException(StringTable2.Lookup(-2076979172) + GetType().Name + StringTable2.Lookup(-2076979156));
    }

    /// <summary>
    /// The base setters for trailing space and height ignore the value; only overrides store it.
    /// </summary>
    internal virtual void SetTrailingSpace(int value)
    {
    }

    [ZenbeMex.XAttr.xwr(true)]
    internal virtual int Length()
    {
        return Height();
    }

    internal virtual void SetHeight(int value)
    {
    }

    /// <summary>
    /// Sums offsets up to the first Page ancestor, with no level adjustment and no position checks.
    /// </summary>
    internal virtual System.Drawing.Point GetOffset()
    {
        return ComputeOffset(this, System.Drawing.Point.Empty, LayoutElementKinds.Page, false, false);
    }

    private LayoutEntity2 previousLink;


    [ZenbeMex.XAttr.DisplayNameAttribute]
    internal LayoutEntity2 PreviousLink()
    {
        return previousLink;
    }

    internal void SetPreviousLink(LayoutEntity2 value)
    {
        previousLink = value;
    }

    [ZenbeMex.XAttr.LinkAttribute]
    private LayoutEntity2 nextLink;


    internal LayoutEntity2 NextLink()
    {
        return nextLink;
    }

    internal void SetNextLink(LayoutEntity2 value)
    {
        nextLink = value;
    }

    [ZenbeMex.XAttr.DisplayNameAttribute]
    internal bool HasParent()
    {
        return clex() != null;
    }

    /// <summary>
    /// Compares this entity with the container's eziq() child here and its ezis() child below. An
    /// entity without a container is neither.
    /// </summary>
    internal bool IsEndMarker()
    {
        return GetContainer() != null && GetContainer().eziq() == this;
    }

    internal bool IsStartMarker()
    {
        return GetContainer() != null && GetContainer().ezis() == this;
    }

    /// <summary>
    /// True when there is no next link or when the next link has a different clex(); EndsStory
    /// makes the same test on the previous link.
    /// </summary>
    internal bool StartsNewStory()
    {
        return NextLink() == null || NextLink().clex() != clex();
    }

    internal bool EndsStory()
    {
        return PreviousLink() == null || PreviousLink().clex() != clex();
    }

    /// <summary>
    /// AsPage and AsCell include this entity in the search, unlike GetLine, GetCell, GetRow and
    /// GetColumn, which start at the container. Each cast throws if the matching entity has another
    /// runtime type.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal PageNode AsPage()
    {
        return (PageNode)FindAncestor(LayoutElementKinds.Page);
    }

    internal CellNode AsCell()
    {
        return (CellNode)FindAncestor(LayoutElementKinds.Cell);
    }

    /// <summary>
    /// Both methods require a container and forward to its aglh or InsertChild, with this entity as
    /// the anchor.
    /// </summary>
    internal void LinkSibling(CellItem node)
    {
        GetContainer().aglh(this, node);
    }

    internal void InsertSibling(CellItem next)
    {
        GetContainer().InsertChild(this, next);
    }

    /// <summary>
    /// Gets the upper left corner position relative 
    /// of the node to its parent.
    /// </summary>
    internal System.Drawing.Point Location()
    {
        return new System.Drawing.Point(Left(), Top());
    }

    /// <summary>
    /// Gets the Width and Height of the node.
    /// </summary>
    internal System.Drawing.Size Size()
    {
        return new System.Drawing.Size(Width(), Height());
    }

    /// <summary>
    /// Gets the PageLayout with its location and size in page layout 
    /// coordinates
    /// </summary>
    internal System.Drawing.Rectangle Bounds()
    {
        // Left and Top are relative to the container, which is why ComputeOffset sums them level
        // by level. These bounds are therefore in parent coordinates, and an unassigned position
        // shows up as int.MinValue.
        return new System.Drawing.Rectangle(Left(), Top(), Width(), Height());
    }

    internal int Right()
    {
        return Left() + Width();
    }

    internal int Bottom()
    {
        return Top() + Height();
    }

    /// <summary>
    /// Gets the line that contains this node or null if no line is found.
    /// </summary>
    [ZenbeMex.XAttr.DisplayNameAttribute]
    internal virtual LayoutNode2 GetLine()
    {
        // The search starts at the container, so a line never returns itself; the result is null
        // when there is no container.
        return (LayoutNode2)(GetContainer() == null ? null : GetContainer().FindAncestor(LayoutElementKinds.Line));
    }

    /// <summary>
    /// Gets the cell that contains this node or null if no cell if found.
    /// </summary>
    [ZenbeMex.XAttr.DisplayNameAttribute]
    internal virtual CellNode GetCell()
    {
        return (CellNode)(GetContainer() == null ? null : GetContainer().FindAncestor(LayoutElementKinds.Cell));
    }

    /// <summary>
    /// Gets the row that the node is contained by, or null if no row is contained by the node.
    /// </summary>
    [ZenbeMex.XAttr.DisplayNameAttribute]
    internal virtual ParagraphNode3 GetRow()
    {
        return (ParagraphNode3)(GetContainer() == null ? null : GetContainer().FindAncestor(LayoutElementKinds.Row));
    }

    /// <summary>
    /// Gets the column that this node belongs to or null is no column is found.
    /// </summary>
    [ZenbeMex.XAttr.DisplayNameAttribute]
    internal virtual LayoutColumn GetColumn()
    {
        return (LayoutColumn)(GetContainer() == null ? null : GetContainer().FindAncestor(LayoutElementKinds.Column));
    }

    /// <summary>
    /// Returns the absolute position which corrosponds to the start of this node
    /// </summary>
    internal static System.Drawing.Point ComputeOffset(LayoutEntity2 entity, System.Drawing.Point origin, LayoutElementKinds stopKinds, bool includeLevel, bool ensurePositions)
    {
        // Walks up through containers, adding each level's Left and Top, and stops at the first
        // entity whose Kind shares a bit with stopKinds; that entity's own position is not added.
        // Example: a node at (5,2) inside a line at (10,40) inside a page gives (15,42) plus
        // origin.
        int offsetX = 0;
        int offsetY = 0;
        LayoutEntity2 current = entity;
        for (; current != null && (current.Kind() & stopKinds) == 0; current = current.GetContainer())
        {
            // When ensurePositions is set, EnsurePositioned runs for each level before its
            // coordinates are read.
            if (ensurePositions)
                EnsurePositioned(current, includeLevel);
            // For a StyledNode whose style data reports bfhu(), the bfhr().dwtc() shift is added.
            // Unless bfhp() holds, the container's Location is also subtracted, which requires
            // that container to be non-null.
            FloatingLayoutBase floating = (current as StyledNode)?.GetStyleData();
            if (floating != null && floating.bfhu())
            {
                System.Drawing.Point shift = floating.bfhr().dwtc();
                offsetX += shift.X;
                offsetY += shift.Y;
                if (!floating.bfhp())
                {
                    shift = current.GetContainer().Location();
                    offsetX -= shift.X;
                    offsetY -= shift.Y;
                }
            }

            // With includeLevel, a non-zero Level() of a styled node is added to Y only.
            if (includeLevel)
            {
                StyledNode styled = current as StyledNode;
                if (styled != null && styled.Level() != 0)
                    offsetY += styled.Level();
            }

            // A TextBox without a container, searched up to a page, takes its offset from the
            // outermost shape. GetParent is followed out through every Textbox-kind story, that
            // shape's cply() is added, and the loop ends before the TextBox's own Left and Top are
            // added.
            if (current.GetContainer() == null && current.Kind() == LayoutElementKinds.TextBox && stopKinds == LayoutElementKinds.Page)
            {
                LinkedShape shape = ((TextBoxFrame)current).GetParent();
                while (shape.aqxa().StoryKind() == ZenbeMex.StoryType.Textbox)
                    shape = ((TextBoxFrame)shape.aqxa().yfa()).GetParent();
                System.Drawing.Point shapeOffset = shape.cply();
                offsetX += shapeOffset.X;
                offsetY += shapeOffset.Y;
                break;
            }

            offsetX += current.Left();
            offsetY += current.Top();
        }

        // current is null only when the chain ran out before any entity matched stopKinds; the
        // TextBox break leaves it non-null.
        if (current == null)
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076979105) + entity.Kind() + StringTable2.Lookup(-2076979079) + entity.aqxa().StoryKind() + StringTable2.Lookup(-2076979084) + stopKinds + StringTable2.Lookup(-2076928858));

        // origin is added last, so passing Point.Empty returns the plain offset.
        return new System.Drawing.Point(origin.X + offsetX, origin.Y + offsetY);
    }

    /// <summary>
    /// Returns at once when both coordinates are set. Otherwise it runs ComputeOffset on the
    /// enclosing TextBoxFrame with ensurePositions false, which keeps that call from coming back
    /// here; the returned point is discarded.
    /// </summary>
    private static void EnsurePositioned(LayoutEntity2 entity, bool includeLevel)
    {
        if (entity.Left() != int.MinValue && entity.Top() != int.MinValue)
            return;

        if (entity.FindAncestor(LayoutElementKinds.TextBox) is TextBoxFrame textBox)
            ComputeOffset(textBox, System.Drawing.Point.Empty, LayoutElementKinds.Page, includeLevel, false);
    }

    /// <summary>
    /// Does nothing while aqwy() is false. When aqwz() and its elbt() are non-null and
    /// aqxa().dnwz().axys() is false, a Handler built with jos.Changed and -1 is raised instead of
    /// setting flags. Otherwise the entity is flagged with ChangeFlags.All.
    /// </summary>
    internal void Refresh()
    {
        if (!aqwy())
            return;

        if (aqwz() != null && aqwz().elbt() != null && !aqxa().dnwz().axys())
        {
            aqwy(this, new Handler(this, jos.Changed, -1, null));
            return;
        }

        SetFlag(ChangeFlags.All);
    }

    internal static void NotifyRenderingStarted(LayoutEntity2 entity)
    {
        RaiseLayoutEvent(entity, true);
    }

    internal static void NotifyRendered(LayoutEntity2 entity)
    {
        RaiseLayoutEvent(entity, false);
    }

    /// <summary>
    /// Raises PartRenderingStarted or PartRendered through dejw, and skips null entities and those
    /// whose HasParent is false.
    /// </summary>
    private static void RaiseLayoutEvent(LayoutEntity2 entity, bool started)
    {
        if (entity != null && entity.HasParent())
            dejw(entity, started ? ZenbeMex.Layout.PageLayoutEvent.PartRenderingStarted : ZenbeMex.Layout.PageLayoutEvent.PartRendered);
    }

    /// <summary>
    /// Empty base hook; only overrides add behaviour.
    /// </summary>
    internal virtual void clcq()
    {
    }
}
