/// <summary>
/// Pairs editable text with its read-only style and paragraph format.
/// </summary>
[Tag]
internal interface ITextRun
{
    string Text
    {
        get;
        set;
    }

    ITextStyle Style
    {
        get;
    }

    IParagraphFormat Paragraph
    {
        get;
    }
}
