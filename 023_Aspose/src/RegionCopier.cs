using System;

/// <summary>
/// Represents common base class for copying pixel regions to a target.
/// </summary>
internal abstract class RegionCopier : CoverageBase
{
    /// <summary>
    /// Target that receives pixel regions.
    /// </summary>
    protected readonly ImageSource2 Target;

    /// <summary>
    /// Region covered by the pixel buffer.
    /// </summary>
    private ImageRegion referenceBounds;

    /// <summary>
    /// Pixels to apply.
    /// </summary>
    private int[] pixelBuffer;

    /// <summary>
    /// Renders pixels of the region to the specified bitmap.
    /// </summary>
    /// <param name="region">Region to render.</param>
    /// <param name="bitmap">Bitmap to apply pixels to.</param>
    /// <param name="pixels">Pixels to apply.</param>
    public abstract void RenderRegion(ImageRegion region, System.Drawing.Bitmap bitmap, int[] pixels);

    /// <summary>
    /// Initializes a new instance of the <see cref="RegionCopier"/> class.
    /// </summary>
    /// <param name="target">Target that receives pixel regions.</param>
    public RegionCopier(ImageSource2 target)
    {
        this.Target = target;
    }

    /// <summary>
    /// Returns the region covered by the pixel buffer.
    /// </summary>
    protected ImageRegion GetReferenceBounds()
    {
        return this.referenceBounds;
    }

    /// <summary>
    /// Sets the region covered by the pixel buffer.
    /// </summary>
    protected void SetReferenceBounds(ImageRegion value)
    {
        this.referenceBounds = value;
    }

    /// <summary>
    /// Returns pixels to apply.
    /// </summary>
    /// <returns>Pixels to apply.</returns>
    protected int[] GetPixelBuffer()
    {
        return this.pixelBuffer;
    }

    /// <summary>
    /// Sets pixels to apply.
    /// </summary>
    /// <value>Pixels to apply.</value>
    protected void SetPixelBuffer(int[] value)
    {
        this.pixelBuffer = value;
    }

    /// <summary>
    /// Copies the pixels of the given region to the target.
    /// </summary>
    /// <param name="value">Region to copy.</param>
    public void CopyRegion(ImageRegion value)
    {
        // When the region equals the buffer bounds, the buffer itself is handed on, so the target
        // receives the stored array rather than a copy.
        if (value.GetLeft() == this.referenceBounds.GetLeft() && value.GetTop() == this.referenceBounds.GetTop() &&
            value.GetRight() == this.referenceBounds.GetRight() && value.GetBottom() == this.referenceBounds.GetBottom())
        {
            this.Target.Apply(value, this.GetPixelBuffer());
        }
        else
        {
            int[] newPixels;
            try
            {
                // Width times height is computed in long so a too-large product ends in
                // OutOfMemoryException rather than an int wrap.
                newPixels = new int[(long)value.GetWidth() * (long)value.GetHeight()];
            }
            catch (OverflowException)
            {
                throw new OutOfMemoryException();
            }

            int[] oldPixels = this.GetPixelBuffer();
            // Assumes value lies inside referenceBounds; otherwise the source offsets fall outside
            // the buffer and Array.Copy throws.
            for (int y = value.GetTop(); y < value.GetBottom(); y++)
            {
                // Rows in the buffer are referenceBounds.GetWidth() wide. With bounds left 10, top
                // 20, width 100, and region left 15 at row y 22, the offset is 5 + 2*100 = 205.
                int srcPixelStart = value.GetLeft() - this.referenceBounds.GetLeft() + ((y - this.referenceBounds.GetTop()) * this.referenceBounds.GetWidth());
                // The new array is packed at the region's own width, so its rows start at
                // multiples of value.GetWidth().
                int dstPixelStart = (y - value.GetTop()) * value.GetWidth();
                Array.Copy(oldPixels, srcPixelStart, newPixels, dstPixelStart, value.GetWidth());
            }

            this.Target.Apply(value, newPixels);
        }
    }
}
