/// <summary>
/// Holds one raster image as plain public fields: pixel bytes, a second byte array, width, height,
/// scale, row stride and depth.
/// </summary>
internal sealed class BitmapBuffer {

	public byte[] Pixels;

	public byte[] ExtraPixels;

	public int Width;

	public int Height;

	public float Scale;

	public int Stride;

	public int Depth;
}
