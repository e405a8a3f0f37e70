/*
 * Represents a filled circular selection as an ImageMask and tests each pixel by its distance from
 * the centre rather than storing pixels. Inflate grows the circle in place. Crop shifts the centre
 * into the crop's coordinates and converts the mask to a bitmap with ImageBitMask.FromMask when
 * the circle overruns the new size.
 */
using SelneNo;
using System;

namespace SelneNo.MagicWand.ImageMasks;

public partial class CircleMask : ImageMask
{
    private Point center;

    private int radius;

    /// <summary>
    /// The mask reaches just far enough to hold the circle's right and bottom edges: centre (10,5)
    /// with radius 3 gives a 14 by 9 mask.
    /// </summary>
    public CircleMask(int x, int y, int radius) : base(x + radius + 1, y + radius + 1)
    {
        center = new Point(x, y);
        this.radius = radius;
    }

    public override Rectangle SelectionBounds
    {
        get
        {
            // The left and top edges clamp at zero, and the width and height are then trimmed to
            // the mask. For example, centre (2,2) with radius 5 starts at 0 and spans 8.
            int num = ((center.X - radius >= 0) ? (center.X - radius) : 0);
            int num2 = ((center.Y - radius >= 0) ? (center.Y - radius) : 0);
            int num3 = center.X + radius - num + 1;
            int num4 = center.Y + radius - num2 + 1;
            if (num + num3 > Width)
            {
                num3 = Width - num;
            }

            if (num2 + num4 > Height)
            {
                num4 = Height - num2;
            }

            return new Rectangle(num, num2, num3, num4);
        }
    }

    public override bool this[int x, int y]
    {
        get
        {
            if (x >= Width || x < 0)
            {
                throw new ArgumentOutOfRangeException("x or/and y");
            }

            if (y >= Height || y < 0)
            {
                throw new ArgumentOutOfRangeException("y");
            }

            // Comparing squared distances avoids a square root, and the inclusive test selects
            // points exactly on the radius.
            return radius * radius >= (x - center.X) * (x - center.X) + (y - center.Y) * (y - center.Y);
        }
    }

    public override ImageMask Inflate(int size)
    {
        // This mutates and returns the same instance, recomputing the size the way the constructor
        // does.
        radius += size;
        Width = center.X + radius + 1;
        Height = center.Y + radius + 1;
        return this;
    }

    public override ImageMask Crop(Rectangle rectangle)
    {
        center.X -= rectangle.X;
        center.Y -= rectangle.Y;
        Width = rectangle.Width;
        Height = rectangle.Height;
        // When the shifted circle reaches past the new right or bottom edge, it is converted into
        // a bitmap mask.
        if (center.X + radius > Width || center.Y + radius > Height)
        {
            return ImageBitMask.FromMask(this);
        }

        return this;
    }

    public override object Clone()
    {
        return MemberwiseClone();
    }
}
