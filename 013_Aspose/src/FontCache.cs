using System;
using System.Collections.Generic;
using System.Text;
using Aspose.Drawing;

internal sealed class FontCache
{
    /// <summary>
    /// All the fonts available in the system for fast lookup.
    /// </summary>
    private readonly FontIndex<ResourceEntry> _availableFonts;

    /// <summary> Key is the font name </summary>
    /// <remarks> Case insensitive </remarks>
    private readonly Dictionary<string, FontFamilyCache> _fontEntries = DictionaryFactory.CreateCaseInsensitiveDictionary<FontFamilyCache>();

    /// <summary>
    /// Guards access to the cached font entries.
    /// </summary>
    private readonly object _fontRemapLock = new();

    /// <summary>
    /// Initializes a new instance of the <see cref="FontCache" /> class.
    /// </summary>
    /// <param name="fontPaths">Font paths to load</param>
    internal FontCache(FontDataSource[] fontPaths)
    {
        _availableFonts = CreateAvailableFontFamiliesList(fontPaths);
    }

    /// <summary>
    /// Words that are dropped from a font name when trying to resolve it to a known font family
    /// </summary>
    private static readonly List<string> _altIndicatorsFontTerms = new()
        { "emoji", "math", "symbol" };

    /// <summary>
    /// Gets the font for the specific font properties
    /// </summary>
    public FontDescriptor3 FindFont(string fontName, FontStyle fontStyle, bool useFontFallback)
    {
        var entry = ResolveFont(fontName, fontStyle, useFontFallback);
        if (entry is null)
        {
            string newFontName = null;
            switch (fontName)
            {
                case "定体":
                    newFontName = "fantasy";
                    break;

                case "楷体":
                    newFontName = "cursive";
                    break;

                case "黑体":
                    newFontName = "sans-serif";
                    break;

                case "宋体":
                    newFontName = "serif";
                    break;

                case "仿宋":
                    newFontName = "monospace";
                    break;

                default:
                    // Compared here rather than as a case label because the name comes from a
                    // method call, not a constant.
                    if (fontName == StringTable.GetString(2013321718))
                    {
                        newFontName = "fantasy";
                    }
                    else
                    {
                        // A name that resolves, even after dropping variant words, is retried once
                        // through ResolveFont with fallback enabled.
                        TryResolveFontFamilyName(fontName, out newFontName);
                    }
                    break;
            }

            if (CommonHelpers.IsNotNullOrEmpty(newFontName))
            {
                // Only the remapped name is retried; if that also fails, null is returned.
                entry = ResolveFont(newFontName, fontStyle, useFontFallback: true);
            }
        }

        return entry;
    }

    /// <summary>
    /// Attempts to get the name of a font family, falling back to the name without variant words
    /// </summary>
    private static bool TryResolveFontFamilyName(string fontName, out string familyName)
    {
        try
        {
            FontFamily family;
            try
            {
                family = new FontFamily(fontName);
            }
            catch (ArgumentException)
            {
                // Only an ArgumentException leads to the cleaned-name retry; any other failure
                // goes straight to returning false.
                if (ParseFontNameToValidFontFamily(fontName, out var parsedName))
                {
                    family = new FontFamily(parsedName);
                }
                else
                {
                    // Rethrown when no variant word was found, so the outer catch reports failure.
                    throw;
                }
            }

            familyName = family.Name;
            return true;
        }
        catch (Exception)
        {
            familyName = null;
            return false;
        }
    }

    /// <summary>
    /// Attempts to resolve an invalid font family string to a known working font
    /// </summary>
    private static bool ParseFontNameToValidFontFamily(string fontName, out string fontFamily)
    {
        bool fontNameMatchesFontFamilyTerms = false;
        fontFamily = null;

        StringBuilder sb = new(fontName.Length);

        // Splits on single spaces only; repeated spaces give empty parts that add extra spaces,
        // and only the trailing ones are trimmed.
        var splitValue = fontName.Split(new[] { ' ' });
        for (int i = 0; i < splitValue.Length; i++)
        {
            var search = splitValue[i];

            // Matching is case-insensitive per word, so "Noto Color Emoji" becomes "Noto Color"
            // and returns true.
            if (_altIndicatorsFontTerms.Contains(search.ToLower()))
            {
                fontNameMatchesFontFamilyTerms = true;
            }
            else
            {
                sb.Append(splitValue[i]).Append(' ');
            }
        }

        fontFamily = sb.ToString();
        fontFamily = fontFamily.TrimEnd();

        // Returns false when no variant word was dropped, even though fontFamily is still set to
        // the rebuilt name.
        return fontNameMatchesFontFamilyTerms;
    }

    public static string GetGenericSerifName()
    {
        return FontFamily.GenericSerif.Name;
    }

