/// <summary>
/// Reads an element into a TextValueHolder. One recognised attribute supplies the holder's text.
/// Four other recognised attributes are consumed and only raise a major-formatting-loss warning
/// that names the element. Any other attribute makes the method return false, marking it as not
/// handled here.
/// </summary>
internal sealed class FormattingWarningReader : ElementReaderBase<TextValueHolder>
{
    public FormattingWarningReader()
    {
    }

    protected override TextValueHolder CreateElement()
    {
        return new TextValueHolder();
    }

    protected override bool TryApplyHeaderAttribute(DocumentContext3 context, TextValueHolder target, string elementName)
    {
        TokenReader4 reader = context.GetCurrentToken();
        string attributeName = reader.GetName();

        if (attributeName == StringTable.GetString(1247747447))
        {
            target.SetText(reader.ReadValue());
            return true;
        }

        if (attributeName == StringTable.GetString(1247747419)
            || attributeName == StringTable.GetString(1247747368)
            || attributeName == StringTable.GetString(1247609611)
            || attributeName == StringTable.GetString(1247080929))
        {
            context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
            return true;
        }

        return false;
    }
}
