/*
 * Supplies a new IfcComplexNumber4 each time a type is requested.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcComplexNumberTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcComplexNumber4();
	}
}
