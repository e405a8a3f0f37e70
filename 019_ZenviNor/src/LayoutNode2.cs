/*
 * Stacks child elements top to bottom inside this node's bounding box and places each one
 * horizontally by an alignment. Adding a child puts it just below the summed vertical padding of
 * its siblings. Removing one pulls later siblings up by its height. Inserting clears and re-adds
 * every child, so the stack is rebuilt. Moving the node shifts all children by the same delta, and
 * the stored alignment is reapplied to each child as it is added. GetItems gathers drawable items
 * from the style's handler ahead of the base list's own.
 */
using System.Collections.Generic;

/// <summary>
/// A list of elements stacked one below another, with alignment and a border.
/// </summary>
internal abstract class LayoutNode2 : TreeNodeList
{
    protected ElementBuilder style;
    /// <summary>
    /// Last alignment passed to Align(Alignment). AddChild applies it to every new child, and it
    /// starts as Left.
    /// </summary>
    protected Alignment alignment;
    protected float width;
    /// <summary>
    /// Set only through SetOwner. It stays null until then, and SetOwner's recursive pass treats
    /// null as not yet owned.
    /// </summary>
    protected ItemBundle owner;

    protected LayoutNode2(float width, Color4 border, ElementBuilder style)
    {
        this.width = width;
        this.SetBorder(border);
        this.style = style;
        this.alignment = Alignment.Left;
    }

    public override FloatPoint GetPadding()
    {
        // X is the width given to the constructor, and Y is the stacked height from GetTotalWidth.
        return new FloatPoint(this.width, this.GetTotalWidth());
    }

    public virtual float GetTotalWidth()
    {
        // Sums the children's vertical padding and adds the border's GetRed and GetAlpha values.
        // For example, children 10 and 15 high with those border values 2 and 3 give 30.
        return this.SumWidth() + this.GetBorder().GetRed() + this.GetBorder().GetAlpha();
    }

    public virtual float SumWidth()
    {
        // Adds each child's Y padding, which gives the stacked height used to place the next
        // child.
        float total = 0f;
        foreach (PlacedElement element in this)
        {
            total += element.GetPadding().GetY();
        }
        return total;
    }

    public virtual float SumHorizontal()
    {
        float total = 0f;
        foreach (PlacedElement element in this)
        {
            total += element.GetPadding().GetX();
        }
        return total;
    }

    public virtual void Align(Alignment alignment)
    {
        this.alignment = alignment;
        // Re-aligns every existing child, not only the ones added later.
        for (int i = 0; i < this.GetCount(); i++)
        {
            this.Align(i, this.alignment);
        }
    }

    public virtual void Align(int index, Alignment alignment)
    {
        PlacedElement element = this.GetChild(index);
        this.Align(element, alignment);
    }

    public virtual void Align(PlacedElement element, Alignment alignment)
    {
        // Positions come from this node's bounding box. Only X changes, and each child keeps its
        // Y.
        FloatRect bounds = this.GetBoundingBox();
        switch (alignment)
        {
            case Alignment.Left:
                element.SetPosition(new Offset2D(bounds.GetX(), element.GetPosition().GetY()));
                return;
            case Alignment.Center:
                // Centres the child. With box X 0, width 100 and child width 40, X becomes 0 +
                // (100 - 40) / 2 = 30.
                element.SetPosition(new Offset2D(bounds.GetX() + (bounds.GetWidth() - element.GetPadding().GetX()) / 2f, element.GetPosition().GetY()));
                return;
            case Alignment.Right:
                // Makes the child flush with the right edge. The same example gives X 60.
                element.SetPosition(new Offset2D(bounds.GetX() + (bounds.GetWidth() - element.GetPadding().GetX()), element.GetPosition().GetY()));
                return;
            case Alignment.Justify:
                // Left-aligns the child, then widens it to the full box width only if it is a
                // TextRun. Other elements are just left-aligned.
                element.SetPosition(new Offset2D(bounds.GetX(), element.GetPosition().GetY()));
                TextRun run = element as TextRun;
                if (run != null)
                {
                    run.UpdateLabel(bounds.GetWidth());
                }
                return;
            default:
                return;
        }
    }

