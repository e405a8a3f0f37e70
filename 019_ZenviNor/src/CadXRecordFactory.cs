/*
 * Provider that returns a new CadXRecord each time GetBaseObject is called.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
internal sealed class CadXRecordFactory : IBaseObjectProvider
{
	public CadBaseObject GetBaseObject()
	{
		return new CadXRecord();
	}
}
