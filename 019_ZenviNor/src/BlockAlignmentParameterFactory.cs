/*
 * Returns a newly created CadBlockAligmentParameter from every GetBaseObject call, as an
 * IBaseObjectProvider.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;

internal sealed class BlockAlignmentParameterFactory : IBaseObjectProvider
{
	public CadBaseObject GetBaseObject()
	{
		return new CadBlockAligmentParameter();
	}
}
