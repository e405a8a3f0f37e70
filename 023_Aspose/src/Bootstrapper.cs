/// <summary>
/// Runs filter, transform and codec registration, in that fixed order.
/// </summary>
internal static class Bootstrapper
{
	public static void InitializeAll()
	{
		FilterBootstrap.Register();
		TransformRegistrar.RegisterAll();
		CodecRegistry.RegisterCodecs();
	}
}
