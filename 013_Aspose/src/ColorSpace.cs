/// <summary>
/// Lists color spaces; values count up from zero, so Grayscale is 0 and CieLab is 6.
/// </summary>
internal enum ColorSpace : int
{
    Grayscale,
    Bgr,
    Rgb,
    YCbCr,
    Cmyk,
    Ycck,
    CieLab,
}
