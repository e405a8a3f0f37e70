namespace GalnoRas.Metadata.Formats.Raw
{
    /// <summary>
    /// Field types of raw image tags: the TIFF field type codes, then the maker-note forms the
    /// property descriptors name.
    /// </summary>
    public enum RawTagType
    {
        Byte = 1,

        Ascii = 2,

        Short = 3,

        Long = 4,

        Rational = 5,

        SByte = 6,

        Undefined = 7,

        SShort = 8,

        SLong = 9,

        SRational = 10,

        Float = 11,

        Double = 12,

        SubIfd = 13,

        Int16u,

        Int16uList,

        Unsigned16
    }
}
