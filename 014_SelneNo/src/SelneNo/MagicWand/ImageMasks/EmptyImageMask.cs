/*
 * A mask that selects nothing: its bounds are an empty rectangle at the origin, and every in-range
 * lookup returns false.
 */
using SelneNo;

using System;

namespace SelneNo.MagicWand.ImageMasks;

public partial class EmptyImageMask : ImageMask
{
    public override Rectangle SelectionBounds
    {
        get
        {
            return new Rectangle(0, 0, 0, 0);
        }
    }

    public override bool this[int x, int y]
    {
        get
        {
            // Out-of-range coordinates still throw, so callers must stay within Width and Height.
            if (x >= Width || x < 0)
            {
                throw new ArgumentOutOfRangeException("x");
            }

            if (y >= Height || y < 0)
            {
                throw new ArgumentOutOfRangeException("y");
            }

            return false;
        }
    }

    public override ImageMask Inflate(int size)
    {
        return this;
    }

    /// <summary>
    /// Only the rectangle's size is kept, since there is no content to shift.
    /// </summary>
    public override ImageMask Crop(Rectangle rectangle)
    {
        Width = rectangle.Width;
        Height = rectangle.Height;
        return this;
    }

    /// <summary>
    /// Clone returns a new instance of the same size.
    /// </summary>
    public override object Clone()
    {
        return new EmptyImageMask(Width, Height);
    }
}
