/// <summary>
/// Four static accessors, each returning what StringDecoder.DecodeString yields for its own fixed
/// integer key; this class keeps no cache.
/// </summary>
internal sealed class ResourceStrings
{
    public static string GetLookupText1()
    {
        return StringDecoder.DecodeString(312482148);
    }

    public static string GetLookupText2()
    {
        return StringDecoder.DecodeString(312482170);
    }

    public static string GetLookupText3()
    {
        return StringDecoder.DecodeString(312482160);
    }

    public static string GetLookupText4()
    {
        return StringDecoder.DecodeString(312482054);
    }
}
