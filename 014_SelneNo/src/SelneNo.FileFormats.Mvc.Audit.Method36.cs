/*
 * Wraps another ARGB pixel loader for a clipped region of a raster image. Process passes itself,
 * the area, the pixel buffer and both points as one argument array to a fixed named routine on the
 * shared script engine.
 */
using SelneNo;

internal class LoaderDecorator : ClippedSourceBase, IPartialArgb32PixelLoader {
    private readonly IPartialArgb32PixelLoader innerLoader;
    public LoaderDecorator(RasterImage rasterImage, Rectangle area, IPartialArgb32PixelLoader originalLoader) : base(rasterImage, area) {
        innerLoader = originalLoader;
    }
    public IPartialArgb32PixelLoader GetInnerLoader() {
        return innerLoader;
    }
    public virtual void Process(Rectangle area, int[] data, Point sourcePoint, Point destPoint) {
        object[] args = new object[5];
        args[0] = this;
        args[1] = area;
        args[2] = data;
        args[3] = sourcePoint;
        args[4] = destPoint;
        ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "ou4ec`5Ta2", args);
    }
}
