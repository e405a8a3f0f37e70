/// <summary>
/// Names and validation of line styles 1 to 3.
/// </summary>
internal abstract class LineStyleHelper
{
    protected LineStyleHelper()
    {
    }

    /// <summary>
    /// Styles 1, 2 and 3 each map to their own table string; any other value, including zero or
    /// negatives, gets one shared fallback string instead of an exception.
    /// </summary>
    public static string LineStyleName(int style)
    {
        switch (style)
        {
            case 1:
                return StringTable2.Lookup(-2077819393);
            case 2:
                return StringTable2.Lookup(-2077819404);
            case 3:
                return StringTable2.Lookup(-2077819417);
            default:
                return StringTable2.Lookup(-2076496570);
        }
    }

    public static string LineStyleDescription(int style)
    {
        // An invalid style still yields text, built from the fallback name.
        return LineStyleName(style) + StringTable2.Lookup(-2076844192) + style.ToString() + StringTable2.Lookup(-2076844136);
    }

    public static bool IsValidStyle(int style)
    {
        // Inclusive range that matches the cases named in LineStyleName.
        return style >= 1 && style <= 3;
    }
}
