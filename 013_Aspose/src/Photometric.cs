/// <summary>
/// Photometric kinds count up from 0 to Ycbcr at 6, then jump to Cielab 8, Icclab 9 and Itulab 10.
/// </summary>
internal enum Photometric : ushort
{
    MinIsWhite,
    MinIsBlack,
    Rgb,
    Palette,
    Mask,
    Separated,
    Ycbcr,
    Cielab = 8,
    Icclab,
    Itulab,
    Logl = 32844,
    Logluv = 32845,
}
