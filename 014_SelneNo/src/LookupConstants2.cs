/// <summary>
/// Holds three labels decoded by StringDecoder when the class is initialized, the first two from
/// the same argument, plus the limits 26 and 11.
/// </summary>
[Tag]
internal sealed class LookupConstants2 {
    public static readonly string FirstLabel = StringDecoder.DecodeString(312607342);
    public static readonly string SecondLabel = StringDecoder.DecodeString(312607342);
    public static readonly string ThirdLabel = StringDecoder.DecodeString(312607308);
    public static readonly int FirstLimit = 26;
    public static readonly int SecondLimit = 11;
}
