using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Creates the integer count rate measure type of the IFC4 schema
/// </summary>
internal sealed class IfcIntegerCountRateMeasureFactory : IIfcTypeProvider
{
	/// <summary>
	/// Returns a new IFC4 integer count rate measure on every call.
	/// </summary>
	public IIfcType GetIfcType()
	{
		return new IfcIntegerCountRateMeasure4();
	}
}
