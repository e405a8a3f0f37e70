/*
 * Creates a new IFC4 reinforcing mesh entity instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class Ifc4ReinforcingMeshFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcReinforcingMesh4();
    }
}
