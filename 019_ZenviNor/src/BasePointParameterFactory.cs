/// <summary>
/// Returns a new, empty block base-point parameter object on every call to GetBaseObject.
/// </summary>
internal sealed class BasePointParameterFactory : IBaseObjectProvider
{
	public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
	{
		return new ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockBasePointParameter();
	}
}
