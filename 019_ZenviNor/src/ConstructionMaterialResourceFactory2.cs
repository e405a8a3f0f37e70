using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc;

/// <summary>
/// Entity factory for ifc4x3 version for IfcConstructionMaterialResource4X3.
/// </summary>
internal sealed class ConstructionMaterialResourceFactory2 : IEntityProvider2
{
    /// <exclude />
    public IIfcEntity GetEntity()
    {
        // Returns a new IFC4x3 construction material resource entity on every call, never a shared
        // instance.
        return new IfcConstructionMaterialResource4X3();
    }
}
