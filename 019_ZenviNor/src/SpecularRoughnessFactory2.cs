/*
 * Creates a new IFC2X3 specular roughness type value on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class SpecularRoughnessFactory2 : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcSpecularRoughness2X3();
	}
}
