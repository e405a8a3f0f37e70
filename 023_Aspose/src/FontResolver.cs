/*
 * Maps a logical font to a DataSource3 through up to three steps. First the registry is asked for
 * the font's own family name and style. If that fails and the font's charset is one of five
 * values, a substitute table for that charset group is tried. Last comes a system locator whose
 * hits are kept in a shared cache, then a fixed default family name. The four substitute tables
 * are filled once by the static constructor and only read afterwards. The result cache is static
 * and shared across threads, so it is used only under a lock.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

/// <summary>
/// Resolves fonts for logical fonts, with fallbacks for East Asian character sets.
/// </summary>
internal sealed class FontResolver
{
    /// <summary>
    /// FindFont compares these values with font.O to pick a substitute table. 129 and 130 both lead
    /// to the hangul table, and any other charset skips the table step.
    /// </summary>
    private const int ShiftFendeviaCharset = 128;
    private const int HangulCharset = 129;
    private const int JohabCharset = 130;
    private const int Gb2312Charset = 134;
    private const int ChineseBig5Charset = 136;

    /// <summary>
    /// Shared by all callers and keyed by the hash of the logical font. Only successful system
    /// lookups are stored here, and every access locks this dictionary.
    /// </summary>
    private static readonly Dictionary<int, DataSource3> resolvedFonts = new Dictionary<int, DataSource3>();

    /// <summary>
    /// The logical font each entry of resolvedFonts was stored for, under the same hash.
    /// </summary>
    private static readonly Dictionary<int, CacheKey> resolvedFontKeys = new Dictionary<int, CacheKey>();

    /// <summary>
    /// Each table maps a requested family name to a substitute family name. FindInFamilies looks
    /// the name up by key and also scans all values as a last resort.
    /// </summary>
    private static Dictionary<string, string> shiftFendeviaFamilies =
        new Dictionary<string, string>();

    private static Dictionary<string, string> hangulFamilies =
        new Dictionary<string, string>();

    private static Dictionary<string, string> gb2312Families =
        new Dictionary<string, string>();

    private static Dictionary<string, string> big5Families =
        new Dictionary<string, string>();

    /// <summary>
    /// Runs once, before first use of the class. Dictionary.Add throws on a repeated key, so every
    /// key in a table must be distinct or type initialization fails.
    /// </summary>
    static FontResolver()
    {
        shiftFendeviaFamilies.Add(ResourceCache.Lookup(596886516), ResourceCache.Lookup(596886511));
        shiftFendeviaFamilies.Add(ResourceCache.Lookup(596886492), ResourceCache.Lookup(596886475));
        shiftFendeviaFamilies.Add(ResourceCache.Lookup(596886328), ResourceCache.Lookup(596886293));
        shiftFendeviaFamilies.Add(ResourceCache.Lookup(596886277), ResourceCache.Lookup(596886386));
        hangulFamilies.Add(ResourceCache.Lookup(596886370), ResourceCache.Lookup(596886359));
        hangulFamilies.Add(ResourceCache.Lookup(596886342), ResourceCache.Lookup(596886347));
        hangulFamilies.Add(ResourceCache.Lookup(596886203), ResourceCache.Lookup(596886188));
        hangulFamilies.Add(ResourceCache.Lookup(596886175), ResourceCache.Lookup(596886144));
        hangulFamilies.Add(ResourceCache.Lookup(596886257), ResourceCache.Lookup(596886244));
        hangulFamilies.Add(ResourceCache.Lookup(596886249), ResourceCache.Lookup(596886236));
        hangulFamilies.Add(ResourceCache.Lookup(596886208), ResourceCache.Lookup(596886071));
        hangulFamilies.Add(ResourceCache.Lookup(596886075), ResourceCache.Lookup(596886062));
        hangulFamilies.Add(ResourceCache.Lookup(596886032), ResourceCache.Lookup(596886017));
        hangulFamilies.Add(ResourceCache.Lookup(596886133), ResourceCache.Lookup(596886126));
        hangulFamilies.Add(ResourceCache.Lookup(596886107), ResourceCache.Lookup(596886964));
        hangulFamilies.Add(ResourceCache.Lookup(596886954), ResourceCache.Lookup(596886939));
        hangulFamilies.Add(ResourceCache.Lookup(596887031), ResourceCache.Lookup(596887022));
        hangulFamilies.Add(ResourceCache.Lookup(596887007), ResourceCache.Lookup(596886988));
        hangulFamilies.Add(ResourceCache.Lookup(596886847), ResourceCache.Lookup(596886828));
        hangulFamilies.Add(ResourceCache.Lookup(596886809), ResourceCache.Lookup(596886900));
        hangulFamilies.Add(ResourceCache.Lookup(596886892), ResourceCache.Lookup(596886877));
        hangulFamilies.Add(ResourceCache.Lookup(596886708), ResourceCache.Lookup(596886693));
        hangulFamilies.Add(ResourceCache.Lookup(596886673), ResourceCache.Lookup(596886664));
        hangulFamilies.Add(ResourceCache.Lookup(596886754), ResourceCache.Lookup(596886741));
        gb2312Families.Add(ResourceCache.Lookup(596886745), ResourceCache.Lookup(596886732));
        gb2312Families.Add(ResourceCache.Lookup(596886577), ResourceCache.Lookup(596886564));
        gb2312Families.Add(ResourceCache.Lookup(596886569), ResourceCache.Lookup(596886542));
        gb2312Families.Add(ResourceCache.Lookup(596886648), ResourceCache.Lookup(596886609));
        gb2312Families.Add(ResourceCache.Lookup(596886604), ResourceCache.Lookup(596887475));
        gb2312Families.Add(ResourceCache.Lookup(596887461), ResourceCache.Lookup(596887444));
        gb2312Families.Add(ResourceCache.Lookup(596887449), ResourceCache.Lookup(596887432));
        gb2312Families.Add(ResourceCache.Lookup(596887526), ResourceCache.Lookup(596887529));
        gb2312Families.Add(ResourceCache.Lookup(596887515), ResourceCache.Lookup(596887498));
        gb2312Families.Add(ResourceCache.Lookup(596887355), ResourceCache.Lookup(596887338));
        gb2312Families.Add(ResourceCache.Lookup(596887324), ResourceCache.Lookup(596887311));
        gb2312Families.Add(ResourceCache.Lookup(596887408), ResourceCache.Lookup(596887395));
        gb2312Families.Add(ResourceCache.Lookup(596887379), ResourceCache.Lookup(596887362));
        gb2312Families.Add(ResourceCache.Lookup(596887221), ResourceCache.Lookup(596887204));
        gb2312Families.Add(ResourceCache.Lookup(596887209), ResourceCache.Lookup(596887192));
        gb2312Families.Add(ResourceCache.Lookup(596887179), ResourceCache.Lookup(596887270));
        gb2312Families.Add(ResourceCache.Lookup(596887272), ResourceCache.Lookup(596887239));
        gb2312Families.Add(ResourceCache.Lookup(596887241), ResourceCache.Lookup(596887098));
        gb2312Families.Add(ResourceCache.Lookup(596887084), ResourceCache.Lookup(596887059));
        big5Families.Add(ResourceCache.Lookup(596887046), ResourceCache.Lookup(596887049));
        big5Families.Add(ResourceCache.Lookup(596887160), ResourceCache.Lookup(596887149));
        big5Families.Add(ResourceCache.Lookup(596887135), ResourceCache.Lookup(596887116));
        big5Families.Add(ResourceCache.Lookup(596887993), ResourceCache.Lookup(596887956));
        big5Families.Add(ResourceCache.Lookup(596887938), ResourceCache.Lookup(596888055));
    }

    public FontResolver()
    {
    }

    /// <summary>
    /// Gets <see cref="DataSource3"/> by logical font.
    /// </summary>
    /// <param name="font">Logical font.</param>
    /// <returns><see cref="DataSource3"/> or null if such font doesn't exists.</returns>
    internal static DataSource3 FindFont(CacheKey font)
    {
        DataSource3 result = null;

        string familyName = font.Y;
        // An empty family name skips both name-based steps and goes straight to the fallback.
        if (familyName != string.Empty)
        {
            // The style is derived once and reused for every registry lookup on this path.
            FontStyle style = FontFactory2.mvy(font);

            result = ResolveFont(familyName, style);

            // Substitute tables are consulted only after the font's own family name fails to
            // resolve.
            if (result == null)
            {
                if (font.O == ShiftFendeviaCharset)
                {
                    result = FindInFamilies(familyName, style, shiftFendeviaFamilies);
                }
                else if (
                    font.O == HangulCharset ||
                    font.O == JohabCharset)
                {
                    result = FindInFamilies(familyName, style, hangulFamilies);
                }
                else if (font.O == Gb2312Charset)
                {
                    result = FindInFamilies(familyName, style, gb2312Families);
                }
                else if (font.O == ChineseBig5Charset)
                {
                    result = FindInFamilies(familyName, style, big5Families);
                }
            }
        }

        // Reached when the family name is empty, when no table applies, or when every name-based
        // lookup failed.
        if (result == null)
        {
            result = FindFallbackFont(font);
        }

        return result;
    }

    /// <summary>
    /// Returns null without scanning when familyName is not a key. Otherwise it tries the mapped
    /// substitute first. If that fails, it tries every value in the table in turn and returns the
    /// first that resolves. For example, if the mapped substitute X fails, the scan visits each
    /// value and retries X along the way.
    /// </summary>
    private static DataSource3 FindInFamilies(
        string familyName, FontStyle style, Dictionary<string, string> families)
    {
        DataSource3 result = null;

        if (families.ContainsKey(familyName))
        {
            result = ResolveFont(families[familyName], style);

            if (result == null)
            {
                foreach (string substitute in families.Values)
                {
                    result = ResolveFont(substitute, style);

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
    /// Every name lookup in this class goes through this wrapper over the registry's single
    /// instance.
    /// </summary>
    private static DataSource3 ResolveFont(string familyName, FontStyle style)
    {
        return FontRegistry.GetInstance().ResolveFont(
            familyName,
            style);
    }

    /// <summary>
    /// Tries the shared cache, then SystemFontLocator, then a fixed family name with the font's
    /// style.
    /// </summary>
    private static DataSource3 FindFallbackFont(CacheKey font)
    {
        DataSource3 result = null;

        // A cache entry is used only by the font it was stored for; a font whose KeyComparer hash
        // collides with a stored one is not cached.
        int key = KeyComparer.Default.GetHashCode(font);
        // Both dictionaries are read and written only inside a lock on resolvedFonts, so one lock
        // keeps them consistent.
        lock (resolvedFonts)
        {
            // A matching hash alone is not enough. The stored logical font must also compare
            // equal, so a colliding font never receives another font's result.
            if (resolvedFonts.ContainsKey(key) && KeyComparer.Default.Equals(resolvedFontKeys[key], font))
            {
                return resolvedFonts[key];
            }
        }

        // The locator runs outside the lock, so two threads asking for the same font can both call
        // it. Only the first result gets stored.
        result = SystemFontLocator.d(FontRegistry.GetInstance(), font);
        if (result != null)
        {
            lock (resolvedFonts)
            {
                // Keeps the first entry under a hash. This also leaves an existing entry unchanged
                // when a different font with the same hash arrives.
                if (!resolvedFonts.ContainsKey(key))
                {
                    resolvedFonts.Add(key, result);
                    resolvedFontKeys.Add(key, font);
                }
            }
        }

        // Null results are never cached, so fonts the locator cannot find repeat the locator call
        // every time. This last lookup's result is returned as is, even when it is null.
        if (result == null)
        {
            result = FontRegistry.GetInstance().ResolveFontNamed(ResourceCache.Lookup(596700968), FontFactory2.mvy(font), null);
        }

        return result;
    }
}
