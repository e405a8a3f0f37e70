/// <summary>
/// Holds a mutable pair of a LabelKind target and an unsigned id, set and read through plain
/// methods.
/// </summary>
internal sealed class ElementReference
{
    private LabelKind target;
    private uint id;

    public LabelKind GetTarget()
    {
        return target;
    }

    public void SetTarget(LabelKind a)
    {
        target = a;
    }

    public uint GetId()
    {
        return id;
    }

    public void SetId(uint a)
    {
        id = a;
    }
}
