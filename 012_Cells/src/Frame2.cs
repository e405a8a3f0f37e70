/*
 * Implements a group shape that keeps its member shapes in an ArrayList. GroupMembers checks the
 * members and takes their union rectangle as the frame's own geometry. It records that rectangle,
 * rounded, in the style's zex, zez, zey and zfa fields, then adds each member as a child.
 * ArrangeChildren reverses this: it gives every child its own geometry again, relative to the
 * frame's current bounds. It then empties the list and removes the frame from its owner.
 * ComputeLength sums handle sizes across nested groups.
 */
using System.Collections;

internal sealed class Frame2 : CellData
{
    private ArrayList children;
    /// <summary>
    /// The zex, zez, zey and zfa fields of the style hold the group's left, top, width and height
    /// as they were when the group was formed. ArrangeChildren scales from that rectangle.
    /// </summary>
    private TextFormatting style;
    private int level;

    internal Frame2(ShapeCollection2 owner) : base(owner, ShapeKind4.Group, (object)owner)
    {
        children = new ArrayList();
        GetDrawingContext().agak().baka(513);
        style = new TextFormatting();
    }

    internal TextFormatting GetStyle()
    {
        return style;
    }

    internal void SetStyle(TextFormatting value)
    {
        style = value;
    }

    internal int GetLevel()
    {
        return level;
    }

    internal void SetLevel(int value)
    {
        level = value;
    }

    internal int ComputeLength()
    {
        // A container's own handle size counts 8 fewer. Each nested group adds back 8 plus its own
        // total, and each plain child adds its full handle size. So with a handle of 20, a plain
        // child of 10 and a nested group totalling 30, the result is 12 + 10 + 38 = 60.
        int length = GetHandleSize() - 8;
        if (!IsGroupContainer())
        {
            return length;
        }
        if (children != null && children.Count != 0)
        {
            foreach (CellData child in children)
            {
                if (child.IsGroupContainer())
                {
                    // Any child that reports itself as a group container is cast to Frame2.
                    length += ((Frame2)child).ComputeLength() + 8;
                }
                else
                {
                    length += child.GetHandleSize();
                }
            }
        }
        return length;
    }

    public CellData this[int index]
    {
        get { return (CellData)children[index]; }
    }

    public void ArrangeChildren()
    {
        // Does nothing unless this is a group container that is not a reference shape.
        if (!IsGroupContainer())
        {
            return;
        }
        if (IsReferenceShape())
        {
            return;
        }

        // The loops work on an array copy, because the child list is replaced at the end.
        CellData[] items = ChildrenArray();
        if (IsAttached())
        {
            // In attached mode each child rectangle is mapped from the recorded group rectangle
            // into the current bounds, rounding by adding 0.5 before truncation. For example,
            // bounds from 100 to 300 give width 200; with zex 0 and zey 100, a child at 25 moves
            // to 200*25/100 + 0.5 + 100, which truncates to 150.
            double[] bounds = GetRawBoundsValues();
            double left = bounds[0];
            double top = bounds[1];
            double width = bounds[2] - left;
            double height = bounds[3] - top;
            for (int i = 0; i < items.Length; i++)
            {
                CellData item = items[i];
                item.UserData = UserData;
                item.GetDrawingContext().agak().bajy(false);
                double[] raw = item.GetRawData().aysn();
                raw[0] = (int)(width * (raw[0] - GetStyle().zex) / GetStyle().zey + 0.5 + left);
                raw[1] = (int)(height * (raw[1] - GetStyle().zez) / GetStyle().zfa + 0.5 + top);
                // The far edges are scaled the same way but added to the newly computed raw[0] and
                // raw[1], not to the group origin.
                raw[2] = (int)(width * (raw[2] - GetStyle().zex) / GetStyle().zey + 0.5 + raw[0]);
                raw[3] = (int)(height * (raw[3] - GetStyle().zez) / GetStyle().zfa + 0.5 + raw[1]);
                item.SetRawGeometry(Anchor.GroupRelative, false, raw[0], raw[1], raw[2], raw[3]);
            }
        }
        else
        {
            double[] offsets = GetRawOffsets(true);
            double offsetX = offsets[0];
            double offsetY = offsets[1];
            for (int i = 0; i < items.Length; i++)
            {
                CellData item = items[i];
                // A child with an agac() record that is not itself a group is passed through
                // DrawingRecordReader.anbu, and its position and size are measured on the returned
                // item. Only top is truncated to an integer here.
                if (item.GetDrawingContext().agac() != null && !item.IsGroupContainer())
                {
                    bool replaced;
                    item = DrawingRecordReader.anbu(GetOwner(), item, true, out replaced);
                    item.UserData = this;
                }
                double left = offsetX + item.akyi(true);
                double top = (int)(offsetY + item.akyi(false));
                double width = item.akzg(true);
                double height = item.akzg(false);
                // The measured geometry is applied to the original array entry, not to any item
                // anbu returned.
                item = items[i];
                item.GetDrawingContext().agak().bajy(false);
                item.UserData = UserData;
                items[i].SetRawGeometry(Anchor.Absolute, false, left, top, width, height);
                items[i].ApplyAnchor(Anchor.GroupRelative);
            }
        }
        // The children are detached from this frame before the frame is removed from its owner.
        ClearChildren();
        GetOwner().RemoveRecursive(this);
    }

