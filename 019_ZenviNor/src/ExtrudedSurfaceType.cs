/*
 * Handler base override tying this type to the EXTRUDEDSURFACE entity type.
 */
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad.CadConsts;

internal sealed class ExtrudedSurfaceType : CadEntityHandlerBase
{
	[SpecialName]
	public override CadEntityTypeName GetEntityType()
	{
		return CadEntityTypeName.EXTRUDEDSURFACE;
	}
}
