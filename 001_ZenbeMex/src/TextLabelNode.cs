/// <summary>
/// Byte source carrying a settable label string; NextByte returns 4 whatever the label holds.
/// </summary>
internal sealed class TextLabelNode : ByteSource
{
    private string label;

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public override byte NextByte()
    {
        return 4;
    }
}
