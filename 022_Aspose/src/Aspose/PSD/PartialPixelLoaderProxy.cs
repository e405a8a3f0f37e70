/*
 * Implements both the 64-bit and 32-bit ARGB partial loader interfaces around a wrapped 64-bit
 * loader and its parent raster image. Each Process call and the release of managed resources go to
 * DynamicInvoker under a fixed string key per operation, with this object first and the call's
 * arguments after it.
 */
namespace Aspose.PSD
{
    internal sealed partial class PartialPixelLoaderProxy : DisposableObject, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
    {
        private readonly IPartialArgb64PixelLoader loader;

        private readonly RasterImage image;

        public PartialPixelLoaderProxy(RasterImage parentImage, IPartialArgb64PixelLoader pixelLoader)
        {
            loader = pixelLoader;
            image = parentImage;
            // Initialize runs only after both loader and image have been assigned.
            Initialize();
        }

        public void Process(Rectangle rectangle, int[] pixels, Point position, Point size)
        {
            // No conversion happens here; the int pixel array goes to the invoker as it is,
            // together with the rectangle, position and size.
            DynamicInvoker.GetInstance().Invoke(DynamicInvoker.GetContext(), "hG-jA8OuL;", new object[] { this, rectangle, pixels, position, size });
        }

        public void Process64(Rectangle rectangle, long[] pixels, Point position, Point size)
        {
            DynamicInvoker.GetInstance().Invoke(DynamicInvoker.GetContext(), "(f!k%8OuL9", new object[] { this, rectangle, pixels, position, size });
        }

        protected override void ReleaseManagedResources()
        {
            // Releasing managed resources also goes through the invoker, which receives only this
            // object.
            DynamicInvoker.GetInstance().Invoke(DynamicInvoker.GetContext(), "Z;+1j8OuL?", new object[] { this });
        }
    }
}
