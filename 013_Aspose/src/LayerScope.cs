/*
 * Renders an image through a gray filter. The constructor prepares a backup renderer sized from
 * the filter and a copy of the filter rectangle placed at the graphics bounds. Render draws the
 * image's filter rectangle through RenderContext, with this object as the pixel writer.
 * WriteIndices clips each pixel batch to the placed rectangle and passes it to the backup.
 */
using System;

internal sealed class LayerScope : IIndexWriter, IDisposable
{
    private readonly RasterImageBase image;

    private readonly BlockRegion filterRectangle;

    private readonly Bitmap3 grayFilter;

    private readonly BlockRegion expandedFilterRectangle;

    private readonly InnerRenderer grayFilterBackup;

    public LayerScope(PixelBuffer3 image, BlockRegion filterRectangle, Bitmap3 grayFilter, ColorBuffer graphicsBounds)
    {
        this.image = image;
        this.filterRectangle = filterRectangle;
        this.grayFilter = grayFilter;
        // Same size as filterRectangle, but placed at graphicsBounds.
        this.expandedFilterRectangle = new BlockRegion(graphicsBounds, filterRectangle.GetSize());

        this.grayFilterBackup = RenderSession.d(image, grayFilter.GetWidth(), grayFilter.v());
    }

    public void Render()
    {
        // grayFilterBackup is disposed when Render returns.
        using (grayFilterBackup)
        {
            RasterImageBase tempedImage = image;

            RenderContext fastGraphics = RenderContext.d();
            fastGraphics.d(tempedImage, fastGraphics.GetHashCode() ^ tempedImage.GetHashCode());

            fastGraphics.d(tempedImage, this.filterRectangle, this);

            // Detaches the image through SetHost(null, null) once drawing is done.
            tempedImage.SetHost(null, null);
        }
    }

    public void Dispose()
    {
        this.grayFilterBackup.Dispose();
    }

    public void WriteIndices(BlockRegion rectangle, int[] pixels, ColorBuffer offset, ColorBuffer size)
    {
        BlockRegion expandedGrayFilter = this.expandedFilterRectangle;
        // The caller's rectangle is changed in place: after the d call it is intersected with the
        // placed filter rectangle, and its new location and bottom-right are passed on.
        rectangle.d(expandedGrayFilter.GetLocation());
        rectangle.Intersect(expandedGrayFilter);

        this.grayFilterBackup.WriteIndices(rectangle, pixels, rectangle.GetLocation(), rectangle.GetBottomRight());
    }
}
