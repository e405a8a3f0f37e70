/*
 * Two shared key strings, read from resources when the class initializes.
 */
#pragma warning disable 1591

internal static class ResourceKeys5
{
    public static string primaryKey = ResourceStrings2.GetString(-923329894);
    public static string secondaryKey = ResourceStrings2.GetString(-923329938);
}
