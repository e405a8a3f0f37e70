/// <summary>
/// Maps a CadEnumValue to a name by using its integer value as an index into a fixed array of
/// eighteen resource strings, built once when the class is first used.
/// </summary>
internal sealed class EnumStringTable
{
    private static string[] names = new string[]{ResourceStrings2.GetString(-922801935), ResourceStrings2.GetString(-922801973), ResourceStrings2.GetString(-922802013), ResourceStrings2.GetString(-922802039), ResourceStrings2.GetString(-922802080), ResourceStrings2.GetString(-922802054), ResourceStrings2.GetString(-922802138), ResourceStrings2.GetString(-922802171), ResourceStrings2.GetString(-922802152), ResourceStrings2.GetString(-922801728), ResourceStrings2.GetString(-922801754), ResourceStrings2.GetString(-922801791), ResourceStrings2.GetString(-922801764), ResourceStrings2.GetString(-922801807), ResourceStrings2.GetString(-922801828), ResourceStrings2.GetString(-922801908), ResourceStrings2.GetString(-922801412), ResourceStrings2.GetString(-922801448)};
    public static string GetName(CadEnumValue a)
    {
        // The value must lie between 0 and 17; any other value throws IndexOutOfRangeException.
        return EnumStringTable.names[(int)a];
    }
}
