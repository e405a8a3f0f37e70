/*
 * Produces a new IfcSolidAngleMeasure2X3 on every GetIfcType call; nothing is cached.
 */
using ZenviNor.FileFormats.Ifc.DataObjects;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class SolidAngleMeasureTypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new IfcSolidAngleMeasure2X3();
    }
}
