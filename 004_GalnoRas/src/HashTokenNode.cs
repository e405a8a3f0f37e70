/// <summary>
/// Token of the hash token kind that keeps a closed flag, set only at construction, and prints as
/// '#' before its base label.
/// </summary>
internal sealed class HashTokenNode : NamedItem4
{
    readonly bool isClosed;

    public HashTokenNode(SubString worker, string data, bool isClosed)
        : base(worker, data)
    {
        this.isClosed = isClosed;
    }

    public override CssTokenKind ValueKind()
    {
        return CssTokenKind.HashToken;
    }

    public bool IsClosed()
    {
        return this.isClosed;
    }

    public override string ToString()
    {
        return "#" + this.GetLabel();
    }
}
