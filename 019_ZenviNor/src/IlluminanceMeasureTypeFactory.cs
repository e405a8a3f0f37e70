/*
 * Provider that returns a new IFC4X3 IfcIlluminanceMeasure type on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class IlluminanceMeasureTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcIlluminanceMeasure4X3();
    }
}
