/*
 * Caches font family metrics loaded from two embedded resource archives and hands out font
 * descriptors for each name, size and style built from them. ReleaseFonts fills the family table
 * from the regular archive and passes the family names found so far to the option store. It then
 * adds families from the second archive under prefixed names. GetFont finds the family by its
 * possibly prefixed name and returns null if it is absent. Otherwise it reuses or creates a
 * FontMetrics entry in the font table. Both tables are concurrent dictionaries, and GetOrAdd keeps
 * whichever entry is stored first.
 */
#pragma warning disable 1591

using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Linq;

internal sealed partial class FontMetricsCache : IFontFactory3, IUpdatable
{
    /// <summary>
    /// Both contexts are set once by the static constructor: this one compact, used by
    /// SerializeKey, and the other strict.
    /// </summary>
    private static readonly SerializationContext keyContext;
    private static readonly SerializationContext secondaryContext;

    /// <summary>
    /// Keyed by family name, which is prefixed for non-regular options by MakeFontFamilyName.
    /// </summary>
    private readonly ConcurrentDictionary<string, FontFamilyMetrics> families;
    /// <summary>
    /// Keyed by the strings built by MakeFontCacheKey.
    /// </summary>
    private readonly ConcurrentDictionary<string, FontMetrics> fonts;
    private readonly IOptionStore optionStore;
    private readonly IFontProvider fontProvider;

    public FontMetricsCache(IOptionStore store, IFontProvider provider)
    {
        optionStore = store;
        fontProvider = provider;
        families = new ConcurrentDictionary<string, FontFamilyMetrics>();
        fonts = new ConcurrentDictionary<string, FontMetrics>();
    }

    static FontMetricsCache()
    {
        SerializationContext context = new SerializationContext();
        context.SetCompact(true);
        keyContext = context;
        SerializationContext other = new SerializationContext();
        other.SetStrict(true);
        secondaryContext = other;
    }

    public void ReleaseFonts()
    {
        LoadEmbeddedFontCaches(IFontOptions.Regular);
        // This snapshot holds only the families from the regular archive, because the second load
        // runs afterwards.
        string[] fontNames = families.Keys.ToArray();
        optionStore.SetOptions(fontNames);
        LoadEmbeddedFontCaches(IFontOptions.Obfuscated);
    }

    #region IFontFactory3 Members

    public IFontDescriptor GetFont(string familyName, float fontSize, FontStyle fontStyle)
    {
        return GetFont(familyName, fontSize, fontStyle, IFontOptions.Regular);
    }

    public IFontDescriptor GetFont(string familyName, float fontSize, FontStyle fontStyle, IFontOptions type)
    {
        string overrideFontFamilyName = MakeFontFamilyName(familyName, type);

        FontFamilyMetrics family;
        // An unknown family yields null, not a fallback font.
        if (families.TryGetValue(overrideFontFamilyName, out family) == false)
            return null;

        string fontCacheKey = MakeFontCacheKey(overrideFontFamilyName, fontSize, fontStyle, type);

        FontMetrics font;
        if (fonts.TryGetValue(fontCacheKey, out font))
            return font;

        FontMetrics2 metrics = family.GetMetrics(fontStyle);
        FontBase fontBase = fontProvider.CreateFont(familyName, fontSize, fontStyle).FontOptions();
        FontMetrics newFont = new FontMetrics(familyName, fontSize, fontStyle, metrics, fontBase);
        // If another thread stored an entry first, GetOrAdd returns that one and the FontMetrics
        // just built is dropped.
        return fonts.GetOrAdd(fontCacheKey, newFont);
    }

    internal static string SerializeKey(FontBase fontBase)
    {
        FontMetrics2 metrics = new FontMetrics2();
        metrics.LoadMetrics(fontBase);
        return ReferenceResolver.Serialize<FontMetrics2>(metrics, keyContext);
    }
    #endregion

    private static string MakeFontCacheKey(string overrideFontFamilyName, float fontSize, FontStyle fontStyle, IFontOptions type)
    {
        // The option type is not part of this key because it is already encoded in the family-name
        // prefix. A regular bold Arial at size 12 gives Arial-12-1.
        return string.Format("{0}-{1}-{2}", overrideFontFamilyName, fontSize, (int)fontStyle);
    }

    private static string MakeFontFamilyName(string familyName, IFontOptions type)
    {
        // Non-regular options prefix the name with the option's numeric value followed by its
        // name, so the families from the second archive get keys distinct from the regular ones.
        if (type != IFontOptions.Regular)
            return string.Format("{0}-{1}{2}", (int)type, type, familyName);

        return familyName;
    }

    private static Stream ReadEmbeddedFontResource(string resourceName)
    {
        Stream stream = typeof(FontMetricsCache).Assembly.GetManifestResourceStream(resourceName);
        // A missing resource is an error, not an empty cache.
        if (stream == null)
            throw new InvalidOperationException("Embedded fonts not found.");

        return stream;
    }

    private void LoadEmbeddedFontCaches(IFontOptions type)
    {
        string resourceName;
        if (type == IFontOptions.Obfuscated)
            resourceName = "Fonts.Cache.ofc";
        else
            resourceName = "Fonts.Cache.classic";

        using (Stream stream = ReadEmbeddedFontResource(resourceName))
        using (EntryStreamReader reader = new EntryStreamReader(stream))
        {
            while (reader.MoveNextEntry())
            {
                // Only entries whose name contains Metrics.xml are read, and all others are
                // skipped.
                if (reader.GetEntryName().Contains("Metrics.xml"))
                {
                    using (MemoryStream metricsStream = new MemoryStream())
                    {
                        reader.ReadEntry(metricsStream);
                        // The stream is rewound after copying so LoadFontMetrics reads the entry
                        // from its start.
                        metricsStream.Position = 0;
                        FontMetrics2 metrics = LoadFontMetrics(metricsStream);
                        // Several metrics files that share a family name accumulate into one
                        // FontFamilyMetrics.
                        families.GetOrAdd(MakeFontFamilyName(metrics.FamilyName, type), key => new FontFamilyMetrics()).AddMetrics(metrics);
                    }
                }
            }
        }
    }
}
#pragma warning restore 1591
