/*
 * Creates a new IfcThermalResistanceMeasure4X3 type value each time the type provider is asked for
 * one.
 */
#nullable disable
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

#nullable enable

internal sealed class ThermalResistanceTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType() => new IfcThermalResistanceMeasure4X3();
}
