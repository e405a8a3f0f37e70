using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Manages loaded fonts.
/// </summary>
internal sealed class FontCatalog
{
    /// <summary>
    /// Faces from all font sources, keyed by label.
    /// </summary>
    private readonly FontDictionary _systemTrueTypeFontDict;
    private readonly object _metricsLockObj = new object();
    /// <summary>
    /// Case-insensitive, so "arial" and "Arial" share one cache entry. It is written only under
    /// _metricsLockObj but read without it on the fast path.
    /// </summary>
    private readonly IDictionary _fontMetricsDict = CollectionFactory.CreateCaseInsensitiveTable();

    /// <summary>
    /// Создает начальное состояние менеджера загруженных шрифтов
    /// </summary>
    internal FontCatalog(StreamSource2[] fontSources)
    {
        this._systemTrueTypeFontDict = GetSystemTrueTypeFontDict(fontSources);
    }
    /// <summary>
    /// Семейство шрифтов, используемое по умолчанию
    /// </summary>
    public static readonly string DefaultFontFamily = RuntimePlatform.IsNotWindows() ? "Liberation Sans" : "Microsoft Sans Serif";

    [PortingHint(false)]
    private static FontDictionary GetSystemTrueTypeFontDict(StreamSource2[] fontSources)
    {
        var result = new FontDictionary(false);
        ResourceEntry2[] entries;
        var processor = new FontFileProcessor();

        /* Обходим источники шрифтов */
        foreach (var source in fontSources)
        {
            // A source that throws while loading is skipped silently, so one bad file does not
            // stop the scan.
            try
            {
                entries = processor.LoadFaces(source);
                if (entries != null)
                {
                    foreach (var entry in entries)
                    {
                        /* Если не нашли шрифт в уже просмотренных, добавляем его */
                        if ((result[entry.GetLabel()] == null) || entry.IsActive())
                        {
                            result[entry.GetLabel()] = entry;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        return result;
    }

    /// <summary>
    /// Gets the specified loaded font.
    /// </summary>
    /// <param name="sFamilyName">Name of the table font.</param>
    /// <param name="iFontStyle">The font style.</param>
    /// <param name="checkArial">Check substitutes flag.</param>
    /// <returns>The font object with specified name and style</returns>
    public FontDescriptor2 FindFont(string sFamilyName, System.Drawing.FontStyle iFontStyle, bool checkArial)
    {
        /* Return from cache */
        FontDescriptor2 fontMetrics = GetFontMetrics(sFamilyName, iFontStyle);

        /* Font file not found, replacing by default */
        string retryFontName = null;

        // Five names have fixed substitutes. Any other name is retried only when checkArial is
        // set, using the name System.Drawing reports for that family.
        if (fontMetrics == null)
        {
            if (sFamilyName == StringDecoder.DecodeString(312945467))
                retryFontName = StringDecoder.DecodeString(312485381);
            else if (sFamilyName == StringDecoder.DecodeString(313135678))
                retryFontName = StringDecoder.DecodeString(313136593);
            else if (sFamilyName == StringDecoder.DecodeString(313135666))
                retryFontName = StringDecoder.DecodeString(313136608);
            else if (sFamilyName == StringDecoder.DecodeString(313136584))
                retryFontName = StringDecoder.DecodeString(313136629);
            else if (sFamilyName == StringDecoder.DecodeString(313136605))
                retryFontName = StringDecoder.DecodeString(313136517);
            else if (checkArial)
                TestFontExistence(sFamilyName, out retryFontName);

            /* Try for substituted family name */
            if (DataHelper.buvm(retryFontName))
                fontMetrics = GetFontMetrics(retryFontName, iFontStyle);
        }
        return fontMetrics;
    }

    /// <summary>
    /// System.Drawing throws for unknown families; that case yields a null name and false.
    /// </summary>
    private static bool TestFontExistence(string familyName, out string resolvedName)
    {
        try
        {
            using (var family = new System.Drawing.FontFamily(familyName))
            {
                resolvedName = family.Name;
            }
            return true;
        }
        catch (Exception)
        {
            resolvedName = null;
            return false;
        }
    }

    public FontDescriptor2 GetDefaultFont(System.Drawing.FontStyle iFontStyle)
    {
        // Null when the default family is not among the loaded sources.
        return GetFontMetrics(DefaultFontFamily, iFontStyle);
    }

    public FontDescriptor2 GetFirstAvailableFont()
    {
        // The order of GetValueList decides which font counts as first.
        foreach (ResourceEntry2 entry in _systemTrueTypeFontDict.GetValueList())
        {
            /* Try to get font metrics */
            FontDescriptor2 font = GetFontMetrics(entry.GetKey(), System.Drawing.FontStyle.Regular);
            if (font != null)
                return font;
        }
        return null;
    }

    /// <summary>
    /// Получает все доступные системные или загруженные шрифты 
    /// </summary>
    public List<string> GetFontNames()
    {
        if (_systemTrueTypeFontDict == null)
            return null;

        var result = new List<string>();
        foreach (var value in _systemTrueTypeFontDict.GetKeyList())
            result.Add(value.ToString());

        return result;
    }
    /// <summary>
    /// Удаляет все загруженные шрифты
    /// </summary>
    public void ClearFonts()
    {
        /* Clear font dictionary */
        if (_systemTrueTypeFontDict != null)
        {
            // Cached metrics in _fontMetricsDict are kept, so families already looked up still
            // resolve after clearing.
            _systemTrueTypeFontDict.Clear();
        }
    }

    [PortingHint(false)]
    private FontDescriptor2 GetFontMetrics(string familyName, System.Drawing.FontStyle style)
    {
        /* Try to get metrics */
        FontStyleCache result = _fontMetricsDict[familyName] as FontStyleCache;
        /* No cached value */
        if (result == null)
        {

            // The second lookup inside the lock stops two threads from building the same family
            // twice.
            lock (_metricsLockObj)
            {
                /* Some one else caches font */
                result = _fontMetricsDict[familyName] as FontStyleCache;
                if (result == null)
                {
                    /* Do cache font */
                    try
                    {
                        result = CreateFontMetrics(familyName);
                        _fontMetricsDict[familyName] = result;
                    }
                    catch (Exception)
                    {
                        // A failed build is not cached, so the next call for that family tries
                        // again.
                        return null;
                    }
                }
            }
        }
        /* Return metrics from cache */
        return result.Find(style, false);
    }

    /// <summary>
    /// Collects every face whose key equals the family ignoring case and that passes cket. A family
    /// with no match gives an empty cache, which is still stored.
    /// </summary>
    private FontStyleCache CreateFontMetrics(string familyName)
    {
        /* Fonts metrics container */
        var result = new FontStyleCache(familyName);
        /* Find child fonts */
        foreach (ResourceEntry2 value in _systemTrueTypeFontDict.GetValueList())
        {
            if (!StringHelpers.EqualsIgnoreCase(familyName, value.GetKey()))
                continue;

            var processor = new FontFileProcessor();
            var face = processor.Load(value.GetPayload(), value.GetLabel());
            if (face.cket(familyName))
            {
                /* Add correct font face */
                result.Add(face);
            }
        }
        /* Return font metrics, found for name */
        return result;
    }
}
