/*
 * Maps a size onto one layout axis, using the width as the length and the height as the cross
 * measure. Keys and values pass through to the wuz target and to ItemKey lookups, and
 * ComputeOffset places an item of a given length inside the available width.
 */
using System;
using System.Drawing;

internal abstract class AxisLayout : LayoutEngine2
{
    protected AxisLayout()
    {
    }

    public override float MeasureHeight(SizeF size)
    {
        return size.Height;
    }

    public override float MeasureWidth(SizeF size)
    {
        return size.Width;
    }

    public override void Layout(ItemKey key, SizeF size, wuz target)
    {
        target.exaa(size.Width, key);
    }

    public override void Layout(ItemKey key, float value, wuz target)
    {
        target.exab(value, key);
    }

    public override AnchorPoint GetLayout(ItemKey key)
    {
        return key.cpuj((OpCode3)16);
    }

    public override AnchorPoint GetBounds(ItemKey key)
    {
        return key.cpuj((OpCode3)61);
    }

    /// <summary>
    /// Arguments arrive as height then width and are swapped back into SizeF's width-then-height
    /// order.
    /// </summary>
    public override SizeF ComputeSize(float height, float width)
    {
        return new SizeF(width, height);
    }

    /// <summary>
    /// Example with width 100 and length 40: alignment 1 gives 0, alignment 0 gives 30 and
    /// alignment 2 gives 60; any other value throws.
    /// </summary>
    public override float ComputeOffset(float length, SizeF size, FlagSet19 alignment, FileFormat format)
    {
        switch (alignment)
        {
            case (FlagSet19)1:
                return 0f;
            case (FlagSet19)0:
                return (size.Width - length) / 2f;
            case (FlagSet19)2:
                return size.Width - length;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076764667));
        }
    }
}
