/// <summary>
/// Stores an int pixel array by reference: the getter returns the same array the setter received.
/// </summary>
internal sealed class PixelBuffer7 : FloatArrayBase
{
    private int[] pixels;

    public int[] GetPixels()
    {
        return this.pixels;
    }

    public void SetPixels(int[] value)
    {
        this.pixels = value;
    }
}
