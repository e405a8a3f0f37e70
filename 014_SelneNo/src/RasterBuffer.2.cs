/*
 * Holds a pixel int array together with its rectangle for a source raster image. Load sets both at
 * once and requires the array length to equal Width × Height, so the pair always matches after
 * Load. Before Load, Pixels returns null and Bounds returns the default rectangle.
 */
using System;
using SelneNo;

internal sealed partial class RasterBuffer
{
    private readonly RasterImage sourceImage;
    private int[] gradientDataColors;
    private Rectangle gradientRect;

    public RasterBuffer(RasterImage sourceImage)
    {
        this.sourceImage = sourceImage;
    }

    public RasterImage Source()
    {
        return sourceImage;
    }

    public int[] Pixels()
    {
        return gradientDataColors;
    }

    private void SetPixels(int[] value)
    {
        this.gradientDataColors = value;
    }

    public Rectangle Bounds()
    {
        return gradientRect;
    }

    private void SetBounds(Rectangle value)
    {
        this.gradientRect = value;
    }

    public void Load(int[] gradientDataColors, Rectangle gradientDataRectangle)
    {
        // For a 4 by 3 rectangle the array must hold exactly 12 values. A null array throws
        // NullReferenceException.
        if (gradientDataColors.Length != gradientDataRectangle.Width * gradientDataRectangle.Height)
            throw new ArgumentOutOfRangeException(nameof(gradientDataColors));

        this.SetPixels(gradientDataColors);
        this.SetBounds(gradientDataRectangle);
    }
}
