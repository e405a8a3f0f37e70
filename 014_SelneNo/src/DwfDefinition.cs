/// <summary>
/// Sets the style reference of this underlay configuration to ObjectType.DWFDEFINITION on
/// construction.
/// </summary>
[TagAttribute]
internal sealed class DwfDefinition : UnderlayConfig
{
    public DwfDefinition()
    {
        this.SetStyleRef(ObjectType.DWFDEFINITION);
    }
}
