/*
 * Stacks child layout elements vertically inside a block of fixed width. Each added child is
 * placed just below the content already present and then gets its left edge from the block's
 * current alignment. The block's height is the sum of its children's heights plus the top and
 * bottom margins. Moving the block shifts every child by the same offset, and removing a child
 * passes the negative of its height to the children after it. When render nodes are produced, the
 * content state's background and border nodes come before the children's nodes. An owner context
 * can be set on the block and optionally passed down to nested blocks that have none.
 */
using System.Collections.Generic;
using System.Drawing;
using Aspose.Rendering;

internal abstract class LayoutBlock : NodeCollectionBase
{
    /// <summary>
    /// Source of the content state used in Children to build the background and border nodes.
    /// </summary>
    protected PageLayoutBuilder nodeFactory;
    /// <summary>
    /// Alignment that Add applies to each new child; ApplyAlignment replaces it, and the
    /// constructor defaults it to Left.
    /// </summary>
    protected ah alignment;
    /// <summary>
    /// Fixed width reported by Size; unlike the height, it does not depend on the children.
    /// </summary>
    protected float width;
    /// <summary>
    /// Null until SetOwnerContext or AttachOwnerContext runs; cascading relies on null meaning "no
    /// context yet".
    /// </summary>
    protected TripleSlot ownerContext;

    protected LayoutBlock(float width, ColorModel startPoint, PageLayoutBuilder renderer)
    {
        this.width = width;
        this.SetAnchor(startPoint);
        nodeFactory = renderer;
        alignment = ah.Left;
    }

    public override SizeF Size => new SizeF(width, GetHeight());

    /// <summary>
    /// Example: children 10 and 15 high with Margin.Top 2 and Margin.Bottom 3 give 25 + 5 = 30.
    /// </summary>
    public virtual float GetHeight() => GetContentHeight() + Margin.Top + Margin.Bottom;

    /// <summary>
    /// An empty block yields 0, so a first child added to it is placed at the block's own top.
    /// </summary>
    public virtual float GetContentHeight()
    {
        float height = 0;
        foreach (LayoutElement element in this)
        {
            height += element.Size.Height;
        }

        return height;
    }

    /// <summary>
    /// Sums the widths as if the children sat side by side, even though Add stacks them vertically.
    /// </summary>
    public virtual float GetContentWidth()
    {
        float width = 0;
        foreach (LayoutElement element in this)
        {
            width += element.Size.Width;
        }

        return width;
    }

    /// <summary>
    /// Aligns all children.
    /// </summary>
    /// <param name="alignment">Children align type</param>
    public virtual void ApplyAlignment(ah alignment)
    {
        // Storing the alignment means children added later through Add are aligned the same way.
        this.alignment = alignment;
        for (int i = 0; i < Count; i++)
        {
            ApplyAlignmentAt(i, this.alignment);
        }
    }

    /// <summary>
    /// Aligns the child.
    /// </summary>
    /// <param name="childIndex">Index of the child.</param>
    /// <param name="alignment">Align type.</param>
    public virtual void ApplyAlignmentAt(int childIndex, ah alignment)
    {
        var element = GetAt(childIndex);
        AlignChild(element, alignment);
    }

    /// <summary>
    /// Aligns the child.
    /// </summary>
    /// <param name="element">Element to align.</param>
    /// <param name="alignment">Align type.</param>
    public virtual void AlignChild(LayoutElement element, ah alignment)
    {
        // Only the X coordinate changes for every alignment type; the child's Y is kept.
        var parentVisualBounds = Bounds;

        /* Child keeps its own top location; its left location is set
         * according to the align type. */
        switch (alignment)
        {
            case ah.Left:
                element.SetLocation(new PointF(parentVisualBounds.X, element.Location.Y));
                break;
            // Example: parent X 10 and width 100 with a child 40 wide gives a left edge of 10 + 30
            // = 40 (70 for Right).
            case ah.Center:
                element.SetLocation(new PointF(
                    parentVisualBounds.X + (parentVisualBounds.Width - element.Size.Width) / 2, element.Location.Y));
                break;
            case ah.Right:
                element.SetLocation(new PointF(parentVisualBounds.X + (parentVisualBounds.Width - element.Size.Width),
                    element.Location.Y));
                break;
            // Only TextGlyphsNode children are wrapped to the parent width; any other element is
            // just left-aligned.
            case ah.Stretch:
                element.SetLocation(new PointF(parentVisualBounds.X, element.Location.Y));
                var resizable = element as TextGlyphsNode;

                resizable?.Wrap(parentVisualBounds.Width);

                break;
        }
    }

