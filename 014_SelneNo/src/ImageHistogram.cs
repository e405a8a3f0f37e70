/*
 * Builds five 256-bin histograms over an image region: row 0 counts a weighted brightness, rows 1
 * to 3 red, green and blue, and row 4 alpha. After a row's pixels are counted, that row's length
 * is added to the pixel total.
 */
using SelneNo;

/// <summary>
/// Computes an image's pixel value statistics.
/// </summary>
internal sealed class ImageHistogram : PartialRasterProcessor
{
    private int[,] bins; // statistics
    private int pixelCount;  // total pixels

    public ImageHistogram(RasterImage image) : this(image, image.Bounds)
    {
    }

    public ImageHistogram(RasterImage image, Rectangle bounds) : base(image, bounds) => SetBins(new int[5, 256]);

    public int[,] GetBins() => bins;

    private void SetBins(int[,] value) => bins = value;

    public int GetPixelCount() => pixelCount;

    private void SetPixelCount(int value) => pixelCount = value;

    protected override bool NeedsSplitting() => true;

    protected override bool ShouldSkipSave() => true;

    protected override void ProcessPixels(ValueFactory<System.Collections.Generic.IEnumerable<BoundedIndices>> factory) => Accumulate(factory.Invoke());

    private void Accumulate(System.Collections.Generic.IEnumerable<BoundedIndices> rows)
    {
        foreach (var row in rows)
        {
            foreach (var pixel in row.GetIndices())
            {
                int alpha, r, g, b;
                unchecked
                {
                    // Pixels are packed alpha, red, green, blue from the high byte down; the right
                    // shift keeps the sign, so the 0xff mask is what keeps each value in 0..255.
                    alpha = (pixel >> 24) & 0xff;
                    r = (pixel >> 16) & 0xff;
                    g = (pixel >> 8) & 0xff;
                    b = pixel & 0xff;
                }

                // The weights sum to 1, so the result stays in 0..255; r=255, g=0, b=0 gives
                // (int)54.2 = 54.
                var bri = (int)((0.2126 * r) + (0.7152 * g) + (0.0722 * b));
                GetBins()[0, bri]++;
                GetBins()[1, r]++;
                GetBins()[2, g]++;
                GetBins()[3, b]++;
                GetBins()[4, alpha]++;
            }

            SetPixelCount(GetPixelCount() + row.GetIndices().Length);
        }
    }
}
