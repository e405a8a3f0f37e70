/// <summary>
/// Byte-sized text case transform; Original is zero and so the default.
/// </summary>
internal enum TextTransform : byte
{
    Original,
    Uppercase,
    Lowercase,
    FirstUpper
}
