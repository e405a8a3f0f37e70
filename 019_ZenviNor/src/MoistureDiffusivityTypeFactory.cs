/*
 * Supplies a new IFC2X3 moisture diffusivity measure on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class MoistureDiffusivityTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        IIfcType ifcType = new IfcMoistureDiffusivityMeasure2X3();
        return ifcType;
    }
}
