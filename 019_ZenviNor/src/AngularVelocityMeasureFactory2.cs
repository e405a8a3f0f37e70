/*
 * Supplies a new IfcAngularVelocityMeasure4X3 instance on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class AngularVelocityMeasureFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcAngularVelocityMeasure4X3();
    }
}
