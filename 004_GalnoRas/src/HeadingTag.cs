/*
 * Maps heading levels 1 to 6 to the HTML tag names h1 to h6.
 */
using System;

internal static class HeadingTag
{
    public static string GetHeadingTag(int value)
    {
        switch (value)
        {
            case 1: return "h1";
            case 2: return "h2";
            case 3: return "h3";
            case 4: return "h4";
            case 5: return "h5";
            case 6: return "h6";
            // A level of zero, a negative level or one above 6 throws rather than being clamped.
            default:
                throw new ArgumentOutOfRangeException("Heading from 1 to 6 are supported");
        }
    }
}
