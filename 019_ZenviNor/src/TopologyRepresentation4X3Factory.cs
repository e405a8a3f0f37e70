using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates the IFC4X3 form of the topology representation, kept apart from the IFC4 one.
/// </summary>
internal sealed class TopologyRepresentation4X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcTopologyRepresentation4X3();
    }
}
