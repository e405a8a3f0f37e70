/// <summary>
/// Holds a mutable pair of a 16-bit code and a name behind get and set methods; as a struct, each
/// assignment copies both fields.
/// </summary>
internal struct CodeNamePair
{
    public CodeNamePair(ushort code, string name)
    {
        this.code = code;
        this.name = name;
    }

    public ushort GetCode()
    {
        return this.code;
    }

    public void SetCode(ushort value)
    {
        this.code = value;
    }

    public string GetName()
    {
        return this.name;
    }

    public void SetName(string value)
    {
        this.name = value;
    }

    private ushort code;

    private string name;
}
