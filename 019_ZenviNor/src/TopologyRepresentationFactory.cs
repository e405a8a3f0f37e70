using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Creates the IFC4 form of the topology representation; the IFC4X3 form has its own factory.
/// </summary>
internal sealed class TopologyRepresentationFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcTopologyRepresentation4();
    }
}
