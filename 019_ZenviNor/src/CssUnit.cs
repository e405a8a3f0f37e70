/// <summary>
/// CSS value units for numbers, percent, lengths, angles, times, frequencies and resolutions.
/// </summary>
internal enum CssUnit
{
    Number,
    Percent,
    Ems,
    Exs,
    Px,
    Cm,
    Mm,
    In,
    Pt,
    Pc,
    Deg,
    Rad,
    Grad,
    Ms,
    Seconds,
    Hertz,
    Kilohertz,
    Dpi,
    Dpcm,
    Dppx
}
