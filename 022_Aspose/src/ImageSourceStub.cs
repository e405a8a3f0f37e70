/// <summary>
/// Pixel converter subclass with only a parameterless constructor and no added members.
/// </summary>
internal sealed class ImageSourceStub : PixelConverterBase
{
	public ImageSourceStub()
	{
	}
}
