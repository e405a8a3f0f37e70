using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Factory of IEntity interface.
/// </summary>
internal sealed class SwitchingDeviceTypeFactory : IEntityProvider2
{
    /// <summary>
    /// Each call returns a new IfcSwitchingDeviceType4 instance; nothing is cached.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcSwitchingDeviceType4();
    }
}