    /// <summary>
    /// Gets a font resolver using the generic serif font
    /// </summary>
    public FontDescriptor3 FindDefaultFont(FontStyle style)
    {
        // "Times New Roman" is tried first; the platform's generic serif family is used only if it
        // does not resolve.
        FontDescriptor3 entry = ResolveFont("Times New Roman", style, useFontFallback: false);
        entry ??= ResolveFont(GetGenericSerifName(), style, useFontFallback: false);
        return entry;
    }

    /// <summary>
    /// Gets any font resolver that can be found
    /// </summary>
    public FontDescriptor3 FindAnyRegularFont()
    {
        // Returns the first entry in index order whose family resolves in regular style, or null
        // when none does or the index is empty.
        foreach (ResourceEntry family in _availableFonts.Values)
        {
            FontDescriptor3 font = ResolveFont(family.GetKey(), FontStyle.Regular, false);
            if (font != null)
            {
                return font;
            }
        }

        return null;
    }

    /// <summary>
    /// Looks in existing font collections for a font family with the specified name and gets its font resolver.
    /// </summary>
    /// <returns>If found returns the font resolver, otherwise null</returns>
    public FontDescriptor3 ResolveFont(string fontName, FontStyle fontStyle, bool useFontFallback)
    {
        FontFamilyCache fontEntry;

        lock (_fontRemapLock)
        {
            // A failed Add is not cached, so a later call with the same name tries again instead
            // of getting a stored null.
            if (!_fontEntries.TryGetValue(fontName, out fontEntry))
            {
                try
                {
                    fontEntry = Add(fontName);

                    // The lock covers only the lookup and insert; GetFontForStyle runs outside it
                    // on the cached entry.
                    _fontEntries[fontName] = fontEntry;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        // The final argument is true only when the style is both bold and italic and fallback was
        // not requested; every other style passes false.
        return fontEntry.GetFontForStyle(fontStyle, fontStyle == (FontStyle.Bold | FontStyle.Italic) && !useFontFallback);
    }

    /// <summary>
    ///  Returns an array of font name and font file location pairs for caching
    /// </summary>
    public FontInfoItem[] GetInstalledFonts()
    {
        var names = new FontInfoItem[_availableFonts.Count];

        for (int i = 0; i < _availableFonts.Values.Count; i++)
        {
            var family = _availableFonts.Values[i];
            // The file name is null when the entry has no handler.
            names[i] = new FontInfoItem(family.GetKey(), family.GetHandler() != null ? family.GetHandler().Name : null);
        }

        return names;
    }

    public void ClearCache()
    {
        lock (_fontRemapLock)
        {
            // Only resolved entries are cleared; the index of installed fonts built in the
            // constructor stays.
            _fontEntries.Clear();
        }
    }

    /// <summary>
    /// Creates a font resolver with the given name.
    /// </summary>
    private FontFamilyCache Add(string familyName)
    {
        var proto = new FontFamilyCache(familyName);

        foreach (var availableFont in _availableFonts.Values)
        {
            // An entry matches on its key or its value, ignoring case; each match loads its fonts
            // afresh.
            if (StringHelpers.EqualsIgnoreCase(familyName, availableFont.GetKey()) ||
                StringHelpers.EqualsIgnoreCase(familyName, availableFont.GetValue()))
            {
                var loader = new FontLoader();

                var resolver = loader.LoadFont(availableFont.GetOwner(), availableFont.GetValue());

                // Only loaded fonts that actually contain the family name are kept, so the result
                // can be an empty cache.
                if (resolver.Exists(familyName))
                {
                    proto.Add(resolver);
                }
            }
        }

        return proto;
    }

    /// <summary>
    /// Get all the names (including generic names on the current system) of all the fonts that are supported for the current OS
    /// </summary>
    private static FontIndex<ResourceEntry> CreateAvailableFontFamiliesList(FontDataSource[] fontPaths)
    {
        var availableFonts = new FontIndex<ResourceEntry>(false);
        ResourceEntry[] metadataFonts;
        var loader = new FontLoader();

        foreach (var fontPath in fontPaths)
        {
            try
            {
                metadataFonts = loader.LoadFonts(fontPath);
                if (metadataFonts != null)
                {
                    foreach (ResourceEntry metadataFont in metadataFonts)
                    {
                        ResourceEntry existingFont;
                        // A later source replaces an entry with the same value only when the new
                        // one is enabled, so the first loaded entry stays otherwise.
                        if (!availableFonts.TryGetValue(metadataFont.GetValue(), out existingFont) || metadataFont.IsEnabled())
                        {
                            availableFonts[metadataFont.GetValue()] = metadataFont;
                        }

                        // When the value was already known under a different key, the new entry is
                        // also indexed by its own key, unless that key is taken.
                        if (existingFont != null && existingFont.GetKey() != metadataFont.GetKey() && !availableFonts.ContainsKey(metadataFont.GetKey()))
                        {
                            availableFonts[metadataFont.GetKey()] = metadataFont;
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }

        return availableFonts;
    }
}
