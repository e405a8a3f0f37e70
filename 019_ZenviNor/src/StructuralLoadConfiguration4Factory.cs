/*
 * Provides a new IfcStructuralLoadConfiguration4 entity object on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class StructuralLoadConfiguration4Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcStructuralLoadConfiguration4();
    }
}
