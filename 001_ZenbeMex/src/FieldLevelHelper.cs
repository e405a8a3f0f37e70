/// <summary>
/// Turns a short level into display text, with one name from the string table for level 1, another
/// for level 2, and a fallback for any other value.
/// </summary>
internal abstract class FieldLevelHelper
{
    protected FieldLevelHelper()
    {
    }

    public static string GetLevelName(short level)
    {
        switch (level)
        {
            case 1:
                return StringTable.cgza(1246214416);
            case 2:
                return StringTable.cgza(1246214397);
            default:
                return StringTable.cgza(1247414067);
        }
    }

    public static string GetLevelLabel(short level)
    {
        // Out-of-range levels still get a label. For example, 5 gives the fallback name with "5"
        // placed between two table strings.
        return GetLevelName(level) + StringTable.cgza(1247083904) + level.ToString() + StringTable.cgza(1247083896);
    }

    public static bool IsValidLevel(short level)
    {
        return level >= 1 && level <= 2;
    }
}
