/// <summary>
/// Holds a shared lock object and factory methods that, after ensuring application initialisation,
/// always return null.
/// </summary>
internal static class CacheRegistry
{
	public static object LockObject = new object();

	public static NullPixelSink CreateResult(ICacheOwner d, int v)
	{
		AppInitializer.EnsureInitialized();
		return null;
	}

	public static void Initialize(ICacheOwner d)
	{
	}

	public static NullPixelSink CreateFromSource(ColorSpace3 d, IntRect v, int[] c, int t)
	{
		return CacheRegistry.CreateResult((ICacheOwner)d, t);
	}
}
