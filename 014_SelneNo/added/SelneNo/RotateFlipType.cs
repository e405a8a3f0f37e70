namespace SelneNo
{
    /// <summary>
    /// A rotation (none, 90, 180 or 270 degrees clockwise) followed by a flip (none, horizontal X, vertical Y or both).
    /// </summary>
    public enum RotateFlipType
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
        Rotate270FlipXY
    }
}
