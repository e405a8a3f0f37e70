/// <summary>
/// Builds an AffineMatrix8 by copying the six components of an AffineMatrix7 in order; a null
/// matrix yields null.
/// </summary>
internal static class CadColorConverter
{
    public static AffineMatrix8 ToRectangle(AffineMatrix7 matrix)
    {
        AffineMatrix8 cadMatrix = null;
        if (matrix != null)
            cadMatrix = new AffineMatrix8(matrix.esqx(), matrix.esqy(), matrix.esqz(), matrix.esra(), matrix.esrb(), matrix.esrc());
        return cadMatrix;
    }
}
