/// <summary>
/// Formats a two-state short value. 0 and 1 each map to their own looked-up name and any other
/// value to a third one. The display form joins that name with the raw number between two looked-up
/// strings, and only 0 and 1 count as valid.
/// </summary>
internal abstract class ToggleValueFormatter
{
    protected ToggleValueFormatter()
    {
    }

    public static string ToggleName(short value)
    {
        switch (value)
        {
            case 0:
                return StringTable2.Lookup(-2077819587);
            case 1:
                return StringTable2.Lookup(-2077819610);
            default:
                return StringTable2.Lookup(-2076496570);
        }
    }

    public static string ToggleDisplay(short value)
    {
        return ToggleName(value) + StringTable2.Lookup(-2076844192) + value + StringTable2.Lookup(-2076844136);
    }

    public static bool IsToggleValid(short value)
    {
        return value >= 0 && value <= 1;
    }

}
