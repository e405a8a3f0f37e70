/// <summary>
/// Maps a short code to a name taken from the string table, with one shared fallback string for any
/// code that has no case. GetNameWithCode appends the number between two more table strings.
/// IsKnownCode accepts exactly the 25 codes that GetName has a case for, so it tells a real name
/// apart from the fallback. The class is abstract with a protected constructor, and all of its
/// members are static.
/// </summary>
internal abstract class FieldDescriptorNames
{
    protected FieldDescriptorNames()
    {
    }

    /// <summary>
    /// The cases are not in numeric order. Codes 7, 18 and 19, negative codes, and anything above
    /// 26 other than 254 all reach the default and get the fallback string.
    /// </summary>
    public static string GetName(short code)
    {
        switch (code)
        {
            case 0:
                return StringTable.GetString(1246217297);
            case 1:
                return StringTable.GetString(1246217285);
            case 2:
                return StringTable.GetString(1246217258);
            case 11:
                return StringTable.GetString(1246217247);
            case 12:
                return StringTable.GetString(1246217229);
            case 13:
                return StringTable.GetString(1246215147);
            case 14:
                return StringTable.GetString(1246215121);
            case 15:
                return StringTable.GetString(1246215097);
            case 16:
                return StringTable.GetString(1246215072);
            case 20:
                return StringTable.GetString(1246215054);
            case 21:
                return StringTable.GetString(1246215039);
            case 22:
                return StringTable.GetString(1246215009);
            case 3:
                return StringTable.GetString(1246214984);
            case 23:
                return StringTable.GetString(1246214965);
            case 4:
                return StringTable.GetString(1246214941);
            case 5:
                return StringTable.GetString(1246214916);
            case 6:
                return StringTable.GetString(1246214892);
            case 8:
                return StringTable.GetString(1246214858);
            case 24:
                return StringTable.GetString(1246214839);
            case 254:
                return StringTable.GetString(1246214822);
            case 26:
                return StringTable.GetString(1246214795);
            case 25:
                return StringTable.GetString(1246214789);
            case 9:
                return StringTable.GetString(1246214752);
            case 10:
                return StringTable.GetString(1246214732);
            case 17:
                return StringTable.GetString(1246214708);
            default:
                return StringTable.GetString(1247414067);
        }
    }

    /// <summary>
    /// Example: for code 5 the result is GetName(5), then the opening separator string, then "5",
    /// then the closing string. An unhandled code such as 7 still gives the fallback name followed
    /// by 7, so the output shows which code was not recognised.
    /// </summary>
    public static string GetNameWithCode(short code)
    {
        return GetName(code) + StringTable.GetString(1247083904) + 
        code.ToString() + StringTable.GetString(1247083896);
    }

    /// <summary>
    /// This list must match GetName's cases. If a code is added to only one of the two switches,
    /// IsKnownCode will disagree with whether GetName returns the fallback.
    /// </summary>
    public static bool IsKnownCode(short code)
    {
        switch (code)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
            case 26:
            case 254:
                return true;
            default:
                return false;
        }
    }
}
