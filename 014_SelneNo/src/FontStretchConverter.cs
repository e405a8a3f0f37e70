/*
 * Converts between FontStretch values and their CSS keywords in both directions. ToString maps
 * each of the nine values to its keyword, and TryParse matches keywords case-insensitively. Both
 * throw ArgumentException on input they do not recognise.
 */
using System;

using Aspose.Css.Model.Type;

/// <summary>CSS font-stretch.</summary>
/// <remarks><a href="http://www.w3.org/TR/css3-fonts/#font-stretch-prop"/></remarks>
internal sealed class FontStretchConverter : EnumConverterBase<FontStretch>
{
    #region Overrides

    public override string ToString(FontStretch val)
    {
        switch (val)
        {
            case FontStretch.Normal:
                return "normal";
            case FontStretch.UltraCondensed:
                return "ultra-condensed";
            case FontStretch.ExtraCondensed:
                return "extra-condensed";
            case FontStretch.Condensed:
                return "condensed";
            case FontStretch.SemiCondensed:
                return "semi-condensed";
            case FontStretch.SemiExpanded:
                return "semi-expanded";
            case FontStretch.Expanded:
                return "expanded";
            case FontStretch.ExtraExpanded:
                return "extra-expanded";
            case FontStretch.UltraExpanded:
                return "ultra-expanded";
            // Any value outside the nine named members, such as a cast integer, ends here.
            default:
                throw new ArgumentException("Invalid value.");
        }
    }

    public override bool TryParse(string strVal, out FontStretch val)
    {
        // A null string throws here, and TryParse never returns false, since every unmatched input
        // reaches the throw at the end.
        string s = strVal.ToLower();
        // Switching on length first limits the string comparisons to keywords of that length; for
        // example, "Semi-Expanded" lowercases to 13 characters and can only match the one
        // 13-character keyword.
        switch (s.Length)
        {
            case 6: if (s == "normal") { val = FontStretch.Normal; return true; } break;
            case 15:
                if (s == "ultra-condensed") { val = FontStretch.UltraCondensed; return true; }
                else if (s == "extra-condensed") { val = FontStretch.ExtraCondensed; return true; }
                break;
            case 14:
                if (s == "semi-condensed") { val = FontStretch.SemiCondensed; return true; }
                else if (s == "extra-expanded") { val = FontStretch.ExtraExpanded; return true; }
                else if (s == "ultra-expanded") { val = FontStretch.UltraExpanded; return true; }
                break;
            case 9: if (s == "condensed") { val = FontStretch.Condensed; return true; } break;
            case 13: if (s == "semi-expanded") { val = FontStretch.SemiExpanded; return true; } break;
            case 8: if (s == "expanded") { val = FontStretch.Expanded; return true; } break;
        }
        throw new ArgumentException("Invalid value.");
    }

    #endregion
}
