/*
 * Entity provider creating a new IfcProtectiveDevice4 on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcProtectiveDevice4Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcProtectiveDevice4();
    }
}
