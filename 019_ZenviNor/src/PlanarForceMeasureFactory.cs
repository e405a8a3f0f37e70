using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Supplies a new IFC4 planar force measure type object on each GetIfcType call.
/// </summary>
internal sealed class PlanarForceMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcPlanarForceMeasure4();
    }
}
