/*
 * Returns a new IFC4 colour-or-factor type on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class Ifc4ColourOrFactorFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcColourOrFactor4();
	}
}
