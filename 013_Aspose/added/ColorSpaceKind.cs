/// <summary>
/// The colour space of decoded samples.
/// </summary>
internal enum ColorSpaceKind
{
    Grayscale,
    Rgb,
    Bgr,
    YCbCr,
    Cmyk,
}
