/// <summary>
/// Element whose IndexOf returns 0 for any text, whose visit turns bold off, and whose text form is
/// the separator followed by its name.
/// </summary>
internal sealed class PlaceholderSerializer2 : DelimitedElement
{
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802301);
    }

    public override int IndexOf(string text)
    {
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        state.SetBold(false);
    }

    public override string ToString()
    {
        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922802301);
    }
}
