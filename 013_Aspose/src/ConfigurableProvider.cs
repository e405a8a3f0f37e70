/// <summary>
/// Sealed provider adding no logic; each constructor only runs a ProviderBase constructor.
/// </summary>
internal sealed class ConfigurableProvider : ProviderBase
{
    public ConfigurableProvider(ProviderOptions d) : base(d)
    {
        
    }

    public ConfigurableProvider()
    {
        
    }
}
