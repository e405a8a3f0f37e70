using System;

namespace SelneNo.MagicWand.ImageMasks
{
    /// <summary>
    /// Represents rectangular mask.
    /// </summary>
    public class RectangleMask : ImageMask
    {
        /// <summary>
        /// Stored in the mask's own coordinates. Crop shifts it and clips it, and Inflate grows it.
        /// Both change this instance in place.
        /// </summary>
        private Rectangle _maskRectangle;

        public RectangleMask(int x, int y, int width, int height):
            base(x + width, y + height)
        {
            this._maskRectangle = new Rectangle(x, y, width, height);
        }
        
        /// <summary>
        /// Width and Height are taken from the rectangle's Right and Bottom, so the mask always
        /// starts at the origin.
        /// </summary>
        public RectangleMask(Rectangle selectedArea) : base(selectedArea.Right, selectedArea.Bottom) => 
            this._maskRectangle = selectedArea;

        /// <summary>
        /// Gets selection area bounds.
        /// </summary>
        /// <value>
        /// Bounds.
        /// </value>
        public override Rectangle SelectionBounds => new Rectangle(
            this._maskRectangle.X < 0 ? 0 : this._maskRectangle.X,
            this._maskRectangle.Y < 0 ? 0 : this._maskRectangle.Y,
            this._maskRectangle.Right - (this._maskRectangle.X < 0 ? 0 : this._maskRectangle.X),
            this._maskRectangle.Bottom - (this._maskRectangle.Y < 0 ? 0 : this._maskRectangle.Y));
        
        /// <summary>
        /// Gets a value indicating whether pixel at (x, y) is selected.
        /// </summary>
        /// <param name="x">x.</param>
        /// <param name="y">y.</param>
        /// <value>
        /// True if selected.
        /// </value>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// x.
        /// or
        /// y.
        /// </exception>
        public override bool this[int x, int y]
        {
            // Coordinates are checked against Width and Height first. Points outside the mask
            // throw, while points inside the mask but outside the rectangle return false.
            get
            {
                if (x >= this.Width || x < 0) throw new ArgumentOutOfRangeException(nameof(x));
                if (y >= this.Height || y < 0) throw new ArgumentOutOfRangeException(nameof(y));
                
                // Half-open test: Left and Top are inclusive, and Right and Bottom are exclusive.
                return x < this._maskRectangle.Right && y < this._maskRectangle.Bottom 
                                                     && x >= this._maskRectangle.Left && y >= this._maskRectangle.Top;
            }
        }

        /// <summary>
        /// Inflates the specified mask by the specified size.
        /// </summary>
        /// <param name="size">The size.</param>
        /// <returns>Inflated mask.</returns>
        public override ImageMask Inflate(int size)
        {
            // Changes this instance, and the returned value is the same object. Width and Height
            // are then reset to follow the grown rectangle's Right and Bottom.
            this._maskRectangle.Inflate(size, size);
            this.Width = this._maskRectangle.Right;
            this.Height = this._maskRectangle.Bottom;
            
            return this;
        }

        /// <summary>
        /// Crops the specified mask by the specified rectangle.
        /// </summary>
        /// <param name="rectangle">The rectangle.</param>
        /// <returns>Cropped mask.</returns>
        public override ImageMask Crop(Rectangle rectangle)
        {
            // Moves the rectangle into the crop's coordinates. For example, a rectangle at (10,10)
            // cropped from origin (5,5) lands at (5,5).
            this._maskRectangle.X -= rectangle.X;
            this._maskRectangle.Y -= rectangle.Y;
            this.Width = rectangle.Width;
            this.Height = rectangle.Height;
            // Clipping to the new size keeps the rectangle within the range the indexer accepts.
            this._maskRectangle.Intersect(new Rectangle(0, 0, this.Width, this.Height));
            
            return this;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>Copy.</returns>
        public override object Clone() => new RectangleMask(this._maskRectangle) { Source = this.Source };
    }
}
