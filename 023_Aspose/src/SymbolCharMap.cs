using System.Text;

/// <summary>
/// Клас, который обеспечивает доступ к различным вспомогательным методам и операциям,
/// которые используются для работы с различными типами шрифтов.
/// </summary>
internal static class SymbolCharMap
{
    /// <summary>
    /// Determine whether a name of external font relates with a Symbol.
    /// </summary>
    /// <param name="baseFont">Base Font name in external font file.</param>
    /// <returns><c>True</c> if a font is Symbol. Otherwise <c>False</c>.</returns>
    public static bool NeedsSymbolMap(string baseFont)
    {
        return baseFont.IndexOf(ResourceCache.Lookup(596677271)) >= 0
            || baseFont.IndexOf(ResourceCache.Lookup(596677272)) >= 0
            || baseFont.IndexOf(ResourceCache.Lookup(596677259)) >= 0
            || !(baseFont.IndexOf(ResourceCache.Lookup(596677371)) < 0);
    }

    /// <summary>
    /// This method prepare a name of font for processing.
    /// </summary>
    /// <param name="name">Full Name of font.</param>
    /// <returns>The substituted font name, or the given name.</returns>
    public static string MapSpecialGlyphName(string name)
    {
        if (name == ResourceCache.Lookup(596677354))
        {
            return ResourceCache.Lookup(596700968);
        }
        else if (name == ResourceCache.Lookup(596677329) || name == ResourceCache.Lookup(596677315))
        {
            return ResourceCache.Lookup(596701011);
        }
        else if (name == ResourceCache.Lookup(596677170))
        {
            return ResourceCache.Lookup(596696786);
        }
        else if (name == ResourceCache.Lookup(596677166))
        {
            return ResourceCache.Lookup(596677136);
        }

        return name;
    }

    /// <summary>
    /// This method returns number without offset for use Symbol or ZapfDingbats font.<para />
    /// Метод возвращает номер без оффсета для использования с Symbol или ZapfDingbats.
    /// </summary>
    /// <param name="ch">Код символа в оригинальном шрифте.</param>
    /// <returns>Код символа в встроенном шрифте.</returns>
    public static char StripPrivateUseOffset(int ch)
    {
        if (!SymbolCharMap.IsPrivateUseChar((ushort)ch))
        {
            return (char)ch;
        }

        return (char)(ch - 0xf000);
    }

    /// <summary>
    /// Converts symbol font encoded as 0xf0xx to 0x00xx codes.
    /// </summary>
    /// <param name="text">The string to decode.</param>
    /// <returns>The decoded string.</returns>
    public static string StripPrivateUseString(string text)
    {
        StringBuilder result = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            result.Append(SymbolCharMap.StripPrivateUseOffset(text[i]));
        }

        return result.ToString();
    }

    /// <summary>
    /// Determines whether specified char code is for symbol font.
    /// </summary>
    /// <param name="ch">The character.</param>
    /// <returns>
    ///     <c>true</c> if is symbol; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsPrivateUseChar(int ch)
    {
        return ch >= 0xf020 && ch <= 0xf0ff;
    }

    /// <summary>
    /// This method returns number with offset for use Symbol
    /// or ZapfDingbats font.<para />
    /// Метод возвращает номер с оффсетом для использования с Symbol
    /// или ZapfDingbats.
    /// </summary>
    /// <param name="ch">Код символа в встроенном шрифте.</param>
    /// <returns>Код символа в оригинальном шрифте.</returns>
    public static char AddPrivateUseOffset(int ch)
    {
        return (char)(ch + 0xf000);
    }
}
