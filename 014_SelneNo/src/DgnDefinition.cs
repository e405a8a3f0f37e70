/// <summary>
/// Underlay configuration whose style reference is set to the DGN definition object type.
/// </summary>
[TagAttribute]
internal sealed class DgnDefinition : UnderlayConfig
{
    public DgnDefinition()
    {
        SetStyleRef(ObjectType.DGNDEFINITION);
    }
}