    public override PlacedElement AddChild(PlacedElement element)
    {
        FloatRect bounds = this.GetBoundingBox();
        // Computed before base.AddChild, so the sum covers only the existing siblings. A box at
        // (10, 20) with children 5 and 7 high puts the new child at (10, 32).
        Offset2D position = new Offset2D(bounds.GetX(), bounds.GetY() + this.SumWidth());
        PlacedElement added = base.AddChild(element);
        added.SetPosition(position);
        this.Align(added, this.alignment);
        return added;
    }

    public override void AssignPosition(Offset2D position)
    {
        // The delta is read before the base call moves this node, so it uses the old position.
        float dx = position.GetX() - this.GetPosition().GetX();
        float dy = position.GetY() - this.GetPosition().GetY();
        base.AssignPosition(position);
        foreach (PlacedElement element in this)
        {
            Offset2D current = element.GetPosition();
            element.AssignPosition(new Offset2D(current.GetX() + dx, current.GetY() + dy));
        }
    }

    public override void RemoveChildAt(int index)
    {
        PlacedElement element = this.GetChild(index);
        // Removing the last child needs no shifting.
        if (index < this.GetCount() - 1)
        {
            // Later siblings move up by the removed child's height. For example, removing a child
            // 8 high at index 1 of 4 moves children 2 and 3 by -8. The shift happens before the
            // base removal, while the indices still match.
            float offset = -this.WidthOf(element);
            for (int i = index + 1; i < this.GetCount(); i++)
            {
                this.GetChild(i).OffsetY(offset);
            }
        }
        base.RemoveChildAt(index);
    }

    protected virtual float WidthOf(PlacedElement element)
    {
        return element.GetPadding().GetY();
    }

    /// <summary>
    /// The element goes in at the given index, and all children are re-added so positions are
    /// recomputed.
    /// </summary>
    public override PlacedElement InsertChild(int index, PlacedElement element)
    {
        // Children are copied out first because ClearChildren empties the list being read.
        List<PlacedElement> children = new List<PlacedElement>();
        foreach (PlacedElement child in this)
        {
            children.Add(child);
        }

        // index may range from 0 to Count. Outside that, List.Insert throws
        // ArgumentOutOfRangeException before anything is cleared.
        children.Insert(index, element);
        this.ClearChildren();
        foreach (PlacedElement child in children)
        {
            // AddChild restacks each child below the previous ones and reapplies the stored
            // alignment.
            this.AddChild(child);
        }
        // Returns the argument, not the value AddChild returned for it.
        return element;
    }

    public override Offset2D GetPosition()
    {
        return base.GetPosition();
    }

    public override void SetPosition(Offset2D position)
    {
        // Routed through AssignPosition so the children move with the node.
        this.AssignPosition(position);
    }

    public override NodeBase5[] GetItems()
    {
        List<NodeBase5> items = new List<NodeBase5>();
        // The order is fixed in the result: the handler's coloured entities first, then its
        // resolved children, then the base items.
        items.AddRange(this.style.Handler().CreateColoredEntities(this));
        items.AddRange(this.style.Handler().ResolveChildren(this));
        items.AddRange(base.GetItems());
        return items.ToArray();
    }

    public ItemBundle GetOwner()
    {
        return this.owner;
    }

    public virtual void SetOwner(ItemBundle owner, bool recursive)
    {
        this.owner = owner;
        if (recursive)
        {
            for (int i = 0; i < this.GetCount(); i++)
            {
                // Only LayoutNode2 children take part, and other elements are skipped.
                LayoutNode2 child = this.GetChild(i) as LayoutNode2;
                if (child == null)
                {
                    continue;
                }

                // A child that already has an owner keeps it, and its own subtree is not visited.
                if (child.GetOwner() == null)
                {
                    child.SetOwner(owner, recursive);
                }
            }
        }
    }

    public void SetOwner(ItemBundle owner)
    {
        // Non-recursive, so children keep their current owners.
        this.SetOwner(owner, false);
    }
}
