/// <summary>
/// Pairs a string label with a BigNumber2 payload; both are fixed at construction and exposed only
/// through getters.
/// </summary>
internal sealed class NamedValue3
{
    private readonly string label;
    private readonly BigNumber2 payload;
    public NamedValue3(string label, BigNumber2 payload)
    {
        this.label = label;
        this.payload = payload;
    }
    public string GetLabel()
    {
        return label;
    }
    public BigNumber2 GetPayload()
    {
        return payload;
    }
}
