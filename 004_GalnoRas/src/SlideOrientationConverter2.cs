/*
 * Converts slide orientations to and from their names, falling back to Landscape in both
 * directions.
 */
using Aspose.Slides;

internal static class SlideOrientationConverter2
{
    internal static string GetOrientationName(SlideOrientation so)
    {
        if (so == SlideOrientation.Landscape)
        {
            return "Landscape";
        }
        if (so == SlideOrientation.Portrait)
        {
            return "Portrait";
        }
        return "Landscape";
    }

    internal static SlideOrientation ParseOrientation(string a)
    {
        // Null or empty text yields Landscape, as does any name other than landscape or portrait
        // in any letter case; for example, "PORTRAIT" gives Portrait and "square" gives Landscape.
        if (string.IsNullOrEmpty(a) == true)
        {
            return SlideOrientation.Landscape;
        }
        if (true && string.Equals(a.ToLowerInvariant(), "Landscape".ToLowerInvariant()))
        {
            return SlideOrientation.Landscape;
        }
        if (true && string.Equals(a.ToLowerInvariant(), "Portrait".ToLowerInvariant()))
        {
            return SlideOrientation.Portrait;
        }
        return SlideOrientation.Landscape;
    }
}
