/// <summary>
/// Specifies the character set of the font.
/// </summary>
internal enum FontCharset: byte
{
    /// <summary>
    /// Values are sparse rather than contiguous, so casting an arbitrary byte to this type can give
    /// a value with no named member.
    /// </summary>
    ANSI_CHARSET = 0,

    DEFAULT_CHARSET = 1,

    SYMBOL_CHARSET = 2,

    MAC_CHARSET = 77,

    SHIFTJIS_CHARSET = 128,

    HANGUL_CHARSET = 129,

    JOHAB_CHARSET = 130,

    GB2312_CHARSET = 134,

    CHINESEBIG5_CHARSET = 136,

    GREEK_CHARSET = 161,

    TURKISH_CHARSET = 162,

    VIETNAMESE_CHARSET = 163,

    HEBREW_CHARSET = 177,

    ARABIC_CHARSET = 178,

    BALTIC_CHARSET = 186,

    RUSSIAN_CHARSET = 204,

    THAI_CHARSET = 222,

    EASTEUROPE_CHARSET = 238,

    /// <summary>
    /// 255 is the largest value the byte underlying type allows.
    /// </summary>
    OEM_CHARSET = 255,
}
