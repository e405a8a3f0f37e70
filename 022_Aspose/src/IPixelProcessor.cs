/// <summary>
/// Processes an int pixel array described by width, height and stride, and returns an int array.
/// </summary>
internal interface IPixelProcessor
{
    int[] Process(int[] pixels, int width, int height, int stride);
}
