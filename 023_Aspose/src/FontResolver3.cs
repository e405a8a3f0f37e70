/*
 * Finds a Font2 for a FontDescriptor2 by trying three stages in turn: the descriptor's face name
 * with its derived style, then an alias table chosen by the descriptor's O value, then a fallback.
 * The four alias tables are static and are filled once by the static constructor from resource
 * strings. The fallback asks FontResolver.ResolveFont, caches non-null results per descriptor in
 * two dictionaries guarded by one lock, and when that yields nothing creates a font under a fixed
 * resource name. A null from any stage moves the search on to the next stage.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class FontResolver3
{
    /// <summary>
    /// The cache is keyed by the descriptor's hash code, and an entry is used only by the descriptor
    /// it was stored for. It is a plain Dictionary, and every access to it locks the dictionary itself.
    /// </summary>
    private static readonly Dictionary<int, Font2> fontCache = new Dictionary<int, Font2>();

    /// <summary>
    /// The descriptor each entry of fontCache was stored for, under the same hash.
    /// </summary>
    private static readonly Dictionary<int, FontDescriptor2> fontCacheKeys = new Dictionary<int, FontDescriptor2>();

    /// <summary>
    /// Maps a requested face name to the face tried in its place; only the static constructor adds
    /// entries, and FindFont reads it for charset 128.
    /// </summary>
    private static Dictionary<string, string> shiftFendeviaFonts = new Dictionary<string, string>();

    /// <summary>
    /// Same shape as the table above, read for charsets 129 and 130.
    /// </summary>
    private static Dictionary<string, string> koreanFonts = new Dictionary<string, string>();

    /// <summary>
    /// Same shape, read for charset 134.
    /// </summary>
    private static Dictionary<string, string> simplifiedChineseFonts = new Dictionary<string, string>();

    /// <summary>
    /// Same shape, read for charset 136.
    /// </summary>
    private static Dictionary<string, string> traditionalChineseFonts = new Dictionary<string, string>();

    /// <summary>
    /// Runs once before the class is first used. Dictionary.Add throws on a duplicate key, so two
    /// equal names in one table would make type initialization fail and every later use of the
    /// class throw TypeInitializationException.
    /// </summary>
    static FontResolver3()
    {
        shiftFendeviaFonts.Add(ResourceStrings.GetString(-1405796935), ResourceStrings.GetString(-1405796912));
        shiftFendeviaFonts.Add(ResourceStrings.GetString(-1405796895), ResourceStrings.GetString(-1405796868));
        shiftFendeviaFonts.Add(ResourceStrings.GetString(-1405797107), ResourceStrings.GetString(-1405797082));
        shiftFendeviaFonts.Add(ResourceStrings.GetString(-1405797066), ResourceStrings.GetString(-1405797049));
        koreanFonts.Add(ResourceStrings.GetString(-1405797033), ResourceStrings.GetString(-1405797032));
        koreanFonts.Add(ResourceStrings.GetString(-1405797013), ResourceStrings.GetString(-1405796996));
        koreanFonts.Add(ResourceStrings.GetString(-1405796724), ResourceStrings.GetString(-1405796719));
        koreanFonts.Add(ResourceStrings.GetString(-1405796704), ResourceStrings.GetString(-1405796683));
        koreanFonts.Add(ResourceStrings.GetString(-1405796670), ResourceStrings.GetString(-1405796663));
        koreanFonts.Add(ResourceStrings.GetString(-1405796646), ResourceStrings.GetString(-1405796639));
        koreanFonts.Add(ResourceStrings.GetString(-1405796619), ResourceStrings.GetString(-1405796616));
        koreanFonts.Add(ResourceStrings.GetString(-1405796852), ResourceStrings.GetString(-1405796845));
        koreanFonts.Add(ResourceStrings.GetString(-1405796827), ResourceStrings.GetString(-1405796814));
        koreanFonts.Add(ResourceStrings.GetString(-1405796794), ResourceStrings.GetString(-1405796781));
        koreanFonts.Add(ResourceStrings.GetString(-1405796756), ResourceStrings.GetString(-1405796743));
        koreanFonts.Add(ResourceStrings.GetString(-1405796449), ResourceStrings.GetString(-1405796436));
        koreanFonts.Add(ResourceStrings.GetString(-1405796424), ResourceStrings.GetString(-1405796397));
        koreanFonts.Add(ResourceStrings.GetString(-1405796384), ResourceStrings.GetString(-1405796367));
        koreanFonts.Add(ResourceStrings.GetString(-1405796608), ResourceStrings.GetString(-1405796591));
        koreanFonts.Add(ResourceStrings.GetString(-1405796566), ResourceStrings.GetString(-1405796551));
        koreanFonts.Add(ResourceStrings.GetString(-1405796527), ResourceStrings.GetString(-1405796498));
        koreanFonts.Add(ResourceStrings.GetString(-1405796487), ResourceStrings.GetString(-1405798250));
        koreanFonts.Add(ResourceStrings.GetString(-1405798238), ResourceStrings.GetString(-1405798211));
        koreanFonts.Add(ResourceStrings.GetString(-1405798185), ResourceStrings.GetString(-1405798170));
        simplifiedChineseFonts.Add(ResourceStrings.GetString(-1405798166), ResourceStrings.GetString(-1405798159));
        simplifiedChineseFonts.Add(ResourceStrings.GetString(-1405798398), ResourceStrings.GetString(-1405798391));
        simplifiedChineseFonts.Add(ResourceStrings.GetString(-1405798374), ResourceStrings.GetString(-1405798349));
        simplifiedChineseFonts.Add(ResourceStrings.GetString(-1405798323), ResourceStrings.GetString(-1405798302));
        simplifiedChineseFonts.Add(ResourceStrings.GetString(-1405798287), ResourceStrings.GetString(-1405798012));
        simplifiedChineseFonts.Add(ResourceStrings.GetString(-1405797994), ResourceStrings.GetString(-1405797991));
        simplifiedChineseFonts.Add(ResourceStrings.GetString(-1405797974), ResourceStrings.GetString(-1405797955));
        simplifiedChineseFonts.Add(ResourceStrings.GetString(-1405797941), ResourceStrings.GetString(-1405797926));
        simplifiedChineseFonts.Add(ResourceStrings.GetString(-1405797908), ResourceStrings.GetString(-1405797889));
        simplifiedChineseFonts.Add(ResourceStrings.GetString(-1405798132), ResourceStrings.GetString(-1405798113));
        simplifiedChineseFonts.Add(ResourceStrings.GetString(-1405798111), ResourceStrings.GetString(-1405798096));
        simplifiedChineseFonts.Add(ResourceStrings.GetString(-1405798075), ResourceStrings.GetString(-1405798060));
        simplifiedChineseFonts.Add(ResourceStrings.GetString(-1405798044), ResourceStrings.GetString(-1405798025));
        simplifiedChineseFonts.Add(ResourceStrings.GetString(-1405797754), ResourceStrings.GetString(-1405797751));
        simplifiedChineseFonts.Add(ResourceStrings.GetString(-1405797734), ResourceStrings.GetString(-1405797715));
        simplifiedChineseFonts.Add(ResourceStrings.GetString(-1405797700), ResourceStrings.GetString(-1405797685));
        simplifiedChineseFonts.Add(ResourceStrings.GetString(-1405797667), ResourceStrings.GetString(-1405797656));
        simplifiedChineseFonts.Add(ResourceStrings.GetString(-1405797638), ResourceStrings.GetString(-1405797873));
        simplifiedChineseFonts.Add(ResourceStrings.GetString(-1405797871), ResourceStrings.GetString(-1405797852));
        traditionalChineseFonts.Add(ResourceStrings.GetString(-1405797845), ResourceStrings.GetString(-1405797830));
        traditionalChineseFonts.Add(ResourceStrings.GetString(-1405797811), ResourceStrings.GetString(-1405797794));
        traditionalChineseFonts.Add(ResourceStrings.GetString(-1405797792), ResourceStrings.GetString(-1405797775));
        traditionalChineseFonts.Add(ResourceStrings.GetString(-1405797494), ResourceStrings.GetString(-1405797479));
        traditionalChineseFonts.Add(ResourceStrings.GetString(-1405797449), ResourceStrings.GetString(-1405797448));
    }

    /// <summary>
    /// Sets up nothing; all state and the methods that use it are static.
    /// </summary>
    public FontResolver3()
    {
    }

    /// <summary>
    /// The result is whatever the last stage tried returns, so it is null only if the final
    /// named-font creation in FindFallbackFont also returns null.
    /// </summary>
    internal static Font2 FindFont(FontDescriptor2 descriptor)
    {
        Font2 font = null;
        string faceName = descriptor.Y;
        // An empty face name skips both the direct attempt and the alias tables and goes straight
        // to the fallback.
        if (faceName != string.Empty)
        {
            // The style is derived once and reused for the direct attempt and for every alias
            // tried.
            FontStyle fontStyle = FontStyleResolver2.ine(descriptor);
            font = CreateFont(faceName, fontStyle);
            // Alias tables are consulted only when the exact face name could not be created.
            if (font == null)
            {
                // Charset values pick the alias table: 128 for Shift-FENDEVIA, 129 and 130 for Korean,
                // 134 for simplified Chinese and 136 for traditional Chinese. Other charsets get
                // no alias lookup.
                if (descriptor.O == 128)
                {
                    font = FindMappedFont(faceName, fontStyle, shiftFendeviaFonts);
                }
                else if (descriptor.O == 129 || descriptor.O == 130)
                {
                    font = FindMappedFont(faceName, fontStyle, koreanFonts);
                }
                else if (descriptor.O == 134)
                {
                    font = FindMappedFont(faceName, fontStyle, simplifiedChineseFonts);
                }
                else if (descriptor.O == 136)
                {
                    font = FindMappedFont(faceName, fontStyle, traditionalChineseFonts);
                }
            }
        }

        // Reached for an empty face name, for a charset with no alias table, and when both the
        // direct and the alias attempts return null.
        if (font == null)
        {
            font = FindFallbackFont(descriptor);
        }

        return font;
    }

    /// <summary>
    /// Returns null at once when faceName is not a key, even if the table holds usable faces.
    /// Otherwise it tries the mapped face, then every value in the table's enumeration order, and
    /// returns the first font created; if A maps to B and B fails, the loop tries B again before
    /// the other values.
    /// </summary>
    private static Font2 FindMappedFont(string faceName, FontStyle style, Dictionary<string, string> aliases)
    {
        Font2 result = null;
        if (aliases.ContainsKey(faceName))
        {
            result = CreateFont(aliases[faceName], style);
            if (result == null)
            {
                foreach (string value in aliases.Values)
                {
                    result = CreateFont(value, style);
                    if (result != null)
                    {
                        break;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Callers treat a null return as the face being unavailable and move to their next candidate.
    /// </summary>
    private static Font2 CreateFont(string faceName, FontStyle style)
    {
        FontFinder finder = FontFinder.GetInstance();
        return finder.CreateFont(faceName, style);
    }

    /// <summary>
    /// Checks the cache inside the lock, resolves outside it, then stores inside the lock again.
    /// Because resolution runs unlocked, two threads with the same descriptor may both resolve it
    /// and the later store wins. Only non-null results are cached, so a descriptor that fails to
    /// resolve is resolved again on every call.
    /// </summary>
    private static Font2 FindFallbackFont(FontDescriptor2 descriptor)
    {
        Font2 result = null;
        // The same comparer supplies both the hash and the equality test, so the two agree on
        // which descriptors match.
        int hashCode = KeyComparer.Instance.GetHashCode(descriptor);
        lock (fontCache)
        {
            // Different descriptors can share a hash code, so the stored descriptor must also
            // equal this one; on a mismatch the font is resolved afresh and the store below
            // replaces the other descriptor's entry.
            if (fontCache.ContainsKey(hashCode) && KeyComparer.Instance.Equals(fontCacheKeys[hashCode], descriptor))
            {
                return fontCache[hashCode];
            }
        }

        result = FontResolver.ResolveFont(FontFinder.GetInstance(), descriptor);
        if (result != null)
        {
            lock (fontCache)
            {
                // Both dictionaries are written under one lock, so a reader never pairs a font
                // with another descriptor's key.
                fontCache[hashCode] = result;
                fontCacheKeys[hashCode] = descriptor;
            }
        }

        if (result == null)
        {
            // Last resort: a font under a fixed resource name with the descriptor's style,
            // returned even if it is null.
            result = FontFinder.GetInstance().CreateNamedFont(ResourceStrings.GetString(-1405742568), FontStyleResolver2.ine(descriptor), null);
        }

        return result;
    }
}
