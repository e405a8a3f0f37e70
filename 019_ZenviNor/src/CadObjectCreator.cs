/// <summary>
/// Supplies base objects, returning a new IdBufferObject on every call.
/// </summary>
internal sealed class CadObjectCreator : IBaseObjectProvider
{
	public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
	{
		return new IdBufferObject();
	}
}
