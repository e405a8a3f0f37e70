/// <summary>
/// Single entry point that starts initialization by calling AppInitializer.d.
/// </summary>
internal static class Bootstrap
{
	public static void Initialize()
	{
		AppInitializer.d();
	}
}
