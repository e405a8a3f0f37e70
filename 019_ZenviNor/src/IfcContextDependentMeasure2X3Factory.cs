/*
 * Returns a new IfcContextDependentMeasure2X3 value on every GetIfcType call and keeps no state.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class IfcContextDependentMeasure2X3Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcContextDependentMeasure2X3();
    }
}
