/// <summary>
/// PixelConverterBase subclass with only a parameterless constructor and no added members.
/// </summary>
internal sealed class EmptyLayerRecord : PixelConverterBase
{
	public EmptyLayerRecord()
	{
	}
}
