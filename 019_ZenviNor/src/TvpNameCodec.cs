/// <summary>
/// Converts the nine ValueKind6 members to resource strings looked up by numeric key and back.
/// Encode switches on the member and throws ArgumentException for any other value, such as a cast
/// integer. TryParse lowercases the input with the current culture, compares it with the same keys
/// in member order, and returns true on the first match; with no match, empty input included, it
/// throws rather than returning false, and null input throws on ToLower. Because only the input is
/// lowered, text from Encode parses back only when its stored string has no uppercase letters.
/// </summary>
internal sealed class TvpNameCodec : EnumConverterBase<ValueKind6>
{
    public override string Encode(ValueKind6 value) {
        switch (value)
        {
            case ValueKind6.Wrap: // Wrap
                return ResourceStrings2.GetString(-923524676);
            case ValueKind6.Mirror: // Mirror
                return ResourceStrings2.GetString(-923524335);
            case ValueKind6.Clamp: // Clamp
                return ResourceStrings2.GetString(-923523868);
            case ValueKind6.Border: // Border
                return ResourceStrings2.GetString(-923353367);
            case ValueKind6.MirrorOnce: // MirrorOnce
                return ResourceStrings2.GetString(-923353346);
            case ValueKind6.NotNamed: // NotNamed
                return ResourceStrings2.GetString(-923523864);
            case ValueKind6.WrapNotSupported: // WrapNotSupported
                return ResourceStrings2.GetString(-923523843);
            case ValueKind6.None: // None
                return ResourceStrings2.GetString(-923523904);
            case ValueKind6.CustomDefined: // CustomDefined
                return ResourceStrings2.GetString(-923523873);
            default:
                throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }
    public override bool TryParse(string text, out ValueKind6 value)
    {
        string lowered = text.ToLower();
        if (lowered == ResourceStrings2.GetString(-923524676))
        {
            value = ValueKind6.Wrap;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923524335))
        {
            value = ValueKind6.Mirror;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923523868))
        {
            value = ValueKind6.Clamp;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923353367))
        {
            value = ValueKind6.Border;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923353346))
        {
            value = ValueKind6.MirrorOnce;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923523864))
        {
            value = ValueKind6.NotNamed;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923523843))
        {
            value = ValueKind6.WrapNotSupported;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923523904))
        {
            value = ValueKind6.None;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923523873))
        {
            value = ValueKind6.CustomDefined;
            return true;
        }
        throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
