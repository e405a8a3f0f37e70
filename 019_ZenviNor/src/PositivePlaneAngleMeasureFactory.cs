/*
 * Supplies a fresh IFC4 IfcPositivePlaneAngleMeasure4 type instance on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class PositivePlaneAngleMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcPositivePlaneAngleMeasure4();
    }
}