    public override LayoutElement Add(LayoutElement element)
    {
        // The location is computed before base.Add, so GetContentHeight does not yet include the
        // new child. Example: bounds Y 5 with 25 of existing content puts the child's top at 30.
        var elementLocation = this.Bounds;

        var childLocation = new PointF(elementLocation.X, elementLocation.Y + this.GetContentHeight());

        var childElement = base.Add(element);

        childElement.SetLocation(childLocation);
        
        this.AlignChild(childElement, alignment);

        return childElement;
    }

    public override void SetPosition(PointF offsetBy)
    {
        // The offset must be taken before base.SetPosition updates Location; otherwise it would
        // come out as zero. Example: moving from (10, 20) to (15, 18) shifts each child by (5,
        // -2).
        var offsetX = offsetBy.X - Location.X;
        var offsetY = offsetBy.Y - Location.Y;

        base.SetPosition(offsetBy);

        foreach (LayoutElement child in this)
        {
            var childLocation = child.Location;
            child.SetPosition(new PointF(childLocation.X + offsetX, childLocation.Y + offsetY));
        }
    }
    
    public override void RemoveAt(int childIndex)
    {
        var child = GetAt(childIndex);
        
        // Removing the last child leaves no followers to shift.
        if (childIndex < Count - 1)
        {
            // The followers are shifted while the child is still in the collection, so the indexes
            // from childIndex + 1 to Count - 1 still point at them.
            var height = -GetChildHeight(child);
            
            for (int i = childIndex + 1; i < Count; i++)
            {
                var c = GetAt(i);
                c.MoveToY(height);
            }
        }

        base.RemoveAt(childIndex);
    }

    /// <summary>
    /// Virtual hook that gives the height RemoveAt uses when shifting later children.
    /// </summary>
    protected virtual float GetChildHeight(LayoutElement child)
    {
        return child.Size.Height;
    }

    public override LayoutElement InsertAt(int childIndex, LayoutElement newElement)
    {
        // The children are copied out first because Clear empties the collection that the loop
        // reads from.
        var replacedItems = new List<LayoutElement>();

        foreach (LayoutElement item in this)
        {
            replacedItems.Add(item);
        }
        
        Clear();
        
        // Re-adding every element through Add recomputes each one's stacked position and alignment
        // from scratch.
        Add(newElement);

        foreach (var item in replacedItems)
        {
            Add(item);
        }

        return newElement;
    }

    public override PointF Location
    {
        get
        {
            return base.Location;
        }
    }

    public override void SetLocation(PointF location)
    {
        // Routed through SetPosition so that the children move along with the block.
        SetPosition(location);
    }

    public override GarmenixNode[] Children()
    {
        List<GarmenixNode> nodes = new List<GarmenixNode>();

        // The background nodes come first, then the border nodes, then the children's nodes, so in
        // the returned array the background and border precede the content.
        nodes.AddRange(this.nodeFactory.GetContentState().ProcessBackground(this));
        nodes.AddRange(this.nodeFactory.GetContentState().ProcessBorder(this));
        nodes.AddRange(base.Children());

        return nodes.ToArray();
    }

    public TripleSlot GetOwnerContext()
    {
        return ownerContext;
    }

    /// <summary>
    /// Sets the owner context of the block.
    /// </summary>
    /// <param name="context">The owner context.</param>
    /// <param name="cascadeToChildren"><c>True</c> to set the same context on the child blocks that have none.</param>
    public virtual void SetOwnerContext(TripleSlot context, bool cascadeToChildren)
    {
        // Cascading does not descend into a child block that already has a context, so that child
        // and its whole subtree keep their own contexts.
        this.ownerContext = context;

        if (cascadeToChildren)
        {
            for (int i = 0; i < this.Count; i++)
            {
                var child = this.GetAt(i) as LayoutBlock;
                if (child != null && child.GetOwnerContext() == null)
                {
                    child.SetOwnerContext(this.ownerContext, cascadeToChildren);
                }
            }
        }
    }

    /// <summary>
    /// Sets the owner context on the block only and not on any of its children.
    /// </summary>
    /// <param name="context">The owner context.</param>
    public void AttachOwnerContext(TripleSlot context)
    {
        this.SetOwnerContext(context, false);
    }
}
