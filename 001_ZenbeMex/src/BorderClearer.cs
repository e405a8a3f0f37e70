/// <summary>
/// Clears the theme-based colour settings (theme fill, fill tint and shade, theme colour, tint and
/// shade) from the shading and borders of a table row or cell by setting each to an empty string.
/// Other border and shading settings are left untouched, and null shading or border entries are
/// skipped.
/// </summary>
internal sealed class BorderClearer {
    public BorderClearer() {
    }
    internal static void ClearRowBorders(ZenbeMex.Tables.Row row) {
        ClearShading(row.GetTableProperties().GetShading());
        // Rows walk the Values of TableProperties.BorderKeys, while cells walk
        // CellProperties.BorderKeys directly. Each entry is cast to Border before clearing.
        foreach (int key in TableProperties.BorderKeys.Values) {
            ClearBorder((ZenbeMex.Border)row.GetTableProperties()[key]);
        }
    }
    internal static void ClearCellBorders(ZenbeMex.Tables.Cell cell) {
        ClearShading(cell.GetCellProperties().GetShading());
        foreach (int key in CellProperties.BorderKeys) {
            ClearBorder((ZenbeMex.Border)cell.GetCellProperties()[key]);
        }
    }
    private static void ClearShading(ZenbeMex.Shading shading) {
        if (shading != null) {
            shading.SetThemeFill(string.Empty);
            shading.SetThemeFillTint(string.Empty);
            shading.SetThemeFillShade(string.Empty);
            shading.SetThemeColor(string.Empty);
            shading.SetThemeTint(string.Empty);
            shading.SetThemeShade(string.Empty);
        }
    }
    private static void ClearBorder(ZenbeMex.Border border) {
        if (border != null) {
            border.SetThemeColor(string.Empty);
            border.SetThemeTint(string.Empty);
            border.SetThemeShade(string.Empty);
        }
    }
}
