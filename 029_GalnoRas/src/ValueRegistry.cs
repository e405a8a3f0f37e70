/*
 * A static registry of entries that is filled when the type first loads. The type initializer
 * creates one instance of each of 22 IEntry types and adds it to a ResourceRegistry built over
 * propertiesByName. The numbered getters each fetch one entry by a name from StringTable, Lookup
 * fetches any name, and GetAll lists the entries. Any static member used first triggers the
 * registration before it runs.
 */
using System.Collections.Generic;
using System.Threading;

internal static class ValueRegistry
{
    static ValueRegistry()
    {
        // Field initializers run before the body of a static constructor, so propertiesByName and
        // lookup already exist when RegisterAll adds to them.
        RegisterAll();
    }

    /// <summary>
    /// Handed to lookup when lookup is built.
    /// </summary>
    internal static readonly Dictionary<string, IEntry> propertiesByName =
        new Dictionary<string, IEntry>();

    /// <summary>
    /// Must stay below propertiesByName: field initializers run in textual order, and moving this
    /// line up would pass null to ResourceRegistry.
    /// </summary>
    internal static readonly ResourceRegistry lookup = new ResourceRegistry(propertiesByName);
    internal static readonly Dictionary<string, SearchCriteria> cache = new Dictionary<string, SearchCriteria>();
    internal static readonly ReaderWriterLock cacheLock = new ReaderWriterLock();

    private static void RegisterAll()
    {
        // One instance per type is created here, in this order, through Register<T>.
        Register<FormatDescriptor3>();
        Register<OptionDescriptor2>();
        Register<CssKeywordCatalog>();
        Register<FileFormatInfo2>();
        Register<OptionDescriptor>();
        Register<ChoiceSetting>();
        Register<FormatInfo>();
        Register<ListOptionsProvider>();
        Register<FormatDescriptor4>();
        Register<ResourceTable>();
        Register<FormatDescriptorBase>();
        Register<SupportedOptionSet>();
        Register<FileFormatInfo3>();
        Register<FormatDescriptor2>();
        Register<ResourceStrings2>();
        Register<FormatInfoProvider>();
        Register<FormatCatalog>();
        Register<ImageFormatInfo>();
        Register<ConversionOptionInfo>();
        Register<FormatMetadata>();
        Register<FormatDescriptor>();
        Register<FileFormatCatalog>();
    }

    public static IEnumerable<IEntry> GetAll()
    {
        return lookup.GetAll();
    }

    public static IEntry GetProperty01()
    {
        // Each numbered getter resolves one fixed StringTable name and returns whatever lookup.Get
        // gives for it.
        return lookup.Get(StringTable.Lookup(678438076));
    }

    public static IEntry GetProperty02()
    {
        return lookup.Get(StringTable.Lookup(678438730));
    }

    public static IEntry GetProperty03()
    {
        return lookup.Get(StringTable.Lookup(678437947));
    }

    public static IEntry GetProperty04()
    {
        return lookup.Get(StringTable.Lookup(678443877));
    }

    public static IEntry GetProperty05()
    {
        return lookup.Get(StringTable.Lookup(678443261));
    }

    public static IEntry GetProperty06()
    {
        return lookup.Get(StringTable.Lookup(678438445));
    }

    public static IEntry GetProperty07()
    {
        return lookup.Get(StringTable.Lookup(678436425));
    }

    public static IEntry GetProperty08()
    {
        return lookup.Get(StringTable.Lookup(678435969));
    }

    public static IEntry GetProperty09()
    {
        return lookup.Get(StringTable.Lookup(678436004));
    }

    public static IEntry GetProperty10()
    {
        return lookup.Get(StringTable.Lookup(678456778));
    }

    public static IEntry GetProperty11()
    {
        return lookup.Get(StringTable.Lookup(678453808));
    }

    public static IEntry GetProperty12()
    {
        return lookup.Get(StringTable.Lookup(678438478));
    }

    public static IEntry GetProperty13()
    {
        return lookup.Get(StringTable.Lookup(678459239));
    }

    public static IEntry GetProperty14()
    {
        return lookup.Get(StringTable.Lookup(678455302));
    }

    public static IEntry GetProperty15()
    {
        return lookup.Get(StringTable.Lookup(678442681));
    }

    public static IEntry GetProperty16()
    {
        return lookup.Get(StringTable.Lookup(678441350));
    }

    public static IEntry GetProperty17()
    {
        return lookup.Get(StringTable.Lookup(678461257));
    }

    public static IEntry GetProperty18()
    {
        return lookup.Get(StringTable.Lookup(678442376));
    }

    public static IEntry GetProperty19()
    {
        return lookup.Get(StringTable.Lookup(678433081));
    }

    public static IEntry GetProperty20()
    {
        return lookup.Get(StringTable.Lookup(678429562));
    }

    public static IEntry GetProperty21()
    {
        return lookup.Get(StringTable.Lookup(678456125));
    }

    public static IEntry GetProperty22()
    {
        return lookup.Get(StringTable.Lookup(678431267));
    }

    public static IEntry Lookup(string formatName)
    {
        return lookup.Get(formatName);
    }

    /// <summary>
    /// The new() constraint requires every registered type to have a public parameterless
    /// constructor.
    /// </summary>
    private static void Register<T>() where T : IEntry, new()
    {
        Register(new T());
    }

    /// <summary>
    /// Public, so other code can add entries. Calling it triggers the type initializer first, so
    /// the built-in entries are always present before any addition.
    /// </summary>
    public static void Register(IEntry handler)
    {
        lookup.Add(handler);
    }
}
