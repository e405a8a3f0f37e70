/// <summary>
/// Tag kinds count up from 0, with Unknown set far above them at 134217727.
/// </summary>
internal enum TagKind : int
{
    MatrixTrc,
    N3DLut,
    N4DLut,
    NdLut,
    NamedColor,
    Mpe,
    Monochrome,
    Unknown = 134217727,
}
