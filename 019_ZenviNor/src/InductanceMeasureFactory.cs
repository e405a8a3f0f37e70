/*
 * Returns a new IfcInductanceMeasure4X3 type instance on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


internal sealed class InductanceMeasureFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new IfcInductanceMeasure4X3();
    }
}
