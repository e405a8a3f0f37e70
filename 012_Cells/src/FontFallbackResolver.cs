/*
 * Chooses a usable font family name for a requested one, and separately normalizes text by merging
 * runs. The resolver tries candidates in order: catalog substitutes, a static alias table, a fixed
 * preferred family, system substitutes and aliases, and a direct system family match. After those
 * come the two fallbacks given at construction, then the system and library default families. Each
 * candidate except the direct system match must pass the registry's usability check, and null is
 * returned when none does.
 */
using System.Collections;
using System.Drawing;

internal sealed class FontFallbackResolver : RenderContext4
{
    private static readonly string preferredFamily;

    private static readonly Hashtable familyAliases;

    private string primaryFallback;

    private string secondaryFallback;

    /// <summary>
    /// Five alias keys all map to the same family name. Lookups use the normalized requested name,
    /// so a key only matches a request equal to it after normalization.
    /// </summary>
    static FontFallbackResolver()
    {
        preferredFamily = StringPool.Lookup(-188080639);
        familyAliases = CollectionFactory2.CreateHashtable();
        familyAliases[StringPool.Lookup(-188080630)] = StringPool.Lookup(-187699756);
        familyAliases[StringPool.Lookup(-188080409)] = StringPool.Lookup(-187699756);
        familyAliases[StringPool.Lookup(-188081470)] = StringPool.Lookup(-187699756);
        familyAliases[StringPool.Lookup(-188080396)] = StringPool.Lookup(-187699756);
        familyAliases[StringPool.Lookup(-188080442)] = StringPool.Lookup(-187699756);
    }

    public FontFallbackResolver(string a, string b)
    {
        primaryFallback = a;
        secondaryFallback = b;
    }

    /// <summary>
    /// Text is returned unchanged unless it needs merging. Otherwise it is wrapped as a single run
    /// with no properties, merged, and the resulting runs are joined from last to first. An
    /// exception from the merge returns the original text.
    /// </summary>
    public override string Normalize(string a)
    {
        bool needsMerge = StringChecks.NeedsRunMerge(a);
        if (!needsMerge)
        {
            return a;
        }
        try
        {
            var list = new ArrayList();
            var runs = list;
            var run = new TextRun2();
            run.Text = a;
            run.Properties = null;
            runs.Add(run);
            var merger = new RunMerger();
            merger.MergeRuns(runs, needsMerge, needsMerge);
            a = string.Empty;
            runs.Reverse();
            foreach (TextRun2 t in runs)
            {
                a += t.Text;
            }
            return a;
        }
        catch
        {
            return a;
        }
    }

    /// <summary>
    /// The style and the two trailing arguments are passed straight to every usability check,
    /// except that the preferred family is checked with false in place of e.
    /// </summary>
    public override string ResolveFontFamily(string a, FontStyle b, bool e, string g)
    {
        FontCatalog catalog = FontCatalog2.GetCatalog();
        // Without a catalog, system fonts are allowed, and the catalog-only steps are skipped.
        var allowSystemFonts = catalog == null || catalog.AllowsSystemFonts();
        if (catalog != null)
        {
            string[] substitutes = catalog.GetSubstitutes(a);
            // The exact requested name is tried first and the registry's normalized form second,
            // both for catalog and for system substitutes.
            if (substitutes == null)
            {
                substitutes = catalog.GetSubstitutes(FontCatalog2.GetRegistry().NormalizeName(a));
            }
            if (substitutes != null)
            {
                foreach (string name in substitutes)
                {
                    if (FontCatalog2.GetRegistry().IsUsable(name, b, g, e))
                    {
                        return name;
                    }
                }
            }
            string alias = (string)familyAliases[FontCatalog2.GetRegistry().NormalizeName(a)];
            if (alias != null && FontCatalog2.GetRegistry().IsUsable(alias, b, g, e))
            {
                return alias;
            }
        }
        if (allowSystemFonts)
        {
            if (FontCatalog2.GetRegistry().IsUsable(preferredFamily, b, g, false))
            {
                return preferredFamily;
            }
            string[] systemSubstitutes = SystemFontLookup.GetSubstitutes(a);
            if (systemSubstitutes == null)
            {
                systemSubstitutes = SystemFontLookup.GetSubstitutes(FontCatalog2.GetRegistry().NormalizeName(a));
            }
            if (systemSubstitutes != null)
            {
                foreach (string name in systemSubstitutes)
                {
                    if (FontCatalog2.GetRegistry().IsUsable(name, b, g, e))
                    {
                        return name;
                    }
                }
            }
            string systemAlias = (string)familyAliases[FontCatalog2.GetRegistry().NormalizeName(a)];
            if (systemAlias != null && FontCatalog2.GetRegistry().IsUsable(systemAlias, b, g, e))
            {
                return systemAlias;
            }
            // The FontFamily constructor throws for a family that is not installed, and the empty
            // catch then falls through to the fallbacks. A name found this way is returned without
            // a usability check.
            if (SystemFontLookup.CanQueryInstalledFonts())
            {
                try
                {
                    using (var family = new FontFamily(a))
                    {
                        return family.Name;
                    }
                }
                catch
                {
                }
            }
        }
        // The constructor fallbacks are tried even when the catalog disallows system fonts.
        if (primaryFallback != null && FontCatalog2.GetRegistry().IsUsable(primaryFallback, b, g, e))
        {
            return primaryFallback;
        }
        if (secondaryFallback != null && FontCatalog2.GetRegistry().IsUsable(secondaryFallback, b, g, e))
        {
            return secondaryFallback;
        }
        if (allowSystemFonts)
        {
            string defaultFamily = SystemFontLookup.GetDefaultFamily();
            if (defaultFamily != null && FontCatalog2.GetRegistry().IsUsable(defaultFamily, b, g, e))
            {
                return defaultFamily;
            }
            if (FontCatalog2.GetRegistry().IsUsable(DiagnosticLog.DefaultFonts.GetDefaultFamily(), b, g, e))
            {
                return DiagnosticLog.DefaultFonts.GetDefaultFamily();
            }
            // The Unicode default family is only tried when e is true, and then it is checked with
            // true.
            if (e && FontCatalog2.GetRegistry().IsUsable(DiagnosticLog.DefaultFonts.GetUnicodeFamily(), b, g, true))
            {
                return DiagnosticLog.DefaultFonts.GetUnicodeFamily();
            }
        }
        return null;
    }
}
