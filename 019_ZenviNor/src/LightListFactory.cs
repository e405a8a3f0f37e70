/*
 * Hands out a newly constructed CadLightList on each request.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class LightListFactory : IBaseObjectProvider
{
	public CadBaseObject GetBaseObject()
	{
		return new CadLightList();
	}
}
