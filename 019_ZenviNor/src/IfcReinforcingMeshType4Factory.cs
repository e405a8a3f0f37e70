/*
 * Supplies a fresh IfcReinforcingMeshType4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcReinforcingMeshType4Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcReinforcingMeshType4();
    }
}
