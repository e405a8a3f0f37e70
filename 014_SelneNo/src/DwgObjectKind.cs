/// <summary>
/// Enumerates DWG object kinds as int codes one through twenty-two, with NONE at zero.
/// </summary>
[Tag]
internal enum DwgObjectKind : int
{
    /// <summary>
    /// Because it is zero, NONE is the value an unassigned field of this type holds.
    /// </summary>
    NONE = 0,
    ACDBDICTIONARYWDFLT = 1,
    ACDBPLACEHOLDER = 2,
    ARCALIGNEDTEXT = 3,
    DICTIONARYVAR = 4,
    HATCH = 5,
    IDBUFFER = 6,
    IMAGE = 7,
    IMAGEDEF = 8,
    IMAGEDEF_REACTOR = 9,
    LAYER_INDEX = 10,
    LAYOUT = 11,
    LWPOLYLINE = 12,
    OBJECT_PTR = 13,
    OLE2FRAME = 14,
    PLOTSETTINGS = 15,
    RASTERVARIABLES = 16,
    RTEXT = 17,
    SORTENTSTABLE = 18,
    SPATIAL_INDEX = 19,
    SPATIAL_FILTER = 20,
    WIPEOUT = 21,
    WIPEOUTVARIABLES = 22,
}
