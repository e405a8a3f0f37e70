/*
 * Keeps RegionCache entries for objects with bounds, keyed by weak references to those objects,
 * and forwards raster and bounds requests to the invoker obtained from Resources. The forwarding
 * passes the opened resource and a fixed key string, and casts the result to RegionCache.
 * RemoveBounds drops an object's entry under a lock on the dictionary, then unregisters its weak
 * key.
 */
using System.Collections.Generic;

internal static class BoundsCache
{
    #region Fields

    public static object SyncRoot = new object();

    /// <summary>
    /// Each call builds a new weak-reference key, so a key built from the same object finds its
    /// entry only through TypedWeakReference's equality.
    /// </summary>
    static readonly Dictionary<TypedWeakReference<SelneNo.IObjectWithBounds>, RegionCache> regions = new Dictionary<TypedWeakReference<SelneNo.IObjectWithBounds>, RegionCache>();

    #endregion Fields

    #region Methods

    public static RegionCache RunRasterFilter(SelneNo.RasterImage rasterImage,
                                                SelneNo.Rectangle bounds,
                                                int[] argbVector,
                                                int access)
    {
        return (RegionCache)Resources.GetInvoker().Invoke(Resources.OpenResource(), "(c+!+1,CUt", new object[] { rasterImage, bounds, argbVector, access });

    }

    public static RegionCache RunBoundsOperation(SelneNo.IObjectWithBounds span, int access)
    {
        return (RegionCache)Resources.GetInvoker().Invoke(Resources.OpenResource(), "+#>`21,CV&", new object[] { span, access });

    }

    public static void RemoveBounds(SelneNo.IObjectWithBounds span)
    {
        var key = new TypedWeakReference<SelneNo.IObjectWithBounds>(span);
        lock (regions)
        {
            regions.Remove(key);
        }

        WeakReferenceRegistry.Unregister(key, false);
    }

    #endregion Methods
}
