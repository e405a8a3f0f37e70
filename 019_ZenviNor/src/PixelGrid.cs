/// <summary>
/// Pairs a colour array with its width and height. The array is kept by reference, while Clone4
/// copies it so that the clone's pixels are independent.
/// </summary>
internal sealed class PixelGrid
{
	private readonly int[] pixels;
	private readonly int width;
	private readonly int height;
	public PixelGrid(int width, int height, int[] colorMatrix)
	{
		pixels = colorMatrix;
		this.width = width;
		this.height = height;
	}
	public int[] GetPixels() //ColorMatrix
	{
		return pixels;
	}
	public int GetWidth() //Width
	{
		return width;
	}
	public int GetHeight() //Height
	{
		return height;
	}
	public PixelGrid Clone4()
	{
		return new PixelGrid(GetWidth(), GetHeight(), GetPixels().Clone() as int[]);
	}
}
