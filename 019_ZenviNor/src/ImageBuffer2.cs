/// <summary>
/// Holds one raster image as public fields: pixel bytes, extra bytes, width, height, scale, stride
/// and depth.
/// </summary>
internal sealed class ImageBuffer2 {

	public byte[] Pixels;

	public byte[] ExtraPixels;

	public int Width;

	public int Height;

	public float Scale;

	public int Stride;

	public int Depth;
}
