internal static class ColorHelper
{
    /// <summary>
    /// Averages the red, green and blue components of the colour into a real value.
    /// </summary>
    public static Complex2 ToGrayscale(int argb)
    {
        return new Complex2((byte)((((argb >> 16) & 255) + ((argb >> 8) & 255) + (argb & 255)) / 3), 0d);
    }
}
