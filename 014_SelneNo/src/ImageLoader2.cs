/*
 * Looks up a registry entry by name and version, then hands a matching entry the matched text and
 * the values parsed from it.
 */
using Aspose.Drawing.Drawing2D;
using SelneNo.Brushes;

[Tag]
internal sealed class ImageLoader2 : OperatorParser
{
    public static ColorEntry LoadImage(string name, ParsedVersion version)
    {
        string matched;
        ColorEntry entry = FormatRegistry.GetInstance().CreateFromMatch(name, version, out matched);
        // No match gives null, which is returned unchanged.
        if (entry != null)
        {
            entry.__nc1631c0bbf2beef213199b80(matched, ParseIndices(matched), ParseNumbers(matched), ParseStrings(matched));
        }
        return entry;
    }
}
