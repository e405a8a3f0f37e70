/// <summary>
/// Exposes four static methods, each returning one fixed message that StringTable.DecodeString
/// looks up by its own numeric key; the constructor does nothing.
/// </summary>
internal sealed class ErrorMessages
{
    internal ErrorMessages()
    {
    }

    public static string FirstText()
    {
        return StringTable.DecodeString(2109582733);
    }

    public static string SecondText()
    {
        return StringTable.DecodeString(2109582779);
    }

    public static string ThirdText()
    {
        return StringTable.DecodeString(2109582753);
    }

    public static string FourthText()
    {
        return StringTable.DecodeString(2109582767);
    }
}
