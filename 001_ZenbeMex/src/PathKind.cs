/// <summary>
/// Pairs open and closed variants of line and curve paths, plus a complex kind.
/// </summary>
internal enum PathKind
{
    Lines = 0,
    LinesClosed = 1,
    Curves = 2,
    CurvesClosed = 3,
    Complex = 4,
}
