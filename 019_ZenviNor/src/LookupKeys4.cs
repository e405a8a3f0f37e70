/*
 * Provides four static accessors, each returning the string that ResourceStrings2 yields for one
 * fixed integer key; the class holds no state of its own.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class LookupKeys4
{
    public static string GetKeyFirst()
    {
        return ResourceStrings2.GetString(-923706656);
    }
    public static string GetKeySecond()
    {
        return ResourceStrings2.GetString(-923706634);
    }
    public static string GetKeyThird()
    {
        return ResourceStrings2.GetString(-923706628);
    }
    public static string GetKeyFourth()
    {
        return ResourceStrings2.GetString(-923706686);
    }
}
