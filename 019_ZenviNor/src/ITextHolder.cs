/// <summary>
/// Text accessor pair that reads and replaces a single string value.
/// </summary>
internal interface ITextHolder
{
    string GetText();
    void SetText(string text);
}
