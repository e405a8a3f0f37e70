/*
 * Supplies a new IFC2X3 angular velocity measure type object on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class AngularVelocityMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcAngularVelocityMeasure2X3();
    }
}
