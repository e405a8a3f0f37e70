using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// <para>Creates values of the Express type IfcElectricChargeMeasure.</para></summary>
internal sealed class IfcElectricChargeMeasureTypeFactory : IIfcTypeProvider
{
	/// <summary>
	/// Each call returns a new value object, so callers never share one instance.
	/// </summary>
	public IIfcType GetIfcType() => new IfcElectricChargeMeasure4X3();
}

/// <summary>
/// <para>Creates values of the Express type IfcElectricVoltageMeasure.</para></summary>
internal sealed class IfcVoltageMeasureTypeFactory : IIfcTypeProvider
{
	/// <summary>
	/// Returns the IFC4X3 voltage measure type, even though the factory name leaves out "Electric".
	/// </summary>
	public IIfcType GetIfcType() => new IfcElectricVoltageMeasure4X3();
}
