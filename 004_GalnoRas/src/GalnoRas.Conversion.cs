/// <summary>
/// Maps a source and target file type to a conversion pipeline. It asks the registry for a factory
/// keyed by the pair, and when none is registered it returns an UnsupportedConverter built from the
/// same settings instead of null.
/// </summary>
internal sealed class ConverterResolver
{
    private readonly global::GalnoRas.Conversion.ConverterSettings settings;
    private readonly ConverterRegistry2 registry;

    public ConverterResolver(global::GalnoRas.Conversion.ConverterSettings settings, ConverterRegistry2 registry)
    {
        this.settings = settings;
        this.registry = registry;
    }

    public ConversionPipeline3 ResolveConverter(global::GalnoRas.Conversion.FileTypes.FileType source, global::GalnoRas.Conversion.FileTypes.FileType target)
    {
        var factory = registry.FindConverter(source, target);
        if (factory == null) {
            return new UnsupportedConverter(settings);
        }
        return factory(settings);
    }
}
