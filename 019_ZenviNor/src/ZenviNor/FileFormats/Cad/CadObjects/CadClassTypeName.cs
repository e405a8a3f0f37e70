/*
 * Class names as enum members, with NONE at 0 and the rest numbered implicitly from 1 in the
 * listed order.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects
{
    /// <summary>
    /// Class name enumeration
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadClassTypeName
    {
        NONE = 0x0000,
        /// <summary>
        /// ACDBDICTIONARYWDFLT takes 1, and each later member one more, up to WIPEOUTVARIABLES at
        /// 22; ToString yields these exact upper-case spellings, underscores included.
        /// </summary>
        ACDBDICTIONARYWDFLT,
        ACDBPLACEHOLDER,
        ARCALIGNEDTEXT,
        DICTIONARYVAR,
        HATCH,
        IDBUFFER,
        IMAGE,
        IMAGEDEF,
        IMAGEDEF_REACTOR,
        LAYER_INDEX,
        LAYOUT,
        LWPOLYLINE,
        OBJECT_PTR,
        OLE2FRAME,
        PLOTSETTINGS,
        RASTERVARIABLES,
        RTEXT,
        SORTENTSTABLE,
        SPATIAL_INDEX,
        SPATIAL_FILTER,
        WIPEOUT,
        WIPEOUTVARIABLES
    }
}
