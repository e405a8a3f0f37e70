/// <summary>
/// Holds one mutable string, set and read through SetText and GetText.
/// </summary>
internal sealed class ClipPath2
{
    private string text;

    public string GetText()
    {
        return this.text;
    }
    public void SetText(string name)
    {
        this.text = name;
    }
}
