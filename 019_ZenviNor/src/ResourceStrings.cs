/// <summary>
/// Five static accessors, each returning what ResourceStrings2.GetString yields for one fixed
/// numeric key. Nothing is cached in this class, so every call repeats the lookup.
/// </summary>
internal sealed class ResourceStrings
{
    public static string GetStringOne()
    {
        return ResourceStrings2.GetString(-923521988);
    }

    public static string GetStringTwo()
    {
        return ResourceStrings2.GetString(-923522046);
    }

    public static string GetStringThree()
    {
        return ResourceStrings2.GetString(-923710254);
    }

    public static string GetStringFour()
    {
        return ResourceStrings2.GetString(-923710248);
    }

    public static string GetStringFive()
    {
        return ResourceStrings2.GetString(-923710290);
    }
}
