using System;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Watermark options
    /// </summary>
    [Serializable]
    [ComVisibleAttribute(false)]
    public abstract class WatermarkOptions : ValueObject, ICloneable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WatermarkOptions"/> class.
        /// </summary>
        protected WatermarkOptions()
        {
            // Transparency starts at 0.5, midway in its 0 to 1 range. Width and Height start at
            // 250, while Top, Left and RotationAngle stay 0.
            Transparency = 0.5;
            Width = 250;
            Height = 250;
        }

        /// <summary>
        /// Gets or sets the watermark width
        /// </summary>
        /// <value>
        /// Watermark width
        /// </value>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the watermark height
        /// </summary>
        /// <value>
        /// Watermark height
        /// </value>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the top location
        /// </summary>
        /// <value>
        /// The top location
        /// </value>
        public int Top { get; set; }

        /// <summary>
        /// Gets or sets the left location
        /// </summary>
        /// <value>
        /// The left location
        /// </value>
        public int Left { get; set; }

        /// <summary>
        /// Gets or sets the rotation angle
        /// </summary>
        /// <value>
        /// The rotation angle
        /// </value>
        public int RotationAngle { get; set; }

        /// <summary>
        /// Gets or sets the opacity from 0 to 1
        /// </summary>
        /// <value>
        /// The opacity value
        /// </value>
        public double Transparency { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to add A background
        /// </summary>
        /// <value>
        ///   <c>true</c> if background is added; otherwise, <c>false</c>.
        /// </value>
        public bool Background { get; set; }

        /// <summary>
        /// Gets or sets whether to auto align the watermark
        /// </summary>
        /// <value>
        ///   <c>true</c> if auto align the watermark; otherwise, <c>false</c>.
        /// </value>
        public bool AutoAlign { get; set; }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public object Clone()
        {
            // This is a shallow copy of the runtime type. Cloning a WatermarkTextOptions returns a
            // WatermarkTextOptions that shares the same WatermarkFont instance, so changing that
            // font through the clone also changes the original.
            return this.MemberwiseClone();
        }
    }
}
