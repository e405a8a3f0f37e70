/*
 * Returns a new IFC4 IfcTextStyle4 entity per GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcTextStyle : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcTextStyle4();
    }
}
