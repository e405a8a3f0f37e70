using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Each call yields a fresh IFC4 advanced boundary representation entity.
/// </summary>
internal sealed class AdvancedBrepFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcAdvancedBrep4();
    }
}
