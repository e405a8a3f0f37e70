namespace ZenviNor
{
    /// <summary>
    /// A rotation by a quarter turn count and a flip about X, Y or both; every pair is its own value, even where two
    /// give the same geometry.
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
