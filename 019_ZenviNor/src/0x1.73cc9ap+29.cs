/*
 * Returns a new IfcLinearForceMeasure4X3 instance on every GetIfcType call, through
 * IIfcTypeProvider.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class IfcLinearForceMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcLinearForceMeasure4X3();
    }
}
