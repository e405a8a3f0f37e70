/// <summary>
/// This class provide convert methods for work with different color type.
/// </summary>
internal static class ColorConverter2
{
    #region RGBA
    /// <summary>
    /// Convert color from argb int color format.
    /// </summary>
    /// <param name="color">Int representation of output <see cref="Color2"/> color</param>
    /// <returns><see cref="Color2"/> value</returns>
    public static Color2 FromArgb(int color)
    {
        int num1 = (int)(byte)(color >> 24);
        int num2 = (int)(byte)(color >> 16);
        int num3 = (int)(byte)(color >> 8);
        int num4 = (int)(byte)color;
        return Color2.FromArgbWithAlpha(num1, num2, num3, num4);
    }

    /// <summary>
    /// Convert 32bit color from native Color2 format to argb int
    /// </summary>
    /// <param name="color">Color to convert</param>
    /// <returns>Int representation of color pixel</returns>
    public static int ToArgb(Color2 color)
    {
        return color.A2() << 24 | color.R2() << 16 | color.G2() << 8 | color.B2();
    }

    /// <summary>
    /// Convert color from rgb565 ushort color format.
    /// </summary>
    /// <param name="color">Ushort representation of output <see cref="Color2"/> color</param>
    /// <returns><see cref="Color2"/> value</returns>
    public static Color2 FromRgb565(ushort color)
    {
        int num1 = ((int)color & 63488) >> 11;
        int red = num1 << 3 | num1 >> 2;
        int num2 = ((int)color & 2016) >> 5;
        int green = num2 << 2 | num2 >> 4;
        int num3 = (int)color & 31;
        int blue = num3 << 3 | num3 >> 2;
        return Color2.FromRgb(red, green, blue);
    }

    /// <summary>
    /// Convert 16bit color from native Color2 format to 565 ushort
    /// </summary>
    /// <param name="color">Color to convert</param>
    /// <returns>Ushort representation of color pixel</returns>
    public static ushort ToRgb565(Color2 color)
    {
        int num1 = ColorConverter2.ScaleChannel(color.R2(), 31) << 11;
        int num2 = ColorConverter2.ScaleChannel(color.G2(), 63) << 5;
        int num3 = ColorConverter2.ScaleChannel(color.B2(), 31);
        return (ushort) (num1 + num2 + num3);
    }

    /// <summary>
    /// Count color distance (not real metric)
    /// </summary>
    /// <param name="rgbFrom">Color in <see cref="Color2"/> format</param>
    /// <param name="rgbTo">Color in <see cref="Color2"/> format</param>
    /// <returns>Metric result of compare two pixel colors</returns>
    public static int DistanceSquared(Color2 rgbFrom, Color2 rgbTo)
    {
        int num1 = rgbFrom.A2() - rgbTo.A2();
        int num2 = rgbFrom.R2() - rgbTo.R2();
        int num3 = rgbFrom.G2() - rgbTo.G2();
        int num4 = rgbFrom.B2() - rgbTo.B2();
        return num1 * num1 + num2 * num2 + num3 * num3 + num4 * num4;
    }

    private static int ScaleChannel(byte value, int max)
    {
        int d1 = (int)value * max + 128;
        return d1 + (d1 >> 8) >> 8;
    }

    #endregion

}
