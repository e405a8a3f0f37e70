/*
 * Creates a new IFC4X3 moisture diffusivity measure type value on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class Ifc4X3MoistureDiffusivityMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcMoistureDiffusivityMeasure4X3();
    }
}
