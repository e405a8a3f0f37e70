/// <summary>
/// Stretch modes are numbered 1 to 4, so a default-valued StretchMode (0) names no member.
/// </summary>
internal enum StretchMode : int
{
    STRETCH_ANDSCANS = 1,
    STRETCH_ORSCANS = 2,
    STRETCH_DELETESCANS = 3,
    STRETCH_HALFTONE = 4,
}
