/*
 * Static cache of two object-keyed maps, one to single values and one to lists, plus a lock; a
 * nested wrapper pairs a raster image with a bit count.
 */
using System.Collections.Generic;

internal static partial class SharedCache
{
    private static readonly Dictionary<object, object> entries = new Dictionary<object, object>();

    private static readonly Dictionary<object, List<object>> entryLists = new Dictionary<object, List<object>>();
    /// <summary>
    /// Dictionary is not thread-safe, so shared use of both maps needs locking.
    /// </summary>
    private static readonly object syncRoot = new object();

    private sealed partial class PixelLoaderWrapper : Aspose.PSD.IPartialArgb32PixelLoader
    {
        private Aspose.PSD.RasterImage rasterImage;
        private int dataByteStorageBitsCount;

        public PixelLoaderWrapper(Aspose.PSD.RasterImage rasterImage, int dataByteStorageBitsCount)
        {
            this.rasterImage = rasterImage;
            this.dataByteStorageBitsCount = dataByteStorageBitsCount;
        }
    }
}
