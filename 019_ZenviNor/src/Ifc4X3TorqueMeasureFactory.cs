/*
 * Creates a new IFC4X3 torque measure type value on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class Ifc4X3TorqueMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcTorqueMeasure4X3();
    }
}
