/// <summary>
/// Holds three decoded label strings and two fixed sizes, 26 and 11.
/// </summary>
[Tag]
internal sealed class DicomLabels {		
    public static readonly string EncodedLabelPrimary  = StringDecoder.DecodeString(312607308);
    public static readonly string EncodedLabelSecondary  = StringDecoder.DecodeString(312607342);
    public static readonly string EncodedLabelAlias  = StringDecoder.DecodeString(312607342);
    public static readonly int TagLength  = 26;
    public static readonly int TagWidth  = 11;
}
