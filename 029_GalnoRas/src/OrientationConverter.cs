/*
 * Converts between slide orientations and their names. Any unrecognised orientation, null or empty
 * name, or unknown text falls back to Landscape, and name matching ignores case.
 */
using Aspose.Slides;
using System;

internal static class OrientationConverter
{
    internal static string OrientationToName(SlideOrientation orientation)
    {
        switch (orientation)
        {
            case SlideOrientation.Landscape:
                return "Landscape";
            case SlideOrientation.Portrait:
                return "Portrait";
            default:
                return "Landscape";
        }
    }

    internal static SlideOrientation NameToOrientation(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return SlideOrientation.Landscape;
        }
        if (string.Equals(name.ToLowerInvariant(), "Landscape".ToLowerInvariant()))
        {
            return SlideOrientation.Landscape;
        }
        // Both sides are lowercased invariantly, so "PORTRAIT" and "portrait" both give Portrait.
        if (string.Equals(name.ToLowerInvariant(), "Portrait".ToLowerInvariant()))
        {
            return SlideOrientation.Portrait;
        }
        return SlideOrientation.Landscape;
    }
}
