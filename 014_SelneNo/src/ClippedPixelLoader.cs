using System;
using SelneNo;

/// <summary>
/// Loads viewport of the image.
/// </summary>
[Label]
internal sealed class ClippedPixelLoader : IPartialArgb32PixelLoader
{
    /// <summary>
    /// Only the loader field is readonly; the viewport stays empty when the one-argument
    /// constructor is used.
    /// </summary>
    private readonly PsdImageBase loader;
    private Rectangle viewport;
    /// <summary>
    /// Initializes a new instance of the <see cref="ClippedPixelLoader"/> class.
    /// </summary>
    /// <param name="loader">The image pixel loader.</param>
    /// <param name="viewport">The area of image to load.</param>
    public ClippedPixelLoader(PsdImageBase loader, Rectangle viewport)
    {
        this.loader = loader;
        this.viewport = viewport;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ClippedPixelLoader"/> class.
    /// </summary>
    /// <param name="loader">The image pixel loader.</param>
    public ClippedPixelLoader(PsdImageBase loader)
    {
        // With no viewport given, the viewport stays empty and Process always reads the full
        // source rectangle.
        this.loader = loader;
    }

    /// <summary>
    /// Save 32-bit ARGB data.
    /// ARGB pixels locate left-to-right, top-to-bottom.
    /// </summary>
    /// <param name="sourceRectangle">Source rectangle</param>
    /// <param name="sourceArgb32Pixels">Source pixels</param>
    /// <param name="destPoint">Destination rectangle left-top corner to save pixel at.</param>
    /// <param name="virtualBoundsRectangle">Virtual target bounds.</param>
    public void Process(Rectangle sourceRectangle, int[] sourceArgb32Pixels, Point destPoint, Point virtualBoundsRectangle)
    {

        // Clipping applies only when a viewport is set and it is narrower and shorter than the
        // source; otherwise the whole rectangle is read directly.
        if (!viewport.IsEmpty && viewport.Width < sourceRectangle.Width && viewport.Height < sourceRectangle.Height)
        {
            try
            {
                // Only the overlap of the source and the viewport is read, for example source
                // 0,0,100x100 with viewport 10,10,20x20 gives 10,10,20x20.
                Rectangle actualRectangle = Rectangle.Intersect(sourceRectangle, viewport);

                // The buffer is sized to the viewport, which is at least as large as the
                // intersection read into it.
                int[] destArgb32Pixels = new int[viewport.Width * viewport.Height];
                PixelBlender2.CopySubRegion(sourceArgb32Pixels, sourceRectangle, destArgb32Pixels, actualRectangle);
                Point ptDest = new Point(actualRectangle.Left, actualRectangle.Top);
                Point ptVBound = new Point(actualRectangle.Right, actualRectangle.Bottom);
                this.loader.ReadPixelRegion(actualRectangle, destArgb32Pixels, ptDest, ptVBound);

                PixelBlender2.CopyRectangle(sourceArgb32Pixels, sourceRectangle, destArgb32Pixels, actualRectangle);
            }
            catch (OutOfMemoryException)
            {
                // If the clipped buffer cannot be allocated, the whole region is read instead, so
                // output is still produced when memory is short.
                this.loader.ReadPixelRegion(sourceRectangle, sourceArgb32Pixels, destPoint, virtualBoundsRectangle);
            }

            return;
        }

        this.loader.ReadPixelRegion(sourceRectangle, sourceArgb32Pixels, destPoint, virtualBoundsRectangle);
    }
}
