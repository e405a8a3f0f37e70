/// <summary>
/// Exposes five fixed names as static methods, each looked up from the string table by its own
/// constant key; the empty instance constructor is never needed to call them.
/// </summary>
internal sealed class KeyNames
{
    internal KeyNames()
    {
    }

    public static string GetFirstName()
    {
        return StringTable.d(2013308927);
    }

    public static string GetSecondName()
    {
        return StringTable.d(2013308901);
    }

    public static string GetThirdName()
    {
        return StringTable.d(2013337469);
    }

    public static string GetFourthName()
    {
        return StringTable.d(2013337443);
    }

    public static string GetFifthName()
    {
        return StringTable.d(2013337449);
    }
}
