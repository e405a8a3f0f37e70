/*
 * The static constructor loads the two names; Provider and Date keep their default values until
 * code assigns them.
 */
using System;

internal sealed class DefaultNames
{
    public static LicenseLevel Provider;
    public static string PrimaryName;
    public static string SecondaryName;
    public static DateTime Date;

    static DefaultNames()
    {
        PrimaryName = StringTable.GetString(1523015174);
        SecondaryName = StringTable.GetString(1523015396);
    }
}
