/*
 * Names the color model of image samples; Auto, value 5, sits after the concrete models.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal enum ColorModel : int
{
    Grayscale = 0,
    YCbCr = 1,
    Cmyk = 2,
    Ycck = 3,
    Rgb = 4,
    Auto = 5
}
