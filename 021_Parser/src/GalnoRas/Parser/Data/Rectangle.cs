namespace GalnoRas.Parser.Data
{
    /// <summary>
    /// Represents rectangle area.
    /// </summary>
    public sealed class Rectangle
    {
        /// <summary>
        /// Initializes rectangle if <see cref="T:GalnoRas.Parser.Data.Rectangle" />.
        /// </summary>
        /// <param name="left">Left.</param>
        /// <param name="top">Top.</param>
        /// <param name="right">Right.</param>
        /// <param name="bottom">Bottom.</param>
        public Rectangle(double left, double top, double right, double bottom)
        {
            // Edges are converted to a position plus a size, so Right and Bottom are recomputed as
            // Left + Width and Top + Height. Example: (10, 20, 50, 80) gives position 10; 20 and
            // size 40; 60.
            this.Position = new Point(left, top);
            // Size rejects negative values, so right < left or bottom < top makes this constructor
            // throw ArgumentOutOfRangeException from Size, naming width or height rather than
            // right or bottom.
            this.Size = new Size(right - left, bottom - top);
        }

        /// <summary>
        /// Initializes rectangle if <see cref="T:GalnoRas.Parser.Data.Rectangle" />.
        /// </summary>
        /// <param name="position">Position.</param>
        /// <param name="size">Size.</param>
        public Rectangle(Point position, Size size)
        {
            // Left, Top, Right and Bottom read through Position and Size with no null check, so
            // both are required here.
            if (position == null)
                throw new System.ArgumentNullException("position");
            if (size == null)
                throw new System.ArgumentNullException("size");
            this.Position = position;
            this.Size = size;
        }

        /// <summary>
        /// Gets the left position of the rectangle.
        /// </summary>
        public double Left { get { return this.Position.X; } }

        /// <summary>
        /// Gets the top position of the rectangle.
        /// </summary>
        public double Top { get { return this.Position.Y; } }

        /// <summary>
        /// Gets the right position of the rectangle.
        /// </summary>
        public double Right { get { return this.Position.X + this.Size.Width; } }

        /// <summary>
        /// Gets the bottom position of the rectangle.
        /// </summary>
        public double Bottom { get { return this.Position.Y + this.Size.Height; } }

        /// <summary>
        /// Gets the position.
        /// </summary>
        public Point Position { get; private set; }

        /// <summary>
        /// Gets the size.
        /// </summary>
        public Size Size { get; private set; }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Position is formatted with the current culture, while Size's own ToString always
            // uses the invariant culture.
            return string.Format("{0}; {1}", this.Position, this.Size);
        }
    }
}
