using System;
using SelneNo;

/// <summary>
/// Holds the pixels and bounds read from a raster image.
/// </summary>
internal sealed class ImageBuffer
{
    private readonly RasterImage sourceImage;
    private int[] pixels;
    private Rectangle bounds;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageBuffer"/> class.
    /// </summary>
    /// <param name="sourceImage">The source image.</param>
    public ImageBuffer(RasterImage sourceImage)
    {
        this.sourceImage = sourceImage;
    }

    /// <summary>
    /// Gets the source image.
    /// </summary>
    /// <returns>The source image.</returns>
    public RasterImage GetSourceImage()
    {
        return this.sourceImage;
    }

    /// <summary>
    /// Gets the pixels.
    /// </summary>
    /// <returns>The pixels.</returns>
    public int[] GetPixels()
    {
        // Returns the stored array itself; it is null until Assign succeeds.
        return this.pixels;
    }

    private void SetPixels(int[] value)
    {
        this.pixels = value;
    }

    /// <summary>
    /// Gets the bounds.
    /// </summary>
    /// <returns>The bounds.</returns>
    public Rectangle GetBounds()
    {
        return this.bounds;
    }

    private void SetBounds(Rectangle value)
    {
        this.bounds = value;
    }

    /// <summary>
    /// Assigns the pixels and their bounds.
    /// </summary>
    /// <param name="pixels">The pixels.</param>
    /// <param name="bounds">The bounds.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">The pixel count does not match the bounds.</exception>
    public void Assign(int[] pixels, Rectangle bounds)
    {
        // The array must hold exactly one value per pixel of the bounds. For example, 4 x 3 bounds
        // need 12 entries, and zero-sized bounds accept only an empty array.
        if (pixels.Length != bounds.Width * bounds.Height)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312525649));
        }

        // Nothing is stored until the length check passes, so a rejected call keeps the previous
        // pixels and bounds.
        this.SetPixels(pixels);
        this.SetBounds(bounds);
    }
}
