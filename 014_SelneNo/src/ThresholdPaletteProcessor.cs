/*
 * Turns pixels black or white by luminance. Each block of pixel values, and at the end the image's
 * palette if dmrm returns one, is rewritten in place by ApplyThreshold.
 */
using System.Collections.Generic;
using SelneNo;

internal class ThresholdPaletteProcessor : PartialRasterProcessor {
    private byte threshold;

    public ThresholdPaletteProcessor(
        RasterImage image,
        Rectangle rectangle,
        byte threshold)
      : base(image, rectangle) {
        this.SetThreshold(threshold);
    }

    protected byte GetThreshold() {
        return this.threshold;
    }

    protected void SetThreshold(byte value) {
        this.threshold = value;
    }

    protected override void ProcessPixels(ValueFactory<IEnumerable<BoundedIndices>> pixelValues) {
        foreach (BoundedIndices indices in pixelValues.Invoke())
            ApplyThreshold(indices.GetIndices(), this.GetThreshold());
    }

    protected override void OnComplete() {
        IColorPalette rawPalette = this.GetRasterImage().dmrm();
        if (rawPalette == null)
            return;
        int[] argb32Entries = rawPalette.Argb32Entries;
        ApplyThreshold(argb32Entries, this.GetThreshold());
        this.GetRasterImage().dmrn(new ColorPalette(argb32Entries));
    }

    private static void ApplyThreshold(int[] pixels, byte threshold) {
        int length = pixels.Length;
        for (int index = 0; index < length; ++index) {
            int num = pixels[index];
            // Weights of 0.2126, 0.7152 and 0.0722 give a luminance that is truncated to int. At
            // or below the threshold the RGB bits are cleared and alpha is kept; above it they are
            // all set. 0xFF808080 gives 128, so a threshold of 128 yields 0xFF000000 and 127
            // yields 0xFFFFFFFF.
            pixels[index] = (int) (0.2126 * (num >> 16 & 255) + 0.7152 * (num >> 8 & 255) + 0.0722 * (num & 255)) <= threshold ? num & -16777216 : num | 16777215;
        }
    }
}
