/// <summary>
/// Byte-sized precision codes listed out of numeric order; no member has value 2, so casting 2
/// gives an unnamed value.
/// </summary>
internal enum FontPrecision : byte
{
    OUT_DEFAULT_PRECIS = 0,
    OUT_DEVICE_PRECIS = 5,
    OUT_OUTLINE_PRECIS = 8,
    OUT_PS_ONLY_PRECIS = 10,
    OUT_RASTER_PRECIS = 6,
    OUT_SCREEN_OUTLINE_PRECIS = 9,
    OUT_STRING_PRECIS = 1,
    OUT_STROKE_PRECIS = 3,
    OUT_TT_ONLY_PRECIS = 7,
    OUT_TT_PRECIS = 4
}
