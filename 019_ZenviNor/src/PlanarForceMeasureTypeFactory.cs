/*
 * Returns a new IFC2X3 planar force measure type value on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class PlanarForceMeasureTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType() { return new IfcPlanarForceMeasure2X3(); }
}
