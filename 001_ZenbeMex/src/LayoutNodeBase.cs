/*
 * Serves as the base for layout nodes whose size follows from their children and from two layouts
 * built on first use: a main story layout chosen by the subclass's primary or alternate story
 * type, and an auxiliary one. Height and content height come from the auxiliary layout when the
 * node stands alone or that layout has content, and otherwise from the last child. The overrides
 * for setting height and X and for handling resizes do nothing, so callers cannot set these values
 * directly.
 */
using System.Drawing;
using ZenbeMex;
using ZenbeMex.XAttr;

internal abstract class LayoutNodeBase : CompositeNode5
{
    private Rectangle mBounds;

    [XmlField]
    private StoryLayout mStoryLayout;

    [XmlField]
    private LayoutEntity mAuxLayout;

    protected abstract bool UsesAlternateStory();
    protected abstract StoryType GetPrimaryStoryType();
    protected abstract StoryType GetAlternateStoryType();
    protected abstract StoryType GetAuxStoryType();

    protected LayoutNodeBase()
    {
    }

    internal Rectangle GetBounds()
    {
        return mBounds;
    }

    internal void SetBounds(Rectangle bounds)
    {
        mBounds = bounds;
    }

    internal virtual void ComputeBounds()
    {
        // Starts at 0, 0, takes its width from the parent's outer left and runs in height from the
        // parent's Y to the page bottom.
        BoxInfo box = Parent().AsPage();
        Rectangle bounds = new Rectangle(0, 0, Parent().GetOuterLeft(), box.GetPageHeight() - Parent().Y());

        SetBounds(bounds);
    }

    /// <summary>
    /// Detaches this node from its parent.
    /// </summary>
    internal override void Remove()
    {
        if (Parent() != null)
        {
            // The column is released while Parent() still returns it; clearing the parent first
            // would pass null to ReleaseLayout.
            GetParentContainer().ReleaseLayout((ColumnNode)Parent(), null);
            SetParent(null);
        }

        if (GetParent() != null) { GetParent().RemoveEntity(this); }
    }

    internal override int Height()
    {
        if (HasNoChildren())
            return StoreHeight(0);

        if (GetAuxLayout() != null)
        {
            if (IsStandalone() || GetAuxLayout().HasContent())
                return StoreHeight(GetAuxLayout().Bottom());
        }

        return StoreHeight(LastChild().Bottom());
    }

    internal override void SetHeight(int value)
    {
    }

    /// <summary>
    /// Writes through the base setter, since this class overrides SetHeight to do nothing, and
    /// returns the value so that Height can store and return in one step.
    /// </summary>
    private int StoreHeight(int value)
    {
        base.SetHeight(value);
        return value;
    }

    internal override int ContentHeight()
    {
        if (HasNoChildren())
            return 0;

        if (GetAuxLayout() != null)
        {
            if (IsStandalone() || GetAuxLayout().HasContent())
                return GetAuxLayout().Y() + GetAuxLayout().ContentHeight();
        }

        return LastChild().Y() + LastChild().ContentHeight();
    }

    internal override void OnResized(int value)
    {
    }

    internal bool IsStandalone()
    {
        return GetAuxLayout() == null || !GetDocumentNode().IsLinkedToPrevious();
    }

    internal override int X()
    {
        return GetBounds().X;
    }

    internal override void SetX(int value)
    {
    }

    internal ParentContainer GetParentContainer()
    {
        return (ParentContainer)GetParent();
    }

    internal StoryLayout GetStoryLayout()
    {
        // The layout is created once and cached; its width is set from Width() at that moment
        // only.
        if (mStoryLayout == null)
        {
            StoryType storyType = GetPrimaryStoryType();
            if (UsesAlternateStory())
                storyType = GetAlternateStoryType();

            Story3 story = GetLayoutDocument().GetStories().GetStory(storyType);
            mStoryLayout = (StoryLayout)story.CreateLayout();
            mStoryLayout.SetWidth(Width());
            mStoryLayout.SetParent(this);
        }

        return mStoryLayout;
    }

    internal StoryLayout GetAuxLayout()
    {
        if (mAuxLayout == null)
        {
            Story3 story = GetLayoutDocument().GetStories().GetStory(GetAuxStoryType());
            LayoutEntity layout;
            if (story != null)
            {
                layout = (StoryLayout)story.CreateLayout();
                layout.SetWidth(Width());
            }
            else
            {
                // Without an auxiliary story a ParagraphContext is created instead. The entity is
                // cached either way, and the as-cast below returns null when it is not a
                // StoryLayout, which is why callers check for null.
                layout = new ParagraphContext();
            }

            layout.SetParent(this);
            mAuxLayout = layout;
        }

        return mAuxLayout as StoryLayout;
    }

    internal int GetAuxHeight()
    {
        if (GetAuxLayout() != null)
            return GetAuxLayout().Height();

        return 0;
    }

    internal int GetAuxOffset()
    {
        // When the node is not standalone, GetAuxLayout is non-null, so HasContent is only called
        // on a real layout; a linked, empty auxiliary layout adds no height.
        if (!IsStandalone() && !GetAuxLayout().HasContent())
            return 0;

        return GetAuxHeight();
    }

    internal int GetTotalHeight()
    {
        return GetStoryLayout().Height() + GetAuxOffset();
    }

    internal LinkedNode GetFirstElement()
    {
        return (LinkedNode)FirstChild();
    }

    internal LinkedNode GetLastElement()
    {
        return (LinkedNode)LastChild();
    }

    internal void MoveChildren(LayoutNodeBase target, bool fromEnd)
    {
        LinkedNode node = fromEnd ? GetLastElement() : GetFirstElement();
        LinkedNode next;
        // Stops at the end of the list or at the first node whose parent is no longer this node;
        // the neighbor is read after LinkAt has moved the node.
        for (; node != null && (object)node.Parent() == this; node = next)
        {
            node.LinkAt(target, fromEnd);
            next = fromEnd ? node.GetNext() : node.GetPrevious();
        }
    }

    internal override LayoutEntity SplitNode(LayoutEntity entity, bool forward)
    {
        // Story layouts are not split here; other entities are looked up as siblings in the given
        // direction.
        if (entity is StoryLayout)
            return null;

        return CompositeNode5.FindSibling(this, entity, forward);
    }
}
