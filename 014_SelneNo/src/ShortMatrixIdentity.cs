/// <summary>
/// Write returns the same jagged array it receives, unchanged and uncopied.
/// </summary>
internal sealed class ShortMatrixIdentity : IShortMatrixWriter
{
    public ShortMatrixIdentity()
    {
    }

    public short[][] Write(short[][] matrix)
    {
        return matrix;
    }
}
