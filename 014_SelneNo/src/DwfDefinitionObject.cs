/// <summary>
/// Represents the DWF definition object.
/// </summary>
[Label]
internal sealed class DwfDefinitionObject : UnderlayDefinition
{
    public DwfDefinitionObject()
    {
        this.SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.DWFDEFINITION);
    }
}
