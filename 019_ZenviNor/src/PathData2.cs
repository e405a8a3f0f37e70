/// <summary>
/// Four stretch modes numbered 1 to 4; no member has the value zero.
/// </summary>
internal enum PathData2 : int
{
    STRETCH_ANDSCANS = 1,
    STRETCH_ORSCANS = 2,
    STRETCH_DELETESCANS = 3,
    STRETCH_HALFTONE = 4,
}
