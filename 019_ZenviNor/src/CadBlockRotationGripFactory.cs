/*
 * Supplies a new CadBlockRotationGrip on each request, so callers never share an instance.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;

internal sealed class CadBlockRotationGripFactory : IBaseObjectProvider
{
	public CadBaseObject GetBaseObject()
	{
		return new CadBlockRotationGrip();
	}
}
