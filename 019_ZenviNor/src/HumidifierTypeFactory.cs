using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Default implementation of specification interface
/// </summary>
/// <remarks>
/// IFC specification 2x3 version interface implementation
/// </remarks>
internal sealed class HumidifierTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        // Returns a new IFC2x3 humidifier type entity.
        return new IfcHumidifierType2X3();
    }
}
