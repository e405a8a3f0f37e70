/*
 * Defines two selection masks and the settings for feathering a mask. CircleMask answers each
 * pixel query by testing the distance from its center against its radius, so it stores no pixels.
 * Its size runs from the origin to just past the circle's right and bottom edges. Inflate and Crop
 * change the mask in place and return it. The exception is a crop that leaves the circle past the
 * new right or bottom edge, which returns an ImageBitMask built from it instead. EmptyImageMask
 * keeps only a size and selects nothing.
 */
using System;

namespace SelneNo.MagicWand.ImageMasks
{
    /// <summary>
    /// Implements methods for getting information about circle mask of selected area on image
    /// </summary>
    public class CircleMask : ImageMask
    {
        private Point center;
        private int radius;

        /// <summary>
        /// Width and Height cover from zero to the circle's last column and row, so x = 10, y = 20
        /// and radius = 5 give a 16 by 26 mask.
        /// </summary>
        public CircleMask(int x, int y, int radius)
            : base(x + radius + 1, y + radius + 1)
        {
            center = new Point(x, y);
            this.radius = radius;
        }

        public CircleMask(Point center, int radius)
            : this(center.X, center.Y, radius)
        {
        }

        public override Rectangle SelectionBounds
        {
            get
            {
                // The rectangle is clipped to the mask, at the left and top by clamping to zero
                // and at the right and bottom by the checks below.
                int x = center.X - radius < 0 ? 0 : center.X - radius;
                int y = center.Y - radius < 0 ? 0 : center.Y - radius;
                int width = center.X + radius - x + 1;
                int height = center.Y + radius - y + 1;
                if (x + width > Width)
                {
                    width = Width - x;
                }

                if (y + height > Height)
                {
                    height = Height - y;
                }

                return new Rectangle(x, y, width, height);
            }
        }

        /// <summary>
        /// Gets pixel value of the image mask at the specified coordinates.
        /// </summary>
        public override bool this[int x, int y]
        {
            get
            {
                if (x >= Width || x < 0)
                {
                    throw new ArgumentOutOfRangeException("x");
                }

                if (y >= Height || y < 0)
                {
                    throw new ArgumentOutOfRangeException("y");
                }

                // Points exactly on the circle count as selected: with radius 5, the offset (3, 4)
                // gives 25 >= 9 + 16.
                return radius * radius >= (x - center.X) * (x - center.X)
                    + (y - center.Y) * (y - center.Y);
            }
        }
        
        public override ImageMask Inflate(int size)
        {
            // Width and Height are recomputed as in the constructor, so a size set by an earlier
            // Crop is replaced, and a negative size shrinks the circle.
            this.radius += size;
            Width = center.X + radius + 1;
            Height = center.Y + radius + 1;
            return this;
        }

        public override ImageMask Crop(Rectangle rectangle)
        {
            // The center moves into the rectangle's coordinates and turns negative when the
            // rectangle starts past it.
            center.X -= rectangle.X;
            center.Y -= rectangle.Y;
            Width = rectangle.Width;
            Height = rectangle.Height;
            if (center.X + radius > Width || center.Y + radius > Height)
            {
                return ImageBitMask.FromMask(this);
            }

            return this;
        }

        public override object Clone()
        {
            // A field-by-field copy keeps the size set by Crop and the source image.
            return MemberwiseClone();
        }
    }
    
    /// <summary>
    /// Represents an image mask with no selected pixels
    /// </summary>
    public class EmptyImageMask : ImageMask
    {
        public EmptyImageMask(int width, int height)
            : base(width, height)
        {
        }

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

        public override ImageMask Crop(Rectangle rectangle)
        {
            // Only the size is taken from the rectangle, since no pixel depends on where it
            // starts.
            Width = rectangle.Width;
            Height = rectangle.Height;
            return this;
        }

        public override object Clone()
        {
            return new EmptyImageMask(Width, Height);
        }
    }

    /// <summary>
    /// Describes the settings of the feathering for image mask
    /// </summary>
    public class FeatheringSettings
    {
        private int size;
        private FeatheringMode mode;

        public FeatheringSettings()
        {
            // The defaults are a five-pixel effect in Adjusted mode.
            Size = 5;
            Mode = FeatheringMode.Adjusted;
        }

        /// <summary>
        /// Gets or sets the size of the feathering effect in pixels.
        /// </summary>
        public int Size
        {
            get { return size; }
            set { size = value; }
        }

        /// <summary>
        /// Gets or sets the feathering mode.
        /// </summary>
        public FeatheringMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }
    }
}
