using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates IfcCsgSolid entities in schema IFC4X3.
/// </summary>
internal sealed class Ifc4X3CsgSolidFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        // Each call returns a fresh IFC4X3 entity instance.
        return new IfcCsgSolid4X3();
    }
}
