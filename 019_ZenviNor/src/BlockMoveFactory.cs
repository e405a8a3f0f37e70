/*
 * Supplies a fresh CadBlockMoveAction each time a base object is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;

internal sealed class BlockMoveFactory : IBaseObjectProvider
{
	public CadBaseObject GetBaseObject()
	{
		return new CadBlockMoveAction();
	}
}
