/*
 * Returns a fresh IfcRampFlightType2X3 entity from every GetEntity call through IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class RampFlightTypeFactory3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRampFlightType2X3();
    }
}
