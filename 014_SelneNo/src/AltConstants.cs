/// <summary>
/// Exposes three strings decoded once when the type initializes, the first two from one encoded id,
/// plus fixed counts 26 and 11.
/// </summary>
[Tag]
internal sealed class AltConstants
{
    public static readonly string AltFirstText = StringDecoder.DecodeString(312607342);

    public static readonly string AltSecondText = StringDecoder.DecodeString(312607342);

    public static readonly string AltThirdText = StringDecoder.DecodeString(312607308);

    public static readonly int AltFirstCount = 26;

    public static readonly int AltSecondCount = 11;
}
