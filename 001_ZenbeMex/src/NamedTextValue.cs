/// <summary>
/// Carries a settable text value, and its ReadByte override returns the constant 4 regardless of
/// the text.
/// </summary>
internal sealed class NamedTextValue : ByteSource
{
    private string text;

    public NamedTextValue()
    {
    }

    public string Text()
    {
        return text;
    }

    public void Text(string docFilename)
    {
        text = docFilename;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override byte ReadByte()
    {
        return 4;
    }
}
