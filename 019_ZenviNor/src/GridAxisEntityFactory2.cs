/*
 * Supplies IEntityProvider2 callers with a fresh IfcGridAxis4 instance on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class GridAxisEntityFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcGridAxis4();
    }
}
