/*
 * Returns a new IfcLinearVelocityMeasure4 type instance on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;


internal sealed class LinearVelocityMeasureFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new IfcLinearVelocityMeasure4();
    }
}
