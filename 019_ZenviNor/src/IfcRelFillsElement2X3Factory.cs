/*
 * Entity provider creating a new IfcRelFillsElement2X3 on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcRelFillsElement2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelFillsElement2X3();
    }
}
