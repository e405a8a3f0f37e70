using System;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Every page in a <see cref="Document"/> has a physical size. 
    /// GalnoRas.Viewer can convert this physical size into a relative size which is more suitable for
    /// viewing - i.e. it could be as full width of virtual screen window to one third of it.
    /// </summary>
    /// <remarks>
    /// Use <see cref="FullSize"/>, <see cref="HalfSize"/> and <see cref="OneThird" />
    /// properties to set static instance to <see cref="Watermark.Size"/> property.
    /// </remarks>
    public class Size
    {
        /// <summary>
        /// Readonly and checked in the constructor, so every instance holds a value from 1 to 100.
        /// </summary>
        private readonly byte relativeSize;

        /// <summary>
        /// Gets relative size as a number between 1-100.
        /// </summary>
        public byte RelativeSize
        {
            get { return this.relativeSize; }
        }

        /// <summary>
        /// Gets full size (100%) <c>Size</c> object.
        /// </summary>
        public static readonly Size FullSize = new Size(100);

        /// <summary>
        /// Gets half size (50%) <c>Size</c> object.
        /// </summary>
        public static readonly Size HalfSize = new Size(50);

        /// <summary>
        /// Gets 33% size <c>Size</c> object.
        /// </summary>
        public static readonly Size OneThird = new Size(33);


        /// <summary>
        /// Represents the constructor for <c>Size</c> object.
        /// </summary>
        /// <param name="relativeSize">Relative size to be used.
        /// Value should be between 1-100.</param>
        public Size(byte relativeSize)
        {
            // A byte already rules out negatives, so only 0 and 101 to 255 need rejecting. For
            // example, Size(100) passes and Size(101) throws.
            if (relativeSize == 0 || relativeSize > 100)
            {
                throw new ArgumentOutOfRangeException("relativeSize", relativeSize, "Relative size must be a value between 1-100.");
            }

            this.relativeSize = relativeSize;
        }
    }
}
