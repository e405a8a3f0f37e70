/// <summary>
/// Applies one adjustment factor to the pixels inside the given bounds, block by block. When
/// processing finishes, it applies the same factor to the palette, so indexed images change along
/// with direct pixels.
/// </summary>
internal sealed class ColorAdjustOperation : PartialRasterProcessor
    {
        private readonly float adjustmentFactor;

        public ColorAdjustOperation(SelneNo.RasterImage image, SelneNo.Rectangle bounds, float factor) : base(image, bounds) => this.adjustmentFactor = factor;

        protected override void ProcessPixels(ValueFactory<System.Collections.Generic.IEnumerable<BoundedIndices>> source)
        {
            foreach (BoundedIndices indices in source.Invoke())
            {
                PixelEffects.ApplyAdjustment(indices.GetIndices(), this.adjustmentFactor);
            }
        }

        /// <summary>
        /// The palette entries are adjusted as an array and then set back as a new ColorPalette.
        /// Images with no palette skip this step.
        /// </summary>
        protected override void OnComplete()
        {
            SelneNo.IColorPalette palette = this.GetRasterImage().GetPalette();
            if (palette != null)
            {
                int[] entries = palette.Argb32Entries;
                PixelEffects.ApplyAdjustment(entries, this.adjustmentFactor);
                this.GetRasterImage().SetPalette(new SelneNo.ColorPalette(entries));
            }
        }
    }
