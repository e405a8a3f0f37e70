/// <summary>
/// Static helpers for outline levels: levels 1 and 2 get their own names and any other value gets a
/// shared fallback name. The label wraps the level number in table strings. Only 1 and 2 are valid.
/// </summary>
internal abstract class OutlineLevelFormatter
{
    protected OutlineLevelFormatter()
    {
    }

    public static string GetLevelName(short level)
    {
        switch (level)
        {
            case 1:
                return StringTable2.Lookup(-2077826149);
            case 2:
                return StringTable2.Lookup(-2077826176);
            default:
                return StringTable2.Lookup(-2076496570);
        }
    }

    public static string GetLevelLabel(short level)
    {
        return GetLevelName(level) + StringTable2.Lookup(-2076844192) + level.ToString() + StringTable2.Lookup(-2076844136);
    }

    public static bool IsValidLevel(short level)
    {
        return level >= 1 && level <= 2;
    }
}
