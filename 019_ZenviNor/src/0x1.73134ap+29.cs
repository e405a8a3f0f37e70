/*
 * Returns a new IfcRotationalStiffnessMeasure2X3 instance on every GetIfcType call, through
 * IIfcTypeProvider.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class IfcRotationalStiffnessMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcRotationalStiffnessMeasure2X3();
    }
}
