using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;

/// <summary>
/// Entity factory for ifc4 version for IfcPropertyTableValue4.
/// </summary>
internal sealed class PropertyTableValueFactory : IEntityProvider2
{
    /// <exclude />
    public IIfcEntity GetEntity()
    {
        // Returns a new IFC4 property table value entity on every call, never a shared instance.
        return new IfcPropertyTableValue4();
    }
}
