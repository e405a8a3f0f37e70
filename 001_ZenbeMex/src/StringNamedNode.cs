/// <summary>
/// A named node whose part name is always one fixed table string.
/// </summary>
internal sealed class StringNamedNode : NamedNode
{
    internal StringNamedNode(string name) : base(name)
    {
    }

    [ZenbeMex.XAttr.InternalMarker]
    protected override string GetPartName()
    {
        return StringTable.GetString(1247172628);
    }
}
