using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates a new IFC4X3 solar device type entity per call.
/// </summary>
internal sealed class SolarDeviceFactory : IEntityProvider2
{
    /// <summary>
    /// Возвращает результат работы делегата
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcSolarDeviceType4X3();
    }
}
