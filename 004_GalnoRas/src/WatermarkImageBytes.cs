/*
 * Static wrappers read an image's bytes and write replacement bytes through WatermarkableImage.
 */
using GalnoRas.Watermark.Contents.Image;

internal static class WatermarkImageBytes
{
	public static byte[] ExtractImageBytes(WatermarkableImage image)
	{
		return image.ReadBytes();
	}

	public static void ReplaceImageBytes(WatermarkableImage image, byte[] bytes)
	{
		image.WriteBytes(bytes);
	}
}
