/// <summary>
/// Registers two DefaultEntry handlers when constructed, the second with a flag set by passing
/// true. After that it acts as a filter that accepts any options object that is a DefaultEntry,
/// reports Emf, and creates a new PageSaver for each result.
/// </summary>
internal sealed class DefaultRegistrar : ICadFilterWithCriteria, IDataProvider
{
    internal DefaultRegistrar()
    {
        HandlerRegistry9.RegisterHandler(ResourceStrings2.GetString(-923312117), new DefaultEntry());
        string key = ResourceStrings2.GetString(-923693763);
        DefaultEntry entry = new DefaultEntry();
        entry.__n5c8957c54268e32a4b966eee(true);
        HandlerRegistry9.RegisterHandler(key, entry);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ImageFormat5 __ncde017aced82d2518ce1bf7a()
    {
        return ImageFormat5.Emf;
    }

    public bool Matches(CadRasterImage2 image, ImageBase options)
    {
        return options as DefaultEntry != null;
    }

    public IExporter GetFilterResult()
    {
        return new PageSaver();
    }
}
