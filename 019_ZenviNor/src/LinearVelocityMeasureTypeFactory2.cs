/*
 * Provider that returns a new IFC2X3 IfcLinearVelocityMeasure type on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class LinearVelocityMeasureTypeFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcLinearVelocityMeasure2X3();
    }
}
