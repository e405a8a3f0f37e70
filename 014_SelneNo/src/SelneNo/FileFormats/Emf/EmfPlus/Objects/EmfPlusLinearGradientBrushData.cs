using System;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Represents a brush that paints a linear gradient defined by two colors, points or rectangle.
    /// </summary>
    public sealed class EmfPlusLinearGradientBrushData : EmfPlusBaseBrushData
	{
        /// <summary>
        /// Flags
        /// </summary>
        private EmfPlusBrushDataFlags brushDataFlags;
        /// <summary>
        /// ARGB color for the end point of the gradient
        /// </summary>
        private int endArgb32Color;
        /// <summary>
        /// Optional data
        /// </summary>
        private EmfPlusLinearGradientBrushOptionalData optionalData;
        /// <summary>
        /// Rectangle used for the gradient
        /// </summary>
        private	RectangleF rectF;
        /// <summary>
        /// ARGB color for the start point of the gradient
        /// </summary>
        private int startArgb32Color;
        /// <summary>
        /// Wrap mode
        /// </summary>
        private EmfPlusWrapMode wrapMode;
        /// <summary>
        /// Gets or sets the brush data flags.
        /// </summary>
        /// <value>The brush data flags.</value>
        public EmfPlusBrushDataFlags BrushDataFlags
        {
            // Stored apart from OptionalData; nothing here keeps the flags consistent with whether
            // OptionalData is set.
            get { return this.brushDataFlags; }
            set { this.brushDataFlags = value; }
        }
        /// <summary>
        /// Gets or sets the end argb32 color.
        /// </summary>
        /// <value>The end argb32 color.</value>
        public int EndArgb32Color
        {
            // Packed 32-bit ARGB in a signed int, like StartArgb32Color, so an alpha of 0x80 or
            // more makes it negative.
            get { return this.endArgb32Color; }
            set { this.endArgb32Color = value; }
        }
        /// <summary>
        /// Gets or sets the optional data.
        /// </summary>
        /// <value>The optional data.</value>
        public EmfPlusLinearGradientBrushOptionalData OptionalData
        {
            // May be null. The blend helpers on the optional data return null when no blend
            // pattern is set.
            get { return this.optionalData; }
            set { this.optionalData = value; }
        }
        /// <summary>
        /// Gets or sets the rect f.
        /// </summary>
        /// <value>The rect f.</value>
		public RectangleF RectF
		{
			// The gradient rectangle is stored as given; an empty or zero-size rectangle is not
			// rejected here.
			get { return this.rectF; }
			set { this.rectF = value; }
		}
        /// <summary>
        /// Gets or sets the start argb32 color.
        /// </summary>
        /// <value>The start argb32 color.</value>
        public int StartArgb32Color
        {
            get { return this.startArgb32Color; }
            set { this.startArgb32Color = value; }
        }
        /// <summary>
        /// Gets or sets the wrap mode.
        /// </summary>
        /// <value>The wrap mode.</value>
        public EmfPlusWrapMode WrapMode
        {
            // Stored as given, with no check against the brush data flags.
            get { return this.wrapMode; }
            set { this.wrapMode = value; }
        }
	}
}
