/*
 * Returns a new IFC2X3 IfcLengthMeasure2X3 type on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class LengthMeasureTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcLengthMeasure2X3();
    }
}
