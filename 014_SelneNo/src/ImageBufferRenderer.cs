/*
 * Stores the bounds and pixels on itself, writes the pixels into the bitmap, then runs
 * TileProcessor over the region.
 */
using SelneNo;

internal sealed class ImageBufferRenderer : RasterRegionEditor
{
    public override void RenderRegion(Rectangle bounds, System.Drawing.Bitmap bitmap, int[] pixels)
    {
        SetBounds(bounds);
        SetPixels(pixels);
        BitmapHelper.WritePixels(bitmap, pixels);
        TileProcessor.Process(bounds, this, (IProgressSource2)Image);
    }
}
