/*
 * Creates a new IFC4X3 positive plane angle measure type value on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class Ifc4X3PositivePlaneAngleMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcPositivePlaneAngleMeasure4X3();
    }
}
