/// <summary>
/// Stores a settable text string and reports kind 4 through the ByteProvider GetKind override.
/// </summary>
internal sealed class TextSetting : ByteProvider
{
    private string text;
    
    public string GetText()
    {
        return text;
    }
    public void SetText(string value)
    {
        text=value;
    }
    
    public override byte GetKind()
    {
        return 4;
    }
}
