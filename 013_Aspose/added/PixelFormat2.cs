/// <summary>
/// The colour type of a PNG image, with the value it has in the image header.
/// </summary>
internal enum PixelFormat2
{
    Grayscale = 0,
    Truecolor = 2,
    IndexedColor = 3,
    GrayscaleWithAlpha = 4,
    TruecolorWithAlpha = 6,
}
