/*
 * Builds once, in the static constructor, a table from each installed font family's name to its
 * FontFamily object.
 */
using System.Drawing.Text;
using FontCollection = System.Drawing.Text.FontCollection;
using FontFamily = System.Drawing.FontFamily;
using System.Collections;

/// <summary>
/// Caches the installed font families by their names.
/// </summary>
internal static class FontFamilyCache
{
    private static readonly Hashtable familiesByName;

    static FontFamilyCache()
    {
        familiesByName = new Hashtable();
        using (FontCollection installed = new InstalledFontCollection())
        {
            foreach (FontFamily @family in installed.Families)
            {
                // The indexer overwrites, so a repeated name keeps the last family rather than
                // throwing as Add would.
                familiesByName[@family.Name] = @family;
            }
        }
    }
}
