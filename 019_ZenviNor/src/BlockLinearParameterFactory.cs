/*
 * Provider that returns a new, empty linear block parameter on each call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;

internal sealed class BlockLinearParameterFactory : IBaseObjectProvider
{
	public CadBaseObject GetBaseObject()
	{
		return new CadBlockLinearParameter();
	}
}
