/*
 * Holds SVG rasterization settings: a white default background plus X and Y scale factors, which
 * CopyTo passes on and GetAbsoluteScales turns into positive multipliers.
 */
namespace SelneNo.ImageOptions
{
    using System;

    public class SvgRasterizationOptions : VectorRasterizationOptions
    {
        private float scaleX;

        private float scaleY = 0;

        public SvgRasterizationOptions()
        {
            this.BackgroundColor = Color.White;
        }

        public float ScaleX
        {
            get => this.scaleX;
            set => this.scaleX = value;
        }

        public float ScaleY
        {
            get => this.scaleY;
            set => this.scaleY = value;
        }

        public override void CopyTo(VectorRasterizationOptions vectorRasterizationOptions)
        {
            base.CopyTo(vectorRasterizationOptions);
            // Scales are copied only when the target is also SVG options; base settings are copied
            // for any target.
            var opt = vectorRasterizationOptions as SvgRasterizationOptions;
            if (opt != null)
            {
                opt.ScaleX = this.ScaleX;
                opt.ScaleY = this.ScaleY;
            }
        }

        internal void GetAbsoluteScales(out float xScale, out float yScale)
        {
            // Zero means unset and yields 1; negatives lose their sign, so -2 gives 2.
            xScale = this.ScaleX != 0 ? Math.Abs(this.ScaleX) : 1;
            yScale = this.ScaleY != 0 ? Math.Abs(this.ScaleY) : 1;
        }
    }
}
