/// <summary>
/// Reads six floats (24 bytes) into a new AffineMatrix2 in the order scale X, skew Y, skew X, scale
/// Y, translate X, translate Y.
/// </summary>
internal sealed class Vector4Reader : EntryReaderBase
{
    #region Overrides
    internal override RecordBase7 ReadEntry(System.IO.BinaryReader A_0)
    {
        AffineMatrix2 matrix = new AffineMatrix2();
        matrix.SetScaleX(A_0.ReadSingle());
        matrix.SetSkewY(A_0.ReadSingle());
        matrix.SetSkewX(A_0.ReadSingle());
        matrix.SetScaleY(A_0.ReadSingle());
        matrix.SetTranslateX(A_0.ReadSingle());
        matrix.SetTranslateY(A_0.ReadSingle());

        return matrix;
    }
    #endregion
}
