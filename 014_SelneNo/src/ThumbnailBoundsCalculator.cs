using System;
using SelneNo;

internal sealed class ThumbnailBoundsCalculator
{
    /// <summary>
    /// Returns the sample rectangle
    /// </summary>
    /// <param name="source">Object with initial bounds</param>
    /// <returns>A single rectangle centered in the initial bounds</returns>
    public static Rectangle[] GetThumbnailBounds(IObjectWithBounds source)
    {
        Rectangle initialRect = source.Bounds;

        Rectangle[] result = new Rectangle[1];

        Rectangle sourceRect = initialRect;
        var targetRect = sourceRect;
        Size size;
        // For large images the target starts at the threshold size and becomes a dim x dim square
        // only when it fits inside both sides.
        if (RasterizerProvider.IsLargeImage(sourceRect))
        {
            targetRect.Size = RasterizerProvider.LargeImageThreshold;
            // taking a square of at least 4% of the larger side
            int maxDim = Math.Max(sourceRect.Width, sourceRect.Height);
            int dim = ClampToThreshold(maxDim);
            if (dim <= sourceRect.Width && dim <= sourceRect.Height) { targetRect.Size = new Size(dim, dim); }
        }
        else
        { // square sized rectangle assignment
            // Smaller images start with a square of the shorter side. Either side is widened only
            // when 4% of the image side exceeds the threshold width.
            int sqrSize = Math.Min(targetRect.Width, targetRect.Height);
            targetRect.Height = targetRect.Width = sqrSize;
            int prefWidth;
            // if 4% of the image width exceeds the threshold, use it as width
            if ((prefWidth = ClampToThreshold(initialRect.Width)) > RasterizerProvider.LargeImageThreshold.Width)
                targetRect.Width = prefWidth;
            // if 4% of the image height exceeds the threshold, use it as height
            if ((prefWidth = ClampToThreshold(initialRect.Height)) > RasterizerProvider.LargeImageThreshold.Width)
                targetRect.Height = prefWidth;
        }
        size = targetRect.Size;
        // center the rectangle in the image
        targetRect.X += (sourceRect.Width - size.Width) / 2;
        targetRect.Y += (sourceRect.Height - size.Height) / 2;

        result[0] = targetRect;

        return result;
    }

    /// <summary>
    /// Returns 4% of the dimension when that is at least the threshold, otherwise the threshold
    /// capped at the dimension. With a threshold of 100: 5000 gives 200, 1000 gives 100, and 60
    /// gives 60.
    /// </summary>
    private static int ClampToThreshold(int dimension)
    {
        double part = dimension * 0.04;
        int threshold = RasterizerProvider.LargeImageThreshold.Width;
        if (part >= threshold)
        {
            return (int)(dimension * 0.04);
        }

        return dimension >= threshold ? threshold : dimension;
    }
}
