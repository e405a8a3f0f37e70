using System;

namespace GalnoRas.Parser.Legacy
{
    /// <summary>
    /// Rectangle
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class Rectangle
    {
        /// <summary>
        /// Stored as origin plus size. Right and Bottom are computed from these, so the edges
        /// always match the size.
        /// </summary>
        private readonly double left;
        private readonly double top;
        private readonly double width;
        private readonly double height;

        /// <summary>
        /// Empty rectangle
        /// </summary>
        public static readonly Rectangle Empty = new Rectangle(0.0, 0.0, 0.0, 0.0);

        /// <summary>
        /// Gets the left position of <see cref="Rectangle"/>.
        /// </summary>
        public double Left { get { return left; } }

        /// <summary>
        /// Gets the top position of <see cref="Rectangle"/>.
        /// </summary>
        public double Top { get { return top; } }

        /// <summary>
        /// Gets the right position of <see cref="Rectangle"/>.
        /// </summary>
        public double Right { get { return left + width; } }

        /// <summary>
        /// Gets the bottom position of <see cref="Rectangle"/>.
        /// </summary>
        public double Bottom { get { return top + height; } }

        /// <summary>
        /// Gets the width of <see cref="Rectangle"/>.
        /// </summary>
        public double Width { get { return width; } }

        /// <summary>
        /// Gets the height of <see cref="Rectangle"/>.
        /// </summary>
        public double Height { get { return height; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="Rectangle"/> class.
        /// </summary>
        public Rectangle(double x, double y, double width, double height)
        {
            // Nothing here is checked, so a negative width or height is kept as given.
            this.left = x;
            this.top = y;
            this.width = width;
            this.height = height;
        }
    }
}
