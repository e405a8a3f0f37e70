/*
 * Returns a new IFC4X3 vapor permeability measure type value on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class VaporPermeabilityTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType() { return new IfcVaporPermeabilityMeasure4X3(); }
}
