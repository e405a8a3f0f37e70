/*
 * Converts between ThemeColor values and the text names used for scheme colors. ParseThemeColor
 * reads a name in either a short form such as "tx1" or a long form such as "text1". ToSchemeName
 * writes the short form and ToAlternateSchemeName writes the long form. The three methods share no
 * state and can be called in any order.
 */
using System;
using ZenbeMex.Themes;

/// <summary>
/// Internal class, for internal use only.
/// </summary>
internal static class ThemeColorNames
{
    internal static ThemeColor ParseThemeColor(string s)
    {
        // When StringHelper.dwlf reports false for the input, None is returned before any name is
        // matched.
        if (!StringHelper.dwlf(s))
            return ThemeColor.None;

        // Matching is case-sensitive string equality, so "HLINK" matches no case and falls through
        // to the fallback below.
        switch (s)
        {
            // Two labels share each return so either spelling parses to the same color.
            case "hlink":
            case "hyperlink":
                return ThemeColor.Hyperlink;
            case "folHlink":
            case "followedHyperlink":
                return ThemeColor.FollowedHyperlink;
            case "lt1":
            case "light1":
                return ThemeColor.Light1;
            // Only the short form is listed for Dark1; "dark1" still yields Dark1 through the
            // fallback after the switch.
            case "dk1":
                return ThemeColor.Dark1;
            case "lt2":
            case "light2":
                return ThemeColor.Light2;
            case "dk2":
            case "dark2":
                return ThemeColor.Dark2;
            case "accent1":
                return ThemeColor.Accent1;
            case "accent2":
                return ThemeColor.Accent2;
            case "accent3":
                return ThemeColor.Accent3;
            case "accent4":
                return ThemeColor.Accent4;
            case "accent5":
                return ThemeColor.Accent5;
            case "accent6":
                return ThemeColor.Accent6;
            case "text1":
            case "tx1":
                return ThemeColor.Text1;
            case "text2":
            case "tx2":
                return ThemeColor.Text2;
            case "background1":
            case "bg1":
                return ThemeColor.Background1;
            case "background2":
            case "bg2":
                return ThemeColor.Background2;
        }

        // Any name that passes the check above but matches no case, for example "accent7", yields
        // Dark1 rather than an error.
        return ThemeColor.Dark1;
    }

    internal static string ToSchemeName(ThemeColor color)
    {
        // Returns the short names, which ParseThemeColor reads back to the same color; for
        // example, Text1 gives "tx1".
        switch (color)
        {
            case ThemeColor.Accent1:
                return "accent1";
            case ThemeColor.Accent2:
                return "accent2";
            case ThemeColor.Accent3:
                return "accent3";
            case ThemeColor.Accent4:
                return "accent4";
            case ThemeColor.Accent5:
                return "accent5";
            case ThemeColor.Accent6:
                return "accent6";
            case ThemeColor.Dark1:
                return "dk1";
            case ThemeColor.Dark2:
                return "dk2";
            case ThemeColor.FollowedHyperlink:
                return "folHlink";
            case ThemeColor.Hyperlink:
                return "hlink";
            case ThemeColor.Light1:
                return "lt1";
            case ThemeColor.Light2:
                return "lt2";
            case ThemeColor.Text1:
                return "tx1";
            case ThemeColor.Text2:
                return "tx2";
            case ThemeColor.Background1:
                return "bg1";
            case ThemeColor.Background2:
                return "bg2";
            // None maps to an empty string here, while any value outside the listed members falls
            // out of the switch and throws.
            case ThemeColor.None:
                return string.Empty;
        }

        throw new ArgumentOutOfRangeException("color");
    }


    internal static string ToAlternateSchemeName(ThemeColor color)
    {
        // Returns the long names; for example, Background1 gives "background1". Unlike in
        // ToSchemeName, None has no case here and reaches the default, so it throws.
        switch (color)
        {
            case ThemeColor.Accent1:
                return "accent1";
            case ThemeColor.Accent2:
                return "accent2";
            case ThemeColor.Accent3:
                return "accent3";
            case ThemeColor.Accent4:
                return "accent4";
            case ThemeColor.Accent5:
                return "accent5";
            case ThemeColor.Accent6:
                return "accent6";
            case ThemeColor.Background1:
                return "background1";
            case ThemeColor.Background2:
                return "background2";
            case ThemeColor.Dark1:
                return "dark1";
            case ThemeColor.Dark2:
                return "dark2";
            case ThemeColor.FollowedHyperlink:
                return "followedHyperlink";
            case ThemeColor.Hyperlink:
                return "hyperlink";
            case ThemeColor.Light1:
                return "light1";
            case ThemeColor.Light2:
                return "light2";
            case ThemeColor.Text1:
                return "text1";
            case ThemeColor.Text2:
                return "text2";
            default:
                throw new ArgumentOutOfRangeException("color");
        }
    }
}
