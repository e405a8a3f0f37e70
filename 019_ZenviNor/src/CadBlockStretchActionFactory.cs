using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;

internal sealed class CadBlockStretchActionFactory : IBaseObjectProvider {
	public CadBaseObject GetBaseObject()
	{
		return new CadBlockStretchAction();
	}
}
