/// <summary>
/// Passes one new instance each of six provider types to ProviderRegistry2.AddProvider, in the
/// order listed, and every Register call creates and passes a fresh set.
/// </summary>
internal sealed class FilterBootstrap
{
    internal static void Register()
    {
        ProviderRegistry2.AddProvider(new RowFilterOne());
        ProviderRegistry2.AddProvider(new ImageFormatProvider());
        ProviderRegistry2.AddProvider(new TiffCodec2());
        ProviderRegistry2.AddProvider(new RowFilterFour());
        ProviderRegistry2.AddProvider(new SourceFactory());
        ProviderRegistry2.AddProvider(new DefaultFactory());
    }
}
