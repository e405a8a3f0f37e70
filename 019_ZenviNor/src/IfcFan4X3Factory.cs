/*
 * Each GetEntity call returns a new IfcFan4X3 entity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcFan4X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcFan4X3();
    }
}
