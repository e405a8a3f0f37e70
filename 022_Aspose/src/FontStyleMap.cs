/*
 * Static table mapping seven style-name strings to FontStyle values: one to Bold and Italic
 * combined, two to Regular, three to Bold and one to Italic. The initializer adds the entries one
 * by one, so two keys with the same text would throw when the type initializes.
 */
using System.Collections.Generic;
using Aspose.PSD;

#pragma warning disable 108

internal static class FontStyleMap
{
    internal static readonly Dictionary<string, FontStyle> styleByName = new Dictionary<string, FontStyle>
    {
        { StringTable.szd(1625666167), FontStyle.Bold | FontStyle.Italic },
        { StringTable.szd(1625666137), FontStyle.Regular },
        { StringTable.szd(1625613405), FontStyle.Bold},
        { StringTable.szd(1625613384), FontStyle.Italic},
        { StringTable.szd(1625595916), FontStyle.Regular},
        { StringTable.szd(1625666135), FontStyle.Bold },
        { StringTable.szd(1625666117), FontStyle.Bold}
    };
}

#pragma warning restore 108
