/// <summary>
/// Describes the generic data formating for a master element.
/// </summary>
internal enum ElementDataType
{
    /// <summary>
    /// Element is an signed integer, value among [-2^n ; 2^n - 1].
    /// </summary>
    SignedInteger,
    /// <summary>
    /// Element is an unsigned integer, value among [0 ; 2^n - 1].
    /// </summary>
    UnsignedInteger,
    /// <summary>
    /// Element is IEEE-754 floating-point value on 32 or 64 bits.
    /// </summary>
    Float,
    /// <summary>
    /// Element is an ASCII printable string.
    /// </summary>
    String,
    /// <summary>
    /// Element is an UTF-8 encoded string.
    /// </summary>
    UnicodeString,
    /// <summary>
    /// Element is a date.
    /// </summary>
    Date,
    /// <summary>
    /// Element is a 0-byte value interpreted as a sub-element's master level container.
    /// </summary>
    MasterElement,
    /// <summary>
    /// Element is a generic binary value.
    /// </summary>
    Binary
}
