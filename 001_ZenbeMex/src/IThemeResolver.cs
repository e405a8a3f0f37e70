/*
 * Resolves font slots to names, theme colors to converters, and integer indexes to FillStyle3,
 * LineFormat and FormatSet values; Reset is also provided.
 */
using ZenbeMex.Themes;

internal interface IThemeResolver
{
    string ResolveName(FontSlot2 slot);

    ColorConverter4 ResolveColor(ThemeColor color);

    FillStyle3 ResolveIndex(int index);

    FillStyle3 ResolveAlternate(int index);

    LineFormat ResolveFont(int index);

    FormatSet ResolveEffect(int index);

    void Reset();
}
