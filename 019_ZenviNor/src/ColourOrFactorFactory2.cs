/*
 * Supplies a new IFC4X3 colour-or-factor type on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class ColourOrFactorFactory2 : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcColourOrFactor4X3();
	}
}
