/// <summary>
/// Holds an integer code with a label and a hint; all three are set only in the constructor and
/// exposed through getters.
/// </summary>
internal sealed class TagDescriptor
{
    private int code;
    private string label;
    private string hint;
    public TagDescriptor(int code,string label,string hint)
    {
        this.code=code;
        this.label=label;
        this.hint=hint;
    }

    public int GetCode()
    {
        return code;
    }

    public string GetLabel()
    {
        return label;
    }

    public string GetHint()
    {
        return hint;
    }
}
