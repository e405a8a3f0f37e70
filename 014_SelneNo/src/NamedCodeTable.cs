/// <summary>
/// Predefined static NamedCode entries with codes 0 through 6. Codes 3 and 6 each appear twice
/// under different decoded labels, so a code alone does not identify a single entry, while each
/// label does.
/// </summary>
internal sealed class NamedCodeTable
{
    public static NamedCode FirstCode = new NamedCode(0, StringDecoder.DecodeString(312648211));
    public static NamedCode SecondCode = new NamedCode(1, StringDecoder.DecodeString(312649114));
    public static NamedCode ThirdCode = new NamedCode(2, StringDecoder.DecodeString(312649138));
    public static NamedCode FourthCode = new NamedCode(3, StringDecoder.DecodeString(312649047));
    public static NamedCode FourthAlias = new NamedCode(3, StringDecoder.DecodeString(312649076));
    public static NamedCode FifthCode = new NamedCode(4, StringDecoder.DecodeString(312648987));
    public static NamedCode SixthCode = new NamedCode(5, StringDecoder.DecodeString(312648953));
    public static NamedCode SeventhCode = new NamedCode(6, StringDecoder.DecodeString(312648865));
    public static NamedCode SeventhAlias = new NamedCode(6, StringDecoder.DecodeString(312648820));
}
