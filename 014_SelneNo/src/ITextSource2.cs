/// <summary>
/// Text node that returns its text, font name, font style and font size, all as strings.
/// </summary>
internal interface ITextSource2 : NodeBase2
{
    string GetText();
    string GetFontName();
    string GetFontStyle();
    string GetFontSize();
}
