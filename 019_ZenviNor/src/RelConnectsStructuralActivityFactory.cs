/*
 * Gives a new IFC4X3 structural activity connection relationship entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class RelConnectsStructuralActivityFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelConnectsStructuralActivity4X3();
}
