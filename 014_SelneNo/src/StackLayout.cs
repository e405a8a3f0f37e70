/*
 * Stacks child rows vertically inside the content bounds and aligns each row horizontally by a
 * stored alignment. The width is fixed at construction, and the height is the children's summed
 * heights plus two margin values. Moving, removing and inserting rows all keep the rows stacked.
 * MoveTo shifts every child by the same offset, RemoveAt shifts the later rows by the removed
 * row's height, and Insert rebuilds the whole stack through AddChild.
 */
using System.Collections.Generic;
using System.Drawing;
using Aspose.Rendering;

internal abstract class StackLayout : LayoutBase
{
    protected PageBuilder pageBuilder;
    protected Alignment2 alignment;
    protected float layoutWidth;
    protected ReferenceTriple owner;

    protected StackLayout(float width, FloatQuad2 margins, PageBuilder ctx)
    {
        layoutWidth = width;
        SetMargins(margins);
        pageBuilder = ctx;
        alignment = Alignment2.Left;
    }

    #region Layout Operations

    public override SizeF GetSize()
    {
        return new SizeF(layoutWidth, ComputeHeight());
    }

    /// <summary>
    /// Calculates the height of the stacked children plus the margins.
    /// </summary>
    public virtual float ComputeHeight()
    {
        // Adds the first and fourth margin values to the summed row heights; for example, rows of
        // 10 and 20 with both margins at 5 give 40.
        return SumHeights() + GetMargins().GetFirstValue() + GetMargins().GetFourthValue();
    }

    public virtual float SumHeights()
    {
        float curY = 0;
        foreach (LayoutBox row in this)
        {
            curY += row.GetSize().Height;
        }
        return curY;
    }

    public virtual float SumWidths()
    {
        float curX = 0;
        foreach (LayoutBox row in this)
        {
            curX += row.GetSize().Width;
        }
        return curX;
    }

    public virtual void ApplyAlignment(Alignment2 justStyle)
    {
        // Store new alignment.
        alignment = justStyle;
        // Arrange child rows according to new alignment.
        for (int i = 0; i < GetChildCount(); i++)
        {
            ApplyAlignment(i, alignment);
        }
    }

    public virtual void ApplyAlignment(int rowIndex, Alignment2 justStyle)
    {
        LayoutBox child = GetRow(rowIndex);
        ApplyAlignment(child, justStyle);
    }

    public virtual void ApplyAlignment(LayoutBox row, Alignment2 justStyle)
    {
        RectangleF bounds = GetContentBounds();
        switch (justStyle)
        {
            case Alignment2.Left:
                row.SetLocation(new PointF(bounds.X, row.GetLocation().Y));
                break;
            case Alignment2.Center:
                // The row's Y is kept and only X changes; for example, content X 10, content width
                // 100 and row width 40 give X = 10 + 30 = 40.
                row.SetLocation(new PointF(bounds.X + (bounds.Width - row.GetSize().Width) / 2, row.GetLocation().Y));
                break;
            case Alignment2.Right:
                row.SetLocation(new PointF(bounds.X + (bounds.Width - row.GetSize().Width), row.GetLocation().Y));
                break;
            // Justify places the row at the left edge; only TextRun rows are also reflowed to the
            // full content width.
            case Alignment2.Justify:
                row.SetLocation(new PointF(bounds.X, row.GetLocation().Y));
                TextRun tagRow = row as TextRun;
                if (tagRow != null)
                {
                    tagRow.Reflow(bounds.Width);
                }
                break;
        }
    }

    public override LayoutBox AddChild(LayoutBox row)
    {
        RectangleF bounds = GetContentBounds();

        // The position is computed before base.AddChild, so SumHeights still excludes the new row;
        // for example, rows of 10 and 15 with content Y 5 place the new row at Y 30.
        PointF childPosition = new PointF(bounds.X, bounds.Y + SumHeights());
        LayoutBox res = base.AddChild(row);
        res.SetLocation(childPosition);
        ApplyAlignment(res, alignment);
        return res;
    }

    public override void MoveTo(PointF pos)
    {
        // The offsets are taken before base.MoveTo changes this box's location, so every child
        // then moves by the same delta.
        float xDif = pos.X - GetLocation().X;
        float yDif = pos.Y - GetLocation().Y;

        base.MoveTo(pos);

        foreach (LayoutBox child in this)
        {
            PointF childPos = child.GetLocation();
            child.MoveTo(new PointF(childPos.X + xDif, childPos.Y + yDif));
        }
    }

    public override void RemoveAt(int index)
    {
        LayoutBox row = GetRow(index);
        // The last row has nothing below it to shift; otherwise each later row gets MoveDown with
        // minus the removed row's height.
        if (index < GetChildCount() - 1)
        {
            float dif = -GetChildHeight(row);
            for (int i = index + 1; i < GetChildCount(); ++i)
                GetRow(i).MoveDown(dif);
        }
        base.RemoveAt(index);
    }

    protected virtual float GetChildHeight(LayoutBox row)
    {
        return row.GetSize().Height;
    }

    public override LayoutBox Insert(int index, LayoutBox newRow)
    {
        // Insert puts the new row at the given index; the rows are re-added with AddChild and
        // AddChild re-stacks each row from the top.
        List<LayoutBox> oldRows = new List<LayoutBox>();
        foreach (LayoutBox row in this)
        {
            oldRows.Add(row);
        }
        oldRows.Insert(index, newRow);
        // After the rows are cleared, each one is re-added, so locations are recomputed from the
        // content top and the current alignment is reapplied. List.Insert throws if index exceeds
        // the row count.
        RemoveRows();
        foreach (LayoutBox row in oldRows)
        {
            AddChild(row);
        }
        return newRow;
    }

    #endregion

    #region Location and Size

    public override PointF GetLocation()
    {
        return base.GetLocation();
    }

    /// <summary>
    /// Setting the location goes through MoveTo, so the children move with this box.
    /// </summary>
    public override void SetLocation(PointF value)
    {
        MoveTo(value);
    }

    #endregion

    #region Exports

    public override GarmenixNode[] BuildNodes()
    {
        System.Collections.Generic.List<GarmenixNode> nodes = new System.Collections.Generic.List<GarmenixNode>();
        nodes.AddRange(pageBuilder.GetPainter().ExportBackgroundParameters(this));
        nodes.AddRange(pageBuilder.GetPainter().ExportBorderParameters(this));
        nodes.AddRange(base.BuildNodes());
        return nodes.ToArray();
    }
    #endregion

    #region Owner

    public ReferenceTriple GetOwner()
    {
        return owner;
    }

    /// <summary>
    /// Propagates the owner only to StackLayout children that have no owner yet, recursively; a
    /// child that already has an owner keeps its whole subtree unchanged.
    /// </summary>
    public virtual void SetOwner(ReferenceTriple value, bool acceptToChildren)
    {
        owner = value;
        if (acceptToChildren)
        {
            for (int i = 0; i < GetChildCount(); i++)
            {
                StackLayout child = GetRow(i) as StackLayout;
                if (child != null && child.GetOwner() == null)
                    child.SetOwner(value, acceptToChildren);
            }
        }
    }

    /// <summary>
    /// This overload never propagates the owner to the children.
    /// </summary>
    public void SetOwner(ReferenceTriple value)
    {
        SetOwner(value, false);
    }

    #endregion
}
