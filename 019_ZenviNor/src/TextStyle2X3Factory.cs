/*
 * Supplies a new IfcTextStyle2X3 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class TextStyle2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcTextStyle2X3();
    }
}
