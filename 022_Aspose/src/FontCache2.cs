/*
 * Finds TrueType fonts by family name and style among entries read once at construction from a set
 * of sources. FindFont, FindDefaultFont and FindAnyFont all go through FindInFamily. On the first
 * request for a name, FindInFamily builds a FontFamilyCache from every matching entry and stores
 * it in the families table; later requests reuse it. Writes to that table are serialized with a
 * double-checked lock, while the entry list is read without one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

internal sealed class FontCache2
{
    private readonly ComparerSortedList entries;
    private readonly object syncRoot = new object();
    private readonly IDictionary families = CaseInsensitiveTableFactory.CreateCaseInsensitiveTable();

    internal FontCache2(ChangeHandler[] sources)
    {
        entries = LoadEntries(sources);
    }

    [AutoporterFlag(false)]
    static ComparerSortedList LoadEntries(ChangeHandler[] sources)
    {
        // Entries are keyed by entry.GetValue(). A later entry with the same key replaces an
        // earlier one only when it IsEnabled; the code treats a null lookup as "no entry yet".
        ComparerSortedList list = new ComparerSortedList(false);
        ConfigurationEntry[] found;
        TrueTypeFontProcessor processor = new TrueTypeFontProcessor();
        foreach (ChangeHandler source in sources)
        {
            // A source that throws is skipped by the empty catch, so the remaining sources are
            // still read. Entries already added from the failing source stay in the list.
            try
            {
                found = processor.ReadFontCollectionFromSource(source);
                if (found != null)
                    foreach (ConfigurationEntry entry in found)
                    {
                        ConfigurationEntry existing = (ConfigurationEntry)list[entry.GetValue()];
                        if (existing == null || entry.IsEnabled())
                            list[entry.GetValue()] = entry;
                    }
            }
            catch (Exception)
            { }
        }
        return list;
    }

    public FontInfo FindFont(string name, FontStyle style, bool useSystemName)
    {
        // The exact name is tried first. Only on a miss is a substitute chosen, either from a few
        // fixed names or, for other names when useSystemName is set, from System.Drawing. The
        // lookup is then retried once.
        FontInfo font = this.FindInFamily(name, style);
        string substitute = null;
        if (font == null)
        {
            switch (name)
            {
                case "Times New Roman":
                    substitute = "Times";
                    break;
                case "Courier New":
                    substitute = "Courier";
                    break;
                case "Symbol":
                    substitute = "Symbol";
                    break;
                case "Verdana":
                    substitute = "Symbol";
                    break;
                case "Wingdings":
                    substitute = "Zapf Dingbats";
                    break;
                default:
                    if (useSystemName)
                        TryGetSystemFontName(name, out substitute);
                    break;
            }
            // The retry runs only when StringUtil.auku accepts the substitute. When the default
            // case finds no substitute, the result stays null.
            if (StringUtil.auku(substitute))
                font = this.FindInFamily(substitute, style);
        }
        return font;
    }

    /// <summary>
    /// new FontFamily throws for a name it can't resolve. That is caught and reported as false with
    /// a null name, and the family object is disposed before returning.
    /// </summary>
    static bool TryGetSystemFontName(string name, out string systemName)
    {
        try
        {
            using (FontFamily family = new FontFamily(name))
            {
                systemName = family.Name;
            }
            return true;
        }
        catch (Exception)
        {
            systemName = null;
            return false;
        }
    }

    public FontInfo FindDefaultFont(FontStyle style)
    {
        return this.FindInFamily("Arial", style);
    }

    /// <summary>
    /// Walks entries in list order and returns the first whose key yields a Regular font, or null
    /// when none does or the list is empty.
    /// </summary>
    public FontInfo FindAnyFont()
    {
        foreach (ConfigurationEntry entry in entries.GetValueList())
        {
            FontInfo font = this.FindInFamily(entry.GetKey(), FontStyle.Regular);
            if (font != null)
                return font;
        }
        return null;
    }

    /// <summary>
    /// Returns the list keys, which are each entry's GetValue(), as strings in list order. It
    /// returns null only when entries is null.
    /// </summary>
    public List<string> GetFontNames()
    {
        if (entries == null)
            return null;

        List<string> names = new List<string>();
        foreach (object key in entries.GetKeyList())
            names.Add(key.ToString());
        return names;
    }

    /// <summary>
    /// Only the entry list is emptied. Families already in the families table remain, so names
    /// looked up earlier still resolve.
    /// </summary>
    public void ClearFonts()
    {
        if (entries == null)
            return;

        entries.Clear();
    }

    [AutoporterFlag(false)]
    FontInfo FindInFamily(string name, FontStyle style)
    {
        // The unlocked read serves the common hit. The second read inside the lock keeps two
        // threads from building the same family. If CreateFamily throws, null is returned and
        // nothing is stored, so a later call tries again.
        FontFamilyCache family = (FontFamilyCache)families[name];
        if (family == null)
        {
            lock (syncRoot)
            {
                family = (FontFamilyCache)families[name];
                if (family == null)
                {
                    try
                    {
                        family = this.CreateFamily(name);
                        families[name] = family;
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
            }
        }

        return family.Find(style, false);
    }

    /// <summary>
    /// Reads a font for every entry whose key FontNameMatcher.aixt pairs with the name, using a new
    /// TrueTypeFontProcessor each time. A font is kept only if it ContainsTag(name). A family with
    /// no fonts is still returned and cached.
    /// </summary>
    FontFamilyCache CreateFamily(string name)
    {
        FontFamilyCache family = new FontFamilyCache(name);

        foreach (ConfigurationEntry entry in entries.GetValueList())
        {
            if (FontNameMatcher.aixt(name, entry.GetKey()))
            {
                FontInfo font;
                TrueTypeFontProcessor processor = new TrueTypeFontProcessor();
                font = processor.ReadFontFromSource(entry.GetHandler(), entry.GetValue());
                if (font.ContainsTag(name))
                    family.Add(font);
            }
        }
        return family;
    }
}
