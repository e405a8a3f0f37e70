/*
 * Places items left to right in one row. Each appended item is translated to the current x and
 * added to a single group, then x advances by the item's width plus the gap. The extent tracks the
 * running width and the tallest item.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class RowBuilder
{
    private readonly GroupShape4 mLayout;
    private float mLastLeft;

    internal RowBuilder()
    {
        mLayout = new GroupShape4(null);
    }

    internal void AppendItem(GroupShape4 txLayout, float gap, SizeF txSize)
    {
        // Any existing transform on the item is replaced by a plain translation.
        txLayout.Transform = new AffineMatrix();
        txLayout.Transform.Translate(mLastLeft, 0F, MatrixOrder.Prepend);
        mLayout.AddChild((LayoutNode2)txLayout);
        mLastLeft += txSize.Width + gap;
        // The width includes the trailing gap. For example, items 30 and 20 wide with a gap of 5
        // give 35 and then 60. Space added by Advance appears in the extent only after the next
        // append.
        mAccumSize = new SizeF(mLastLeft, Math.Max(mAccumSize.Height, txSize.Height));
    }

    internal void Advance(float gap)
    {
        mLastLeft += gap;
    }

    internal GroupShape4 GetContent()
    {
        return mLayout;
    }

    internal SizeF GetExtent()
    {
        return mAccumSize;
    }

    private SizeF mAccumSize = SizeF.Empty;
}
