using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.Emf.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Represents a brush that paints a hatch pattern
    /// </summary>
    public sealed class EmfPlusHatchBrushData : EmfPlusBaseBrushData
    {
        /// <summary>
        /// Red, green, blue, and alpha components of the back color of the hatch pattern.
        /// </summary>
        private int backArgb32Color;
        /// <summary>
        /// Red, green, blue, and alpha components of the front color of the hatch pattern.
        /// </summary>
        private int foreArgb32Color;
        /// <summary>
        /// Hatch pattern to be painted by this brush.
        /// </summary>
        private EmfPlusHatchStyle hatchStyle;
        /// <summary>
        /// Gets or sets the color of the back argb32.
        /// </summary>
        /// <value>The color of the back argb32.</value>
        public int BackArgb32Color
        {
            // Packed 32-bit ARGB held in a signed int, so any colour with an alpha of 0x80 or more
            // reads back negative. Treat it as raw bits, not as a number.
            get
            {
                return this.backArgb32Color;
            }
            set
            {
                this.backArgb32Color = value;
            }
        }
        /// <summary>
        /// Gets or sets the color of the fore argb32.
        /// </summary>
        /// <value>The color of the fore argb32.</value>
        public int ForeArgb32Color
        {
            // Same packing as BackArgb32Color; no conversion or validation happens on get or set.
            get
            {
                return this.foreArgb32Color;
            }
            set
            {
                this.foreArgb32Color = value;
            }
        }
        /// <summary>
        /// Gets or sets the hatch style.
        /// </summary>
        /// <value>The hatch style.</value>
        public EmfPlusHatchStyle HatchStyle
        {
            // Stored as given; an undefined enum value is not rejected here.
            get
            {
                return this.hatchStyle;
            }
            set
            {
                this.hatchStyle = value;
            }
        }
    }
}
