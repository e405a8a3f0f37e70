namespace SelneNo.ImageOptions
{
    using System;

    /// <summary>
    /// RasterizationOptions wrapper class for <see cref="SelneNo.FileFormats.Svg.SvgImage" />.
    /// </summary>
    public class SvgRasterizationOptions : VectorRasterizationOptions
    {
        private float scaleX;
        private float scaleY;

        /// <summary>
        /// Initializes a new instance of the <see cref="SvgRasterizationOptions"/> class.
        /// </summary>
        public SvgRasterizationOptions()
        {
            // Unlike the base options, SVG rasterization starts on a white background. ScaleX and
            // ScaleY start at 0, which GetAbsoluteScale treats as 1.
            this.BackgroundColor = Color.White;
        }

        /// <summary>
        /// Gets or sets the X scale factor.
        /// </summary>
        public float ScaleX
        {
            get
            {
                return this.scaleX;
            }

            set
            {
                this.scaleX = value;
            }
        }

        /// <summary>
        /// Gets or sets the Y scale factor.
        /// </summary>
        public float ScaleY
        {
            get
            {
                return this.scaleY;
            }

            set
            {
                this.scaleY = value;
            }
        }

        /// <summary>
        /// Copies the options to the object.
        /// </summary>
        /// <param name="vectorRasterizationOptions">The destination options</param>
        public override void CopyTo(VectorRasterizationOptions vectorRasterizationOptions)
        {
            // Base properties are copied for any destination; the scales are copied only when the
            // destination is also SVG options.
            base.CopyTo(vectorRasterizationOptions);
            if (vectorRasterizationOptions is SvgRasterizationOptions)
            {
                SvgRasterizationOptions svgOptions = (SvgRasterizationOptions)vectorRasterizationOptions;
                svgOptions.ScaleX = this.ScaleX;
                svgOptions.ScaleY = this.ScaleY;
            }
        }

        /// <summary>
        /// Zero means unset and maps to 1. Negative factors lose their sign, so -2 becomes 2. NaN
        /// is not handled here and passes through Math.Abs unchanged.
        /// </summary>
        internal void GetAbsoluteScale(out float x, out float y)
        {
            x = this.ScaleX == 0 ? 1 : Math.Abs(this.ScaleX);
            y = this.ScaleY == 0 ? 1 : Math.Abs(this.ScaleY);
        }
    }
}
