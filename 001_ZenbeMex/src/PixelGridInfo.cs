/// <summary>
/// Holds a pixel array with its width, height and stride. GetArea multiplies height by stride, not
/// by width: width 10, height 4 and stride 12 give 48.
/// </summary>
internal class PixelGridInfo
{
	private int gridWidth;
	private int gridHeight;
	private int gridStride;
	private uint[] gridPixels;

	internal PixelGridInfo(int width, int height, int stride, uint[] pixels)
	{
		gridWidth = width;
		gridHeight = height;
		gridStride = stride;
		gridPixels = pixels;
	}

	internal int GetWidth()
	{
		return gridWidth;
	}

	internal int GetArea()
	{
		return gridHeight * gridStride;
	}

	internal int GetHeight()
	{
		return gridHeight;
	}

	internal int GetStride()
	{
		return gridStride;
	}

	internal uint[] GetPixels()
	{
		return gridPixels;
	}
}
