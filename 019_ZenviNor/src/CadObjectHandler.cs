/// <summary>
/// Loads its buffer before the base read runs, takes its name from a label and its owner from the
/// handle's aodh result.
/// </summary>
internal sealed class CadObjectHandler : TableStyleReader
{
    public override void Read()
    {
        LoadBuffer();
        base.Read();
    }

    internal override string GetName()
    {
        return ReadLabel();
    }

    internal override HandleEntry GetOwnerHandle()
    {
        return GetHandle().aodh();
    }
}
