/*
 * Produces a new IfcContextDependentMeasure4 type value on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class ContextDependentMeasureFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcContextDependentMeasure4();
    }
}
