using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Creates IfcDistributionSystem entities in schema IFC4.
/// </summary>
internal sealed class Ifc4DistributionSystemFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        // Each call creates a separate entity for the IFC4 schema.
        return new IfcDistributionSystem4();
    }
}
