/// <summary>
/// The outline format of a font file.
/// </summary>
internal enum FontFormat
{
    TTF,
    Cff,
    Type1,
}
