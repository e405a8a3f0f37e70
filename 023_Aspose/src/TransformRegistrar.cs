/// <summary>
/// Registers six provider instances with ProviderRegistry in the listed order; each call to
/// RegisterAll creates and registers new instances.
/// </summary>
internal sealed class TransformRegistrar
{
    internal static void RegisterAll()
    {
        ProviderRegistry.Register(new StageOne());
        ProviderRegistry.Register(new TiffFormatHandler());
        ProviderRegistry.Register(new JpegCodecProvider());
        ProviderRegistry.Register(new StageFour());
        ProviderRegistry.Register(new StageFive());
        ProviderRegistry.Register(new DefaultPlugin());
    }
}
