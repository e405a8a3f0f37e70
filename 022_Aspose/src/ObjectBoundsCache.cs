/*
 * Gives access to per-object region records. The two lookups pack their arguments into an object
 * array and pass it, with a key string, to the embedded resource host, which returns the record.
 * ReleaseBounds removes an object's entry from the shared dictionary under a lock.
 */
using System.Collections.Generic;
using System.Threading;
using Aspose.PSD;

internal static class ObjectBoundsCache
{
	private static readonly Dictionary<IObjectWithBounds, RegionCache> cache = new Dictionary<IObjectWithBounds, RegionCache>();

	public static object SyncRoot = new object();

	public static RegionCache GetRecordForImage(RasterImage forObject, Rectangle bounds, int[] forCompressionLevel, int segmentsCount)
	{
		object[] arguments = new object[4] { forObject, bounds, forCompressionLevel, segmentsCount };
		return (RegionCache)EmbeddedResourceHost.GetHostInstance().InvokeMethod(EmbeddedResourceHost.GetResourceStream(), "ku:Y^;c6Ih", arguments);
	}

	public static RegionCache GetRecordForBounds(IObjectWithBounds forObject, int i)
	{
		object[] arguments = new object[2] { forObject, i };
		return (RegionCache)EmbeddedResourceHost.GetHostInstance().InvokeMethod(EmbeddedResourceHost.GetResourceStream(), "0N;%O;c6Ij", arguments);
	}

	/// <summary>
	/// Locks on the dictionary itself rather than on SyncRoot. lockTaken makes Monitor.Exit run
	/// only if the lock was acquired, even when Enter throws. A key that is not present leaves the
	/// cache unchanged.
	/// </summary>
	public static void ReleaseBounds(IObjectWithBounds obj)
	{
		bool lockTaken = false;
		try
		{
			Monitor.Enter(cache, ref lockTaken);
			if (cache.ContainsKey(obj))
			{
				cache.Remove(obj);
			}
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(cache);
			}
		}
	}
}
