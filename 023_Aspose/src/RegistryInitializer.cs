/// <summary>
/// Runs codec, filter and effect registration in that order.
/// </summary>
internal static class RegistryInitializer
{
	public static void Initialize()
	{
		CodecRegistry3.d();
		FilterRegistry.RegisterFilters();
		EffectRegistrar.RegisterAll();
	}
}
