using System;
using System.Drawing;

namespace Aspose.PSD
{
    /// <summary>
    /// Represents a pixels data.
    /// </summary>
    public sealed class PixelsData : ICloneable
    {
        Rectangle _bounds;
        int[] _pixels;

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the<see cref="PixelsData"/> class.
        /// </summary>
        public PixelsData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="PixelsData"/> class.
        /// </summary>
        /// <param name="pixels">The pixels.</param>
        /// <param name="bounds">The bounds.</param>
        public PixelsData(int[] pixels, Rectangle bounds)
        {
            this.Bounds = bounds;
            this.Pixels = pixels;
        }
        #endregion

        #region Internal ctors

        /// <summary>
        /// Allocates one zero-filled int per pixel, e.g. 6 for a 3x2 rectangle; the rectangle's
        /// position does not affect the size.
        /// </summary>
        internal PixelsData(Rectangle bounds) : this(new int[bounds.Width*bounds.Height], bounds)
        {
            
        }

        /// <summary>
        /// The bounds start at the origin.
        /// </summary>
        internal PixelsData(Size bounds) : this(new int[bounds.Width * bounds.Height], new Rectangle(Point.Empty, bounds))
        {

        }

        #endregion

        /// <summary>
        /// Pixel data bounds.
        /// </summary>
        public Rectangle Bounds
        {
            get { return _bounds; }
            set { _bounds = value; }
        }
        
        /// <summary>
        /// Gets or sets the pixels.
        /// </summary>
        /// <value>
        /// The pixels.
        /// </value>
        public int[] Pixels
        {
            get { return _pixels; }
            // Keeps the caller's array itself, so later changes to it show through. Its length is
            // not checked against Bounds.
            set { _pixels = value; }
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            var pixelsData = new int[Pixels.Length];
            // BlockCopy counts bytes, four per int, so 50 pixels copy 200 bytes. Pixels must be
            // set first; the parameterless constructor leaves it null.
            Buffer.BlockCopy(Pixels, 0, pixelsData, 0, Pixels.Length*4);
            
            return new PixelsData(pixelsData, Bounds);
        }

        internal PixelsData CloneData()
        {
            return (PixelsData) Clone();
        }

        internal IRasterImageArgb32PixelLoader CreateArgb32Loader()
        {
            return new PixelsDataArgb32Loader(this);
        }

        internal IRasterImageArgb64PixelLoader CreateLoader()
        {
            return new PixelsData64Loader(this);
        }
    }
}
