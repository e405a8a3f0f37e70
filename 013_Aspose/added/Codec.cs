/// <summary>
/// Base of the row converters: each turns <c>rows</c> source rows, <see cref="u"/> bytes apart, into
/// destination rows <c>destinationStride</c> bytes apart. The base copies each row unchanged.
/// </summary>
internal abstract class Codec
{
    /// <summary>
    /// Bytes from one source row to the next.
    /// </summary>
    protected int u;

    /// <summary>
    /// Bytes from one single-channel source row to the next.
    /// </summary>
    protected int componentCount;

    protected virtual void ConvertRows(byte[] source, int sourceOffset, int sourceCount, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        int length = System.Math.Min(u, destinationStride);
        for (int i = 0; i < rows; i++)
        {
            System.Buffer.BlockCopy(source, sourceOffset + u * i, destination, destinationOffset + destinationStride * i, length);
        }
    }
}
