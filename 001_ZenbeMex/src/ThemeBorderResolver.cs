/// <summary>
/// Resolves theme-based colors on styles, table rows, cells and run properties into concrete
/// colors, using the document's theme. Each Border or Shading color goes to qfe.dore with its two
/// companion values and the theme, and any non-null result is written back. Document-wide
/// application walks every style. For a table style it also covers conditional styles that pass
/// fcwr() and have dlwz() formatting, and for every style it covers the value from fiuu(). Rows and
/// cells do nothing without a theme; they handle the bjcw() or dlwz() value only when key 4330 or
/// 3170 is present, and then every border key.
/// </summary>
internal sealed class ThemeBorderResolver
{
    public ThemeBorderResolver()
    {
    }
    internal static void ApplyThemeToDocument(ZenbeMex.Document document)
    {
        ApplyTheme(document.Styles, document.fcrz());
    }
    internal static void ApplyThemeToStyle(ZenbeMex.Style style, ZenbeMex.Themes.Theme theme)
    {
        ZenbeMex.TableStyle tableStyle = style as ZenbeMex.TableStyle;
        if (tableStyle != null)
        {
            ApplyTheme((System.Collections.Generic.IEnumerable<ZenbeMex.ConditionalStyle>)tableStyle.ConditionalStyles.fcwx(), theme);
        }
        ApplyTheme(style.fiuu(), theme);
    }
    private static void ApplyTheme(ZenbeMex.StyleCollection styles, ZenbeMex.Themes.Theme theme)
    {
        // A null collection or null theme makes this do nothing, so ApplyThemeToDocument is
        // harmless on a document without a theme.
        if (styles == null || theme == null)
        {
            return;
        }
        foreach (ZenbeMex.Style style in styles)
        {
            ApplyThemeToStyle(style, theme);
        }
    }
    internal static void ApplyThemeToRow(ZenbeMex.Tables.Row row)
    {
        ZenbeMex.Themes.Theme theme = row.Document.fcrz();
        if (theme == null)
        {
            return;
        }
        RowFormat format = row.fjbi();
        if (format.bedl(4330))
        {
            ApplyTheme(format.bjcw(), theme);
        }
        // Each key in RowFormat.bjci is read and cast to Border. A missing value arrives as null,
        // which the Border overload ignores.
        foreach (int key in RowFormat.bjci.Values)
        {
            ApplyTheme((ZenbeMex.Border)format[key], theme);
        }
    }
    internal static void ApplyThemeToCell(ZenbeMex.Tables.Cell cell)
    {
        ZenbeMex.Themes.Theme theme = cell.Document.fcrz();
        if (theme == null)
        {
            return;
        }
        CellFormatting formatting = cell.fizu();
        if (formatting.bedl(3170))
        {
            ApplyTheme(formatting.dlwz(), theme);
        }
        foreach (int key in CellFormatting.dlvy)
        {
            ApplyTheme((ZenbeMex.Border)formatting[key], theme);
        }
    }
    /// <summary>
    /// Key 500 holds the color, and without it nothing happens. The resolved color replaces the
    /// current one through dhbr only if it is non-null, azhc() is false, and it differs from
    /// properties.Language() by more than 3 in some channel. For example, differences of 2, 3 and 4
    /// give 4, so the color is written; differences of 1, 2 and 3 give 3, so it is not.
    /// </summary>
    internal static void ApplyThemeToProperties(PropertyBag4 properties, ZenbeMex.Themes.Theme theme)
    {
        object color = properties[500];
        if (color == null)
        {
            return;
        }
        ColorValue themeColor = qfe.dore(color, properties[520], properties[510], theme);
        if (themeColor != (ColorValue)null && !themeColor.azhc() && GetColorDistance(properties.Language(), themeColor) > 3)
        {
            properties.dhbr(themeColor);
        }
    }
    /// <summary>
    /// The two color triples are resolved independently, so one can change while the other stays as
    /// it was.
    /// </summary>
    private static void ApplyTheme(ZenbeMex.Shading shading, ZenbeMex.Themes.Theme theme)
    {
        ColorValue color = qfe.dore(shading.firl(), shading.firp(), shading.firn(), theme);
        if (color != (ColorValue)null)
        {
            shading.firb(color);
        }
        color = qfe.dore(shading.firi(), shading.firk(), shading.firj(), theme);
        if (color != (ColorValue)null)
        {
            shading.firh(color);
        }
    }
    private static void ApplyTheme(ZenbeMex.Border border, ZenbeMex.Themes.Theme theme)
    {
        if (theme == null || border == null)
        {
            return;
        }
        ColorValue color = qfe.dore(border.fcqi(), border.fcql(), border.fcqj(), theme);
        if (color != (ColorValue)null)
        {
            border.fcqb(color);
        }
    }
    private static void ApplyTheme(System.Collections.Generic.IEnumerable<ZenbeMex.ConditionalStyle> conditionalStyles, ZenbeMex.Themes.Theme theme)
    {
        foreach (ZenbeMex.ConditionalStyle conditionalStyle in conditionalStyles)
        {
            // Conditional styles that are null, fail fcwr(), or have no dlwz() formatting are
            // skipped.
            if (conditionalStyle != null && conditionalStyle.fcwr() && conditionalStyle.fcwq().dlwz() != null)
            {
                ApplyTheme(conditionalStyle.fcwq().dlwz(), theme);
            }
        }
    }
    private static void ApplyTheme(ParagraphFormat3 format, ZenbeMex.Themes.Theme theme)
    {
        foreach (System.Collections.Generic.KeyValuePair<ZenbeMex.BorderType, int> entry in ParagraphFormat3.cghb)
        {
            ApplyTheme((ZenbeMex.Border)format[entry.Value], theme);
        }
    }
    /// <summary>
    /// Distance is the largest absolute difference across the azgz, azha and azhb channels, so a
    /// single channel is enough to exceed the threshold.
    /// </summary>
    private static int GetColorDistance(ColorValue first, ColorValue second)
    {
        int red = System.Math.Abs(first.azgz() - second.azgz());
        int green = System.Math.Abs(first.azha() - second.azha());
        int blue = System.Math.Abs(first.azhb() - second.azhb());
        return System.Math.Max(System.Math.Max(red, green), blue);
    }
}
