/*
 * Fills fully transparent pixels that sit in a corner formed by labelled alpha levels, writing a
 * blended colour in place. Process scans the rectangle row by row. For each pixel, FillPixel
 * builds the alpha neighbourhood and tries the labels in order with TryFill, stopping at the first
 * fill. Source and target are the same array, so pixels filled earlier in the scan are seen by
 * later neighbourhoods.
 */
using System;
using Aspose.PSD;

/// <summary>
/// Softens the edges of labelled pixel regions by filling gaps between matching neighbours.
/// </summary>
internal sealed class PixelFiller : IPartialArgb32PixelLoader
{
    private int[] sourcePixels;
    private int[] targetPixels;
    private int pixelCount;
    private Size size;
    /// <summary>
    /// Labels are compared with alpha bytes; colors is indexed in parallel with labels and supplies
    /// the colour written for each.
    /// </summary>
    private int[] labels;
    private int[] colors;

    public PixelFiller()
    {
    }

    internal int[] GetLabels()
    {
        return this.labels;
    }

    internal void SetLabels(int[] labels)
    {
        this.labels = labels;
    }

    internal int[] GetColors()
    {
        return this.colors;
    }

    internal void SetColors(int[] colors)
    {
        this.colors = colors;
    }

    public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        this.targetPixels = pixels;
        this.sourcePixels = pixels;
        this.size = new Size(pixelsRectangle.Width, pixelsRectangle.Height);
        this.pixelCount = pixelsRectangle.Height * pixelsRectangle.Width;
        for (int y = 0; y < this.size.Height; y++)
        {
            for (int x = 0; x < this.size.Width; x++)
            {
                this.FillPixel(x, y);
            }
        }
    }

    /// <summary>
    /// Divides the sum by 2.6, not 2, so the result lies below the mean: 200 and 200 give 400 / 2.6
    /// = 153.8, rounded to 154.
    /// </summary>
    private static int ReducedAverage(int first, int second)
    {
        return (int)Math.Round((first + second) / 2.6);
    }

    private void FillPixel(int x, int y)
    {
        byte?[] neighborhood = this.GetNeighborhood(x, y);
        // Only consecutive repeats of a label are skipped; a label that reappears later in the
        // array is tried again.
        int lastLabel = -1;
        for (int i = 0; i < this.GetLabels().Length; i++)
        {
            int label = this.GetLabels()[i];
            if (lastLabel != label)
            {
                lastLabel = label;
                // Only pixels whose own alpha is zero are candidates for filling.
                if (neighborhood[5] == 0)
                {
                    int index = x + y * this.size.Width;
                    // The four orders each pair one horizontal and one vertical neighbour (right
                    // and up, left and up, right and down, left and down) as the two that must
                    // equal the label, with the opposite two as the ones that must be lower or off
                    // the image.
                    bool filled = this.TryFill(new byte?[] { neighborhood[0], neighborhood[1], neighborhood[3], neighborhood[2], neighborhood[4] }, index, i)
                        || this.TryFill(new byte?[] { neighborhood[0], neighborhood[2], neighborhood[3], neighborhood[1], neighborhood[4] }, index, i)
                        || this.TryFill(new byte?[] { neighborhood[0], neighborhood[1], neighborhood[4], neighborhood[2], neighborhood[3] }, index, i)
                        || this.TryFill(new byte?[] { neighborhood[0], neighborhood[2], neighborhood[4], neighborhood[1], neighborhood[3] }, index, i);
                    if (filled)
                    {
                        return;
                    }
                }
            }
        }
    }

    private bool TryFill(byte?[] alphas, int index, int labelIndex)
    {
        int label = this.GetLabels()[labelIndex];
        int color = this.GetColors()[labelIndex];
        bool filled = false;
        int alpha = -1;
        // Slots 1 and 2 must equal the label, and slots 3 and 4 must be lower or null, where null
        // means outside the rectangle.
        if (alphas[0].HasValue && alphas[1].HasValue && alphas[1].Value == label && alphas[2].HasValue && alphas[2].Value == label)
        {
            if ((alphas[3].HasValue && alphas[3].Value < label) || !alphas[3].HasValue)
            {
                if ((alphas[4].HasValue && alphas[4].Value < label) || !alphas[4].HasValue)
                {
                    alpha = ReducedAverage(alphas[1].Value, alphas[2].Value);
                    // The fill needs the pixel's own alpha below the derived alpha, so label 0,
                    // which derives 0, never fills.
                    filled = alphas[0].HasValue && alphas[0].Value < alpha;
                }
            }
        }

        if (filled)
        {
            // The derived alpha goes in the top byte, and the colour's low 24 bits supply the
            // rest.
            this.targetPixels[index] = (byte)alpha << 24 | (byte)(color >> 16) << 16 | (byte)(color >> 8) << 8 | (byte)color;
        }

        return filled;
    }

    private byte?[] GetNeighborhood(int x, int y)
    {
        byte?[] neighborhood = new byte?[6];
        int index = x + y * this.size.Width;
        neighborhood[5] = (byte)(this.sourcePixels[index] >> 24);
        neighborhood[0] = this.GetAlpha(index);
        neighborhood[1] = this.GetAlpha(this.GetIndex(x + 1, y));
        neighborhood[2] = this.GetAlpha(this.GetIndex(x - 1, y));
        neighborhood[3] = this.GetAlpha(this.GetIndex(x, y - 1));
        neighborhood[4] = this.GetAlpha(this.GetIndex(x, y + 1));
        return neighborhood;
    }

    private int? GetIndex(int x, int y)
    {
        int? index = null;
        // Off-image coordinates give null rather than wrapping into the neighbouring row.
        if (x >= 0 && x < this.size.Width && y >= 0 && y < this.size.Height)
        {
            index = x + y * this.size.Width;
        }

        return index;
    }

    private byte? GetAlpha(int? index)
    {
        byte? alpha = null;
        if (index.HasValue && index.Value >= 0 && index.Value < this.pixelCount)
        {
            alpha = (byte)(this.targetPixels[index.Value] >> 24);
        }

        return alpha;
    }
}
