/// <summary>
/// Holds a label and two flags, optional and hidden. The constructor sets all three once, and the
/// three getters read them back.
/// </summary>
internal sealed class TextFlags2
{
    public TextFlags2(string label, bool isOptional, bool isHidden)
    {
        this.label = label;
        this.isOptional = isOptional;
        this.isHidden = isHidden;
    }

    public string GetLabel()
    {
        return this.label;
    }

    public bool IsOptional()
    {
        return this.isOptional;
    }

    public bool IsHidden()
    {
        return this.isHidden;
    }

    private readonly string label;
    private readonly bool isOptional;
    private readonly bool isHidden;
}
