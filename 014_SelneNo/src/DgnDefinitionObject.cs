using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// DGN underlay definition object.
/// </summary>
internal sealed class DgnDefinitionObject : UnderlayDefinition
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DgnDefinitionObject"/> class.
    /// </summary>
    public DgnDefinitionObject()
    {
        // The type name alone distinguishes this definition; all other state comes from the base
        // underlay class.
        SetObjectType(CadConsts.CadObjectTypeName.DGNDEFINITION);
    }
}
