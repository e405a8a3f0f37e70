/// <summary>
/// Underlay configuration whose style reference is fixed to ObjectType.PDFDEFINITION.
/// </summary>
[TagAttribute]
internal sealed class PdfTypeDefinition : UnderlayConfig
{
    public PdfTypeDefinition()
    {
        SetStyleRef(ObjectType.PDFDEFINITION);
    }
}
