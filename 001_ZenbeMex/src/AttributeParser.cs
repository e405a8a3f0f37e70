/// <summary>
/// Fills a NamedStringPair from the header attributes of the current token, one attribute per call.
/// Two attribute names set the first and second values. Six others are consumed without storing
/// anything but record a MajorFormattingLoss warning for elementName. Any other name, or a token
/// with no local name, returns false as unhandled.
/// </summary>
internal sealed class AttributeParser : ElementReaderBase<NamedStringPair>
{
    public AttributeParser()
    {
    }

    protected override NamedStringPair CreateElement()
    {
        return new NamedStringPair();
    }

    protected override bool TryApplyHeaderAttribute(DocumentContext3 context, NamedStringPair element, string elementName)
    {
        TokenReader4 reader = context.GetCurrentToken();
        string name = reader.GetLocalName();

        if (name == null)
            return false;

        if (name == StringTable.Get(1247748957))
        {
            element.SetFirst(reader.GetValue());
            return true;
        }

        if (name == StringTable.Get(1247571808))
        {
            element.SetSecond(reader.GetValue());
            return true;
        }

        if (name == StringTable.Get(1247748869)
            || name == StringTable.Get(1247748929)
            || name == StringTable.Get(1247748917)
            || name == StringTable.Get(1247080929)
            || name == StringTable.Get(1247748897)
            || name == StringTable.Get(1247748887))
        {
            context.AddWarning(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
            return true;
        }

        return false;
    }
}
