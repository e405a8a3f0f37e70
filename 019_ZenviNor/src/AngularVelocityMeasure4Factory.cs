/*
 * Returns a new IfcAngularVelocityMeasure4 on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class AngularVelocityMeasure4Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcAngularVelocityMeasure4();
    }
}
