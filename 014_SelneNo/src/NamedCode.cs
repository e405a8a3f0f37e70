/// <summary>
/// Pairs an unsigned code with a label, both set only in the constructor and read through getters.
/// </summary>
internal sealed class NamedCode
{
    private uint code;
    private string label;
    public NamedCode(uint index, string keystr)
    {
        code = index;
        label = keystr;
    }

    public uint GetCode()
    {
        return this.code;
    }

    public string GetLabel()
    {
        return this.label;
    }
}