    internal ArrayList GetChildren()
    {
        return children;
    }

    internal void SetChildren(ArrayList value)
    {
        children = value;
    }

    public CellData[] ChildrenArray()
    {
        // Returns null, not an empty array, when the list has been set to null.
        if (children == null)
        {
            return null;
        }
        CellData[] result = new CellData[children.Count];
        for (int i = 0; i < children.Count; i++)
        {
            result[i] = (CellData)children[i];
        }
        return result;
    }

    internal void GroupMembers(CellData[] members)
    {
        // Each member's rectangle is x, y, width, height. Rectangles are kept so they can be
        // reapplied after the frame's own geometry changes. An empty array leaves the union at
        // zero origin and zero size.
        double[][] rects = new double[members.Length][];
        double left = 0d;
        double top = 0d;
        double right = 0d;
        double bottom = 0d;
        for (int i = 0; i < members.Length; i++)
        {
            // Members must share this frame's owner, must not be groups themselves, and must not
            // report abji(). A failure throws FormulaException partway through, after earlier
            // members have already had bajy(true) set.
            if (!ReferenceEquals(members[i].GetOwner(), GetOwner()))
            {
                throw new FormulaException(ErrorKind.Limitation, StringPool.Lookup(-187709704));
            }
            if (members[i].IsGroupContainer())
            {
                throw new FormulaException(ErrorKind.Limitation, StringPool.Lookup(-187709788));
            }
            if (members[i].GetAttributes().abji())
            {
                throw new FormulaException(ErrorKind.Limitation, StringPool.Lookup(-187709806));
            }
            members[i].GetDrawingContext().agak().bajy(true);

            double[] rect;
            if (IsAttached())
            {
                rect = members[i].GetRawOffsets(false);
                // The Proportional check reads the first member's anchor for every member. When it
                // holds, width and height are rescaled to a 4000-unit basis of the host size: 100
                // pixels in an 800-pixel-wide host gives 500.
                if (members[0].GetRawAnchor() == Anchor.Proportional)
                {
                    ChartItem host = (ChartItem)members[i].GetOwner().GetHost();
                    rect[2] = (int)(rect[2] * 4000d / host.bwox().GetWidthPixels() + 0.5);
                    rect[3] = (int)(rect[3] * 4000d / host.bwox().albv() + 0.5);
                }
            }
            else
            {
                rect = members[i].GetRawOffsets(true);
            }
            rects[i] = rect;

            // The first rectangle seeds the union, and later ones only widen it.
            if (i == 0)
            {
                left = rect[0];
                top = rect[1];
                right = rect[2] + rect[0];
                bottom = rect[3] + rect[1];
            }
            else
            {
                if (left > rect[0])
                {
                    left = rect[0];
                }
                if (top > rect[1])
                {
                    top = rect[1];
                }
                if (right < rect[0] + rect[2])
                {
                    right = rect[0] + rect[2];
                }
                if (bottom < rect[1] + rect[3])
                {
                    bottom = rect[1] + rect[3];
                }
            }
        }

        double width = right - left;
        double height = bottom - top;
        SetRawGeometry(Anchor.Absolute, false, left, top, width, height);
        // The rounded rectangle stored here is what ArrangeChildren later divides by, so zey and
        // zfa act as the reference width and height.
        GetStyle().zex = (int)(left + 0.5);
        GetStyle().zez = (int)(top + 0.5);
        GetStyle().zey = (int)(width + 0.5);
        GetStyle().zfa = (int)(height + 0.5);
        if (!IsAttached())
        {
            ApplyAnchor(Anchor.GroupRelative);
        }
        // Each member is put back at its saved absolute rectangle before it is added as a child.
        for (int i = 0; i < members.Length; i++)
        {
            double[] rect = rects[i];
            members[i].SetRawGeometry(Anchor.Absolute, false, rect[0], rect[1], rect[2], rect[3]);
            AddChild(members[i]);
        }
    }

    internal void ClearChildren()
    {
        children = new ArrayList();
    }

    internal void AddChild(CellData child)
    {
        // Each child is tagged with this frame and has bajy(true) set before joining the list.
        child.SetTagValue(this);
        child.GetDrawingContext().agak().bajy(true);
        children.Add(child);
    }

    internal void CopyFrom(Frame2 source, CopyContext context)
    {
        base.CopyFrom(source, context);
        // The style is copied into a new TextFormatting through zfc. If the source has no style,
        // this frame keeps its current one. The child list is not copied here.
        if (source.style != null)
        {
            style = new TextFormatting();
            style.zfc(source.style);
        }
    }
}
