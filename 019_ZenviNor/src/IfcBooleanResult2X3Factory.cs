/*
 * Each GetEntity call returns a new IfcBooleanResult2X3 entity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcBooleanResult2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcBooleanResult2X3();
    }
}
