/*
 * Maps between ColorSpaceType values and ink keywords, and uses that mapping to decide whether a
 * scene node is shown. ApplyRenderingFlag reads an element's "InkNames" property, trims it and
 * hands it to TryParseType, which matches it case-insensitively, while GetTypeName goes the other
 * way. Every name GetTypeName returns for a listed value, once lowercased, is a keyword
 * TryParseType accepts, so the two round-trip, while the fallback "unknown" is rejected.
 */
using System;

internal static class ColorSpaceParser
{
    public static void ApplyRenderingFlag(SceneNode node, SvgElement2 element)
    {
        // Without the property the node's display state is left as it was.
        if (!element.Properties.ContainsKey("InkNames"))
        {
            return;
        }

        ColorSpaceType inks;
        // Surrounding whitespace is trimmed first; an unrecognised keyword also leaves the node
        // unchanged.
        if (!TryParseType(element.Properties["InkNames"].ToString().Trim(), out inks))
        {
            return;
        }

        // Only the combined CMYK value hides the node; any single ink, Black included, makes it
        // displayed.
        node.SetDisplayed(inks != ColorSpaceType.CMYK);
    }

    public static string GetTypeName(ColorSpaceType ink)
    {
        // Some names come back lowercase while others are capitalised, so callers comparing these
        // strings must not assume one casing.
        switch (ink)
        {
            case ColorSpaceType.Cyan:
                return "Cyan";
            case ColorSpaceType.Magenta:
                return "Magenta";
            case ColorSpaceType.Yellow:
                return "Yellow";
            case ColorSpaceType.Black:
                return "Black";
            case ColorSpaceType.White:
                return "White";
            case ColorSpaceType.Red:
                return "Red";
            case ColorSpaceType.Green:
                return "Green";
            case ColorSpaceType.Blue:
                return "Blue";
            case ColorSpaceType.Lightcyan:
                return "lightcyan";
            case ColorSpaceType.Lightmagenta:
                return "lightmagenta";
            case ColorSpaceType.Aintcorporation:
                return "ainktcorporation";
            case ColorSpaceType.Oliveaintcorporation:
                return "olive ainktcorporation";
            case ColorSpaceType.Orange:
                return "Orange";
            case ColorSpaceType.Brown:
                return "Brown";
            case ColorSpaceType.Violet:
                return "Violet";
            case ColorSpaceType.Gold:
                return "Gold";
            case ColorSpaceType.CMYK:
                // The four process ink names joined by NUL characters, matching the keyword
                // TryParseType recognises for CMYK.
                return "Cyan\0Magenta\0Yellow\0Black";
        }

        return "unknown";
    }

    /// <summary>
    /// The input must not be null. An unrecognised keyword returns false.
    /// </summary>
    public static bool TryParseType(string ink, out ColorSpaceType ret)
    {
        // Lowercasing with the invariant culture makes the match case-insensitive in the same way
        // on any machine, so "Cyan", "CYAN" and "cyan" all give Cyan.
        switch (ink.ToLowerInvariant())
        {
            case "cyan":
                ret = ColorSpaceType.Cyan;
                return true;
            case "magenta":
                ret = ColorSpaceType.Magenta;
                return true;
            case "yellow":
                ret = ColorSpaceType.Yellow;
                return true;
            case "black":
                ret = ColorSpaceType.Black;
                return true;
            case "red":
                ret = ColorSpaceType.Red;
                return true;
            case "white":
                ret = ColorSpaceType.White;
                return true;
            case "green":
                ret = ColorSpaceType.Green;
                return true;
            case "blue":
                ret = ColorSpaceType.Blue;
                return true;
            case "lightcyan":
                ret = ColorSpaceType.Lightcyan;
                return true;
            case "lightmagenta":
                ret = ColorSpaceType.Lightmagenta;
                return true;
            case "ainktcorporation":
                ret = ColorSpaceType.Aintcorporation;
                return true;
            case "olive ainktcorporation":
                ret = ColorSpaceType.Oliveaintcorporation;
                return true;
            case "orange":
                ret = ColorSpaceType.Orange;
                return true;
            case "brown":
                ret = ColorSpaceType.Brown;
                return true;
            case "violet":
                ret = ColorSpaceType.Violet;
                return true;
            case "gold":
                ret = ColorSpaceType.Gold;
                return true;
            // Only this exact NUL-separated sequence matches; the same names separated by spaces
            // or commas fall through to false.
            case "cyan\0magenta\0yellow\0black":
                ret = ColorSpaceType.CMYK;
                return true;
        }

        // On failure the out value is the enum's default, which callers must not treat as a parsed
        // result.
        ret = default(ColorSpaceType);
        return false;
    }
}
