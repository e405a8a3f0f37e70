/*
 * Creates a fresh IfcReinforcingMeshType4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcReinforcingMeshType4X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcReinforcingMeshType4X3();
    }
}
