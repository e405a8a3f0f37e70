/// <summary>
/// Text run queries: text, font name, a read-only feature collection, and seven boolean flags from
/// IsBold to IsEmpty.
/// </summary>
internal interface ITextInfo
{
    string Text();

    bool IsBold();

    bool IsItalic();

    bool IsUnderline();

    string FontName();

    System.Collections.Generic.IReadOnlyCollection<string> Features();

    bool IsHidden();

    bool IsSpecial();

    bool IsRtl();

    bool IsEmpty();
}
