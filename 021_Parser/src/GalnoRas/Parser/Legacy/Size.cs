using System;

namespace GalnoRas.Parser.Legacy
{
    /// <summary>
    /// Size
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class Size
    {
        /// <summary>
        /// Readonly and never negative, because the constructor checks both values.
        /// </summary>
        private readonly double width;
        private readonly double height;

        /// <summary>
        /// Empty size
        /// </summary>
        public static readonly Size Empty = new Size(0, 0);

        /// <summary>
        /// Gets the width of <see cref="Size"/>.
        /// </summary>
        public double Width
        {
            get { return width; }
        }

        /// <summary>
        /// Gets the height of <see cref="Size"/>.
        /// </summary>
        public double Height
        {
            get { return height; }
        }

        /// <summary>
        /// Size constructor
        /// </summary>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        public Size(double width, double height)
        {
            // Zero is accepted, which is what Empty uses; only negative values throw.
            if (width < 0)
                throw new ArgumentOutOfRangeException("width");
            if (height < 0)
                throw new ArgumentOutOfRangeException("height");

            this.width = width;
            this.height = height;
        }
    }
}
