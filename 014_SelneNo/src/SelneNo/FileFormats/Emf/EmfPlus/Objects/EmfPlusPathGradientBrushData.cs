using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Represents a brush that paints a gradient that is defined by a rectangle, ellipse, or path.
    /// </summary>
    public sealed class EmfPlusPathGradientBrushData : EmfPlusBaseBrushData
    {
        /// <summary>
        /// Data flags
        /// </summary>
        private EmfPlusBrushDataFlags brushDataFlags;
        /// <summary>
        /// Wrap mode
        /// </summary>
        private EmfPlusWrapMode wrapMode;
        /// <summary>
        /// Center color for the gradient
        /// </summary>
        private int centerArgb32Color;
        /// <summary>
        /// Coordinates for the center point of the gradient
        /// </summary>
        private PointF centerPointF;
        /// <summary>
        /// ARGB color for the surrounding points of the gradient
        /// </summary>
        private int[] surroundingArgb32Colors;
        /// <summary>
        /// Boundary data
        /// </summary>
        private EmfPlusBoundaryBase boundaryData;
        /// <summary>
        /// Optional data
        /// </summary>
        private EmfPlusPathGradientBrushOptionalData optionalData;
        /// <summary>
        /// Gets or sets the brush data flags.
        /// </summary>
        /// <value>The brush data flags.</value>
        public EmfPlusBrushDataFlags BrushDataFlags
        {
            // Stored apart from OptionalData and BoundaryData; nothing here keeps the flags in
            // step with which of those are set.
            get { return this.brushDataFlags; }
            set { this.brushDataFlags = value; }
        }
        /// <summary>
        /// Gets or sets the wrap mode.
        /// </summary>
        /// <value>The wrap mode.</value>
        public EmfPlusWrapMode WrapMode
        {
            get { return this.wrapMode; }
            set { this.wrapMode = value; }
        }
        /// <summary>
        /// Gets or sets the center argb32 color.
        /// </summary>
        /// <value>The center argb32 color.</value>
        public int CenterArgb32Color
        {
            // Packed 32-bit ARGB in a signed int, so an alpha of 0x80 or more reads back negative.
            get { return this.centerArgb32Color; }
            set { this.centerArgb32Color = value; }
        }
        /// <summary>
        /// Gets or sets the center point f.
        /// </summary>
        /// <value>The center point f.</value>
        public PointF CenterPointF
        {
            get { return this.centerPointF; }
            set { this.centerPointF = value; }
        }
        /// <summary>
        /// Gets or sets the surrounding argb32 colors.
        /// </summary>
        /// <value>The surrounding argb32 colors.</value>
        public int[] SurroundingArgb32Colors
        {
            // Stored and returned as the same array, unlike EmfPlusPalette.Argb32Entries, which
            // copies on get. Edits through either reference change the brush. Null and empty
            // arrays are accepted.
            get { return this.surroundingArgb32Colors; }
            set { this.surroundingArgb32Colors = value; }
        }
        /// <summary>
        /// Gets or sets the boundary data.
        /// </summary>
        /// <value>The boundary data.</value>
        public EmfPlusBoundaryBase BoundaryData
        {
            // Declared as the base type, so callers check the runtime subclass before using
            // boundary-specific members.
            get { return this.boundaryData; }
            set { this.boundaryData = value; }
        }
        /// <summary>
        /// Gets or sets the optional data.
        /// </summary>
        /// <value>The optional data.</value>
        public EmfPlusPathGradientBrushOptionalData OptionalData
        {
            // May be null when no optional data was set.
            get { return this.optionalData; }
            set { this.optionalData = value; }
        }
    }
}
