using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// Creates IFC4X3 electric resistance measure values.
/// </summary>
internal sealed class ElectricResistanceTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcElectricResistanceMeasure4X3();
	}
}
