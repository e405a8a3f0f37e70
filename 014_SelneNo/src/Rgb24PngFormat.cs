/// <summary>
/// Reuses GrayscalePixelWriter2 unchanged except that it reports the Rgb24BppPng pixel format.
/// </summary>
internal sealed class Rgb24PngFormat : GrayscalePixelWriter2
{
	public override SelneNo.PixelDataFormat GetPixelFormat()
	{
		return SelneNo.PixelDataFormat.Rgb24BppPng;
	}
}
