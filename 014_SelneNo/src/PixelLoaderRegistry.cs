/*
 * Static helpers around raster pixel loaders. Several methods pass their arguments to
 * BridgeInvoker.Invoke, together with a resource from Resources.OpenResource and a fixed key
 * string. HasLoaderFor searches a loader table directly, and the nested BoundsPixelLoader rewrites
 * an image's pixels through a bounds operation.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal static class PixelLoaderRegistry
{
    private static readonly Dictionary<object, object> pinnedObjects = new Dictionary<object, object>();

    private static readonly Dictionary<object, List<object>> loaderLists = new Dictionary<object, List<object>>();

    private static readonly object syncRoot = new object();

    internal static void SaveLoaders(RasterImageHolder holder, object loader, Dictionary<Guid, RasterImage.PixelLoaderEntry> loaders)
    {
        new BridgeInvoker().Invoke(Resources.OpenResource(), "(c+!+1,CU8", new object[3] { holder, loader, loaders });
    }

    /// <summary>
    /// Linear scan that compares each entry's DataLoader with loader by reference, since both sides
    /// are cast to object. It returns true on the first match, and an empty dictionary returns
    /// false.
    /// </summary>
    internal static bool HasLoaderFor(object loader, Dictionary<Guid, RasterImage.PixelLoaderEntry> loaders)
    {
        foreach (KeyValuePair<Guid, RasterImage.PixelLoaderEntry> item in loaders)
        {
            if ((object)item.Value.DataLoader == loader)
            {
                return true;
            }
        }

        return false;
    }

    internal static void PinObject(object value)
    {
        new BridgeInvoker().Invoke(Resources.OpenResource(), ".Pin=1,CU:", new object[1] { value });
    }

    internal static void InvokeWithNull()
    {
        new BridgeInvoker().Invoke(Resources.OpenResource(), "82E([1,CU2", null);
    }

    private static void ApplyLoader(RasterImageHolder holder, object loader)
    {
        new BridgeInvoker().Invoke(Resources.OpenResource(), "iA3;J1,CTt", new object[2] { holder, loader });
    }

    private sealed class BoundsPixelLoader : IPartialArgb32PixelLoader
    {
        private readonly RasterImage image;

        private readonly int mode;

        public BoundsPixelLoader(RasterImage image, int mode)
        {
            this.image = image;
            this.mode = mode;
        }

        /// <summary>
        /// Uses the image's full Bounds for both the apply and the save; the rectangle and points
        /// passed in are not read. pixels goes through Apply first and is then stored with
        /// SaveArgb32Pixels, so the order matters.
        /// </summary>
        void IPartialArgb32PixelLoader.Process(Rectangle rectangle, int[] pixels, Point start, Point end)
        {
            RasterImage rasterImage = image;
            BoundsCache.RunBoundsOperation(rasterImage, mode).Apply(rasterImage.Bounds, pixels, rasterImage.Bounds);
            rasterImage.SaveArgb32Pixels(rasterImage.Bounds, pixels);
        }
    }
}
