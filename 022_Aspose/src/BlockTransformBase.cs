/// <summary>
/// Abstract pixel converter base that declares paired forward and inverse block operations, each
/// taking source and destination byte buffers with offsets, strides and row and column counts.
/// </summary>
internal abstract class BlockTransformBase : PixelConverterBase
{
    private bool isInitialized;

    protected BlockTransformBase()
        : base()
    {
    }

    protected abstract void ForwardBlock(byte[] inData, int srcOffset, int srcStride, int rows, int cols, byte[] res, int dstOffset, int dstStride);
    protected abstract void InverseBlock(byte[] inData, int srcOffset, int srcStride, int rows, int cols, byte[] res, int dstOffset, int dstStride);
}
