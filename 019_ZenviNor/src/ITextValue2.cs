/// <summary>
/// Holds a text string that is read through GetText3 and replaced through SetText.
/// </summary>
internal interface ITextValue2
{
    string GetText3();
    void SetText(string p0);
}
