using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates <c>IfcMaterialConstituentSet</c> entities of the IFC4X3 schema.
/// </summary>
internal sealed class IfcMaterialConstituentSet : IEntityProvider2
{
    /// <summary>
    /// Each call returns a new instance, so callers never share a created entity.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcMaterialConstituentSet4X3();
    }
}
