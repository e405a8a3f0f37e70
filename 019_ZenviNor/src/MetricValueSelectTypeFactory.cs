using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

/// <summary>
/// Creates IFC2X3 metric value select values.
/// </summary>
internal sealed class MetricValueSelectTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcMetricValueSelect2X3();
	}
}
