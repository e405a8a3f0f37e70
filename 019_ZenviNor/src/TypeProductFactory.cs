/*
 * Gives a new IFC4X3 type product entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class TypeProductFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcTypeProduct4X3();
}
