/*
 * Renders a region by setting reference bounds and the pixel buffer, copying the pixels into the
 * bitmap, then dispatching the region to the target sink.
 */
using DrawBitmap = System.Drawing.Bitmap;
internal sealed class BitmapFilter : RegionCopier {
    public BitmapFilter(ImageSource2 source) : base(source) {
    }
    public override void RenderRegion(ImageRegion region, DrawBitmap bitmap, int[] pixels) {
        this.SetReferenceBounds(region);
        this.SetPixelBuffer(pixels);
        BitmapTransforms.SetBitmapPixels(bitmap, pixels);
        RenderDispatcher.Dispatch(region, (CoverageBase)this, (IFilterSink)Target);
    }
}
