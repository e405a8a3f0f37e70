/*
 * Each GetEntity call returns a new IfcProtectiveDeviceTrippingUnit4 entity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcProtectiveDeviceTrippingUnit4Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcProtectiveDeviceTrippingUnit4();
    }
}
