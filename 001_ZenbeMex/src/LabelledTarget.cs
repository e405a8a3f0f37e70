/// <summary>
/// Pairs a string key with a BigNumber in readonly fields, which the constructor sets and the two
/// getters return.
/// </summary>
internal sealed class LabelledTarget
{
    private readonly string key;
    private readonly BigNumber target;

    public LabelledTarget(string key, BigNumber target)
    {
        this.key = key;
        this.target = target;
    }

    public string GetKey() { return key; }
    public BigNumber GetTarget() { return target; }
}
