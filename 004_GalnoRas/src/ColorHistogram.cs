using System;
using SelneNo;

/// <summary>
/// Perceptional hash image is based on image colors
/// </summary>
internal sealed class ColorHistogram
{
    #region Services

    /// <summary>
    /// Image colors
    /// </summary>
    readonly double[,] colorRates;

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorHistogram"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="colors">The colors.</param>
    internal ColorHistogram(RasterImage image, byte colors)
    {
        // Bucket width per channel. For example, colors = 16 gives coef = 15, so value 255 maps to
        // 17 and is clamped to 15. colors = 0 throws DivideByZeroException.
        int coef = 255 / colors;
        this.colorRates = new double[3, colors];
        SelneNo.Color[] pixels = image.LoadPixels(image.Bounds);
        for (int i = 0; i < pixels.Length; i++)
        {
            SelneNo.Color color = pixels[i];
            this.colorRates[0, PixelIndexValidator(color.R / coef, colors)] += 1; // Red
            this.colorRates[1, PixelIndexValidator(color.G / coef, colors)] += 1; // Green
            this.colorRates[2, PixelIndexValidator(color.B / coef, colors)] += 1; // Blue
        }
        // Counts become fractions of the pixel count, so each channel's buckets sum to 1. An image
        // with no pixels gives NaN rates.
        int pixelsCount = pixels.Length;
        for (int rgb = 0; rgb < 3; rgb++)
            for (int i = 0; i < colors; i++)
                this.colorRates[rgb, i] /= pixelsCount;
    }

    /// <summary>
    /// Check how similar Perceptual hashes are
    /// </summary>
    /// <returns>Similarity rate from 0 to 1</returns>
    internal double Similarity(ColorHistogram perceptualHash)
    {
        int numberOfColors = this.colorRates.GetLength(1);
        int checkNumberOfColors = perceptualHash.colorRates.GetLength(1);
        // Histograms are only comparable when they use the same bucket count.
        if (numberOfColors != checkNumberOfColors)
            throw new System.InvalidOperationException();
        double result = 0;
        for (int rgb = 0; rgb < 3; rgb++)
            for (int i = 0; i < numberOfColors; i++)
                result += Math.Min(this.colorRates[rgb, i], perceptualHash.colorRates[rgb, i]);
        // Histogram intersection: each channel's sum of minimums lies in 0..1, and averaging the
        // three keeps that range. Identical histograms give 1.
        return result / 3;
    }

    /// <summary>
    /// Checks if the pixel index is out of bounds
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="length">The length.</param>
    /// <returns>The modified index</returns>
    private static int PixelIndexValidator(int index, int length)
    {
        // Clamps indices above the last bucket, which happens when 255 is not a multiple of the
        // bucket count.
        if (index >= length)
            return length - 1;
        return index;
    }

    #endregion
}
