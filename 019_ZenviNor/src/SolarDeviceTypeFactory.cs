using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;

/// <summary>
/// Entity factory for ifc4 version for IfcSolarDeviceType4.
/// </summary>
internal sealed class SolarDeviceTypeFactory : IEntityProvider2
{
    /// <exclude />
    public IIfcEntity GetEntity()
    {
        // Returns a new IFC4 solar device type entity on every call, never a shared instance.
        return new IfcSolarDeviceType4();
    }
}
