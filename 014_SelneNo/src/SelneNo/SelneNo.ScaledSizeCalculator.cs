namespace SelneNo
{
    /// <summary>
    /// Measures a glyph advance scaled by the vertical scale of the current matrix.
    /// </summary>
    internal sealed class ScaledSizeCalculator : CanvasResizer
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ScaledSizeCalculator"/> class.
        /// </summary>
        /// <param name="context">The load context.</param>
        public ScaledSizeCalculator(LoadContext2 context) : base(context)
        {
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// The advance is divided by the matrix's vertical scale, so drawing it through the matrix
        /// gives the glyph's advance back; a zero scale gives infinity.
        /// </summary>
        protected override SizeF MeasureShape(int ascii, GlyphRunBounds context)
        {
            var size = default(SizeF);
            var conv = AffineMatrixUtils.GetScaleY(matrix);
            float inch = 1 / conv;
            float dpi = this.GetTargetRenderer().bwyy(ascii) * inch;

            // The result goes in Height when the scale equals matrix.dqoc, otherwise in Width; the
            // other dimension stays 0.
            if (conv == matrix.dqoc)
            {
                size.Height = dpi;
            }
            else
            {
                size.Width = dpi;
            }

            return size;
        }
        #endregion
    }
}
