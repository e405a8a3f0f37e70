/// <summary>
/// Holds one text string through a getter and a setter.
/// </summary>
internal interface IPaddingNode
{
    string GetText();
    void SetText(string text);
}
