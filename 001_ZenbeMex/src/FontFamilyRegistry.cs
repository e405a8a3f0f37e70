internal static partial class FontFamilyRegistry
{
    /// <summary>
    /// Three maps filled together by Register. Name lookups ignore case, while the two key-indexed
    /// maps use ResourceKey2's own equality.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<string, ResourceKey2> keysByName;
    private static readonly System.Collections.Generic.Dictionary<ResourceKey2, DeferredResolverBase> handlersByKey;
    private static readonly System.Collections.Generic.Dictionary<ResourceKey2, string> namesByKey;

    /// <summary>
    /// Registers a fixed table of twelve name, key and handler triples at type initialization.
    /// Handlers are shared singletons: ColorHandler and ItalicHandler each serve three keys and
    /// StrikeHandler two. Dictionary.Add throws on a repeated name or key, and names differing only
    /// in case also collide. Such a duplicate here would fail the type initializer and make every
    /// member of the class unusable.
    /// </summary>
    static FontFamilyRegistry()
    {
        keysByName = new System.Collections.Generic.Dictionary<string, ResourceKey2>(System.StringComparer.OrdinalIgnoreCase);
        handlersByKey = new System.Collections.Generic.Dictionary<ResourceKey2, DeferredResolverBase>();
        namesByKey = new System.Collections.Generic.Dictionary<ResourceKey2, string>();
        Register(StringTable2.Lookup(-2077932947), StyleIdentifiers.DerivedStyle23, ColorHandler.Instance);
        Register(StringTable2.Lookup(-2077932916), StyleIdentifiers.DerivedStyle24, StrikeHandler.Instance);
        Register(StringTable2.Lookup(-2077932893), StyleIdentifiers.DerivedStyle25, ItalicHandler.Instance);
        Register(StringTable2.Lookup(-2077932862), StyleIdentifiers.bocy, ColorHandler.Instance);
        Register(StringTable2.Lookup(-2077932826), StyleIdentifiers.DerivedStyle27, ItalicHandler.Instance);
        Register(StringTable2.Lookup(-2077932230), ListTypes.ewsu, UnderlineHandler.Instance);
        Register(StringTable2.Lookup(-2077932196), ListTypes.ewsv, ColorHandler.Instance);
        Register(StringTable2.Lookup(-2077932170), ListTypes.ewsw, StrikeHandler.Instance);
        Register(StringTable2.Lookup(-2077932152), ListTypes.ewsx, ItalicHandler.Instance);
        Register(StringTable2.Lookup(-2077932126), ListTypes.ewsz, SizeHandler.Instance);
        Register(StringTable2.Lookup(-2077932092), ListTypes.ewta, ShadingHandler.Instance);
        Register(StringTable2.Lookup(-2077932514), ListTypes.ewtb, BorderHandler.Instance);
    }

    /// <summary>
    /// Keeps the maps consistent: each name maps to one key, that key maps back to the same name,
    /// and each key has exactly one handler.
    /// </summary>
    private static void Register(string d, ResourceKey2 e, DeferredResolverBase x)
    {
        keysByName.Add(d, e);
        namesByKey.Add(e, d);
        handlersByKey.Add(e, x);
    }

    /// <summary>
    /// Returns null when cmaa yields no key for the name; otherwise defers to GetLookup for that
    /// key.
    /// </summary>
    public static GradientFill2 Lookup(string d)
    {
        ResourceKey2 e = cmaa(d);
        if (e != null)
        {
            return GetLookup(e);
        }
        return null;
    }

    /// <summary>
    /// Same null-on-unknown rule as Lookup, but returns the handler itself rather than its arln
    /// result.
    /// </summary>
    public static DeferredResolverBase FindHandler(string d)
    {
        ResourceKey2 e = cmaa(d);
        if (e != null)
        {
            return clzy(e);
        }
        return null;
    }

    /// <summary>
    /// Null when clzy finds no handler for the key, otherwise whatever that handler's arln returns.
    /// </summary>
    public static GradientFill2 GetLookup(ResourceKey2 d)
    {
        return clzy(d)?.arln();
    }

    /// <summary>
    /// Each nested handler is a singleton with a private constructor and no members of its own, so
    /// all behaviour comes from DeferredResolverBase.
    /// </summary>
    internal sealed class ColorHandler : DeferredResolverBase
    {
        private ColorHandler() : base()
        {
        }

        internal static readonly DeferredResolverBase Instance = new ColorHandler();
    }

    internal sealed class SizeHandler : DeferredResolverBase
    {
        private SizeHandler() : base()
        {
        }

        internal static readonly DeferredResolverBase Instance = new SizeHandler();
    }

    internal sealed class ItalicHandler : DeferredResolverBase
    {
        private ItalicHandler() : base()
        {
        }

        internal static readonly DeferredResolverBase Instance = new ItalicHandler();
    }

    internal sealed class UnderlineHandler : DeferredResolverBase
    {
        private UnderlineHandler() : base()
        {
        }

        internal static readonly DeferredResolverBase Instance = new UnderlineHandler();
    }

    internal sealed class StrikeHandler : DeferredResolverBase
    {
        private StrikeHandler() : base()
        {
        }

        internal static readonly DeferredResolverBase Instance = new StrikeHandler();
    }

    internal sealed class ShadingHandler : DeferredResolverBase
    {
        private ShadingHandler() : base()
        {
        }

        internal static readonly DeferredResolverBase Instance = new ShadingHandler();
    }

    internal sealed class BorderHandler : DeferredResolverBase
    {
        private BorderHandler() : base()
        {
        }

        internal static readonly DeferredResolverBase Instance = new BorderHandler();
    }
}
