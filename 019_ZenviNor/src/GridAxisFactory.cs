/*
 * Supplies a new IfcGridAxis4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class GridAxisFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcGridAxis4X3();
    }
}
