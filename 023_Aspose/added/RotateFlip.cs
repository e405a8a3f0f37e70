/// <summary>
/// A rotation by a multiple of 90 degrees followed by a flip; each of the sixteen names is its own value,
/// as the switch over all of them in RotateFlipNormalizer needs.
/// </summary>
internal enum RotateFlip
{
    RotateNoneFlipNone,
    Rotate90FlipNone,
    Rotate180FlipNone,
    Rotate270FlipNone,
    RotateNoneFlipX,
    Rotate90FlipX,
    Rotate180FlipX,
    Rotate270FlipX,
    RotateNoneFlipY,
    Rotate90FlipY,
    Rotate180FlipY,
    Rotate270FlipY,
    RotateNoneFlipXY,
    Rotate90FlipXY,
    Rotate180FlipXY,
    Rotate270FlipXY,
}
