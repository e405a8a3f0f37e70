using System;

/// <summary>
/// Specifies type of TIFF tag value.
/// </summary>
internal enum TiffFieldType : short
{
    /// <summary>
    /// <para>ANY, NOTYPE is reserved. Uses only for reading the TIFF files.</para> 
    /// </summary>
    NOTYPE = ANY,

    /// <summary>
    /// <para>ANY, NOTYPE is reserved. Uses only for reading the TIFF files.</para> 
    /// </summary>
    ANY = 0,

    /// <summary>
    /// <para>Unsigned 8-bit byte.</para>
    /// </summary>
    BYTE = 1,

    /// <summary>
    /// <para>Typical ASCII text with C/C++ programming language conventions. Must be NUL (zero) terminated.</para>
    /// </summary>
    ASCII = 2,

    /// <summary>
    /// <para>Unsigned 16-bit (2-byte) integer.</para>
    /// </summary>
    SHORT = 3,

    /// <summary>
    /// <para>Unsigned 32-bit (4-byte) integer.</para>
    /// </summary>
    LONG = 4,
    
    /// <summary>
    /// <para>Unsigned rational. Represents a fraction of two long values: numerator and denominator. As result it represents to 8 bytes integer.</para>
    /// </summary>
    RATIONAL = 5,
    
    /// <summary>
    /// <para>Signed 8-bit integer.</para>
    /// </summary>
    SBYTE = 6,

    /// <summary>
    /// <para>Undefined 8-bit byte. Can uses as <c>STRING</c>.</para>
    /// </summary>
    UNDEFINED = 7,

    /// <summary>
    /// <para>Signed 16-bit (2-byte) integer.</para>
    /// </summary>
    SSHORT = 8,
    
    /// <summary>
    /// <para>Signed 32-bit (4-byte) integer.</para>
    /// </summary>
    SLONG = 9,
    
    /// <summary>
    /// <para>Signed rational. Represents a fraction of two slong values - numerator and denominator. As result it represents to 8 bytes integer.</para>
    /// </summary>
    SRATIONAL = 10,

    /// <summary>
    /// <para>Single precision (4-byte) IEEE format.</para>
    /// </summary>
    FLOAT = 11,

    /// <summary>
    /// <para>Double precision (8-byte).</para>
    /// </summary>
    DOUBLE = 12,

    /// <summary>
    /// IFD = 13 is followed by LONG8 = 16, so 14 and 15 have no member. A cast from either gives an
    /// unnamed value.
    /// </summary>
    IFD = 13,

    /// <summary>
    /// <para>Unsigned value that contains 64-bit (8 bytes) integer.</para>
    /// </summary>
    LONG8 = 16,

    /// <summary>
    /// <para>Signed 64-bit (8-byte) integer.</para>
    /// </summary>
    SLONG8 = 17,

    /// <summary>
    /// IFD8 = 18 is the highest member. The underlying type is short, matching the 2-byte type
    /// field of a TIFF entry.
    /// </summary>
    IFD8 = 18
}
