/// <summary>
/// Converts the eight KeywordValue members to and from text. Encode maps each member to a string
/// from StringDecoder. TryParse lowercases its input and compares it against a chain of decoded
/// strings.
/// </summary>
internal sealed class KeywordValueParser : ValueConverter<KeywordValue> {
    public override string Encode(KeywordValue keyword) {
        switch (keyword) {
        case KeywordValue.A5:
            return StringDecoder.DecodeString(312699140);
        case KeywordValue.A4:
            return StringDecoder.DecodeString(312699165);
        case KeywordValue.A3:
            return StringDecoder.DecodeString(312699154);
        case KeywordValue.B5:
            return StringDecoder.DecodeString(312699179);
        case KeywordValue.B4:
            return StringDecoder.DecodeString(312699168);
        case KeywordValue.Letter:
            return StringDecoder.DecodeString(312699193);
        case KeywordValue.Legal:
            return StringDecoder.DecodeString(312699082);
        case KeywordValue.Ledger:
            return StringDecoder.DecodeString(312699102);
        // Any value outside the eight named members, such as a cast integer, throws
        // ArgumentException.
        default:
            throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }
    /// <summary>
    /// Never returns false. Text that matches none of the strings throws ArgumentException, and
    /// null text fails at ToLower. Because the input is lowercased first, matching ignores the case
    /// of the caller's text.
    /// </summary>
    public override bool TryParse(string text, out KeywordValue keyword) {
        string value = text.ToLower();
        if (value == StringDecoder.DecodeString(312699091)) {
            keyword = KeywordValue.A5;
        } else if (value == StringDecoder.DecodeString(312699105)) {
            keyword = KeywordValue.A4;
        } else if (value == StringDecoder.DecodeString(312699023)) {
            keyword = KeywordValue.A3;
        } else if (value == StringDecoder.DecodeString(312699112)) {
            keyword = KeywordValue.B5;
        } else if (value == StringDecoder.DecodeString(312699126)) {
            keyword = KeywordValue.B4;
        } else if (value == StringDecoder.DecodeString(312699193)) {
            keyword = KeywordValue.Letter;
        } else if (value == StringDecoder.DecodeString(312699082)) {
            keyword = KeywordValue.Legal;
        } else if (value == StringDecoder.DecodeString(312699102)) {
            keyword = KeywordValue.Ledger;
        } else {
            throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
        }
        return true;
    }
}
