/*
 * Shared entry point for raster processing whose work is carried out by a BridgeInvoker. Each
 * operation packs itself and its parameters into an object array, opens a resource stream and
 * invokes an entry selected by a string key. The nested loaders wrap a caller's partial pixel
 * loader over a region of an image. The 64-bit loader extends the 32-bit one and reuses the loader
 * that the 32-bit one stores.
 */
using System.Collections.Generic;
using System.IO;
using SelneNo;

internal sealed partial class RasterCacheManager
{
    /// <summary>
    /// Because this map from image to PointInt is static, every user of this type shares it.
    /// </summary>
    private static readonly Dictionary<RasterImage, PointInt> Processors = new Dictionary<RasterImage, PointInt>();
    private static readonly object SyncRoot = new object();
    /// <summary>
    /// Created once at type initialization; GetInstance returns this same object on every call.
    /// </summary>
    private static readonly RasterCacheManager ManagerInstance = new RasterCacheManager();

    public static RasterCacheManager GetInstance()
    {
        return ManagerInstance;
    }

    public void ProcessImage(RasterImage rasterImage, int index)
    {
        // The manager comes first in the argument array, followed by the parameters in declaration
        // order; the invoked entry receives them by position.
        object[] args = new object[] { this, rasterImage, index };
        BridgeInvoker invoker = Resources.GetInvoker();
        Stream stream = Resources.OpenResource();
        invoker.Invoke(stream, "gGC`E1,CW0", args);
    }

    public void ProcessPartialArgb32(RasterImage rasterImage, Rectangle rectangle, IPartialArgb32PixelLoader partialPixelLoader)
    {
        object[] args = new object[] { this, rasterImage, rectangle, partialPixelLoader };
        BridgeInvoker invoker = Resources.GetInvoker();
        Stream stream = Resources.OpenResource();
        invoker.Invoke(stream, "\"#Dbk1,CUA", args);
    }

    public void ProcessRawData(RasterImage rasterImage, Rectangle rectangle, RawDataSettings settings, IPartialRawDataLoader partialPixelLoader)
    {
        object[] args = new object[] { this, rasterImage, rectangle, settings, partialPixelLoader };
        BridgeInvoker invoker = Resources.GetInvoker();
        Stream stream = Resources.OpenResource();
        invoker.Invoke(stream, "P;>$Q1,CUB", args);
    }

    private sealed partial class Argb64PixelLoader : Argb32PixelLoader, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
    {
        private IPartialArgb64PixelLoader GetDecoratedPartialPixelLoader()
        {
            var self = this;
            // The cast throws InvalidCastException if the wrapped loader implements only the
            // 32-bit interface.
            return (IPartialArgb64PixelLoader)self.decoratedPartialPixelLoader;
        }

        public void Process64(Rectangle rectangle, long[] data64, Point originalSize, Point area)
        {
            object[] args = new object[] { this, rectangle, data64, originalSize, area };
            BridgeInvoker invoker = Resources.GetInvoker();
            Stream stream = Resources.OpenResource();
            invoker.Invoke(stream, "o.r3\\1,CUF", args);
        }
    }

    private class Argb32PixelLoader : RasterImageRegion, IPartialArgb32PixelLoader
    {
        /// <summary>
        /// The caller's loader that this region wraps; it is protected so that the 64-bit subclass
        /// can reach it.
        /// </summary>
        protected readonly IPartialArgb32PixelLoader decoratedPartialPixelLoader;

        public Argb32PixelLoader(RasterImage rasterImage, Rectangle rectangle, IPartialArgb32PixelLoader decoratedPartialPixelLoader) : base(rasterImage, rectangle)
        {
            this.decoratedPartialPixelLoader = decoratedPartialPixelLoader;
        }

        public void Process(Rectangle rectangle, int[] data, Point originalSize, Point area)
        {
            object[] args = new object[] { this, rectangle, data, originalSize, area };
            BridgeInvoker invoker = Resources.GetInvoker();
            Stream stream = Resources.OpenResource();
            invoker.Invoke(stream, "TeeM_1,CUG", args);
        }
    }
}
