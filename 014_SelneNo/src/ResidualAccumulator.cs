/// <summary>
/// Advances the position by the block size without copying pixel data.
/// </summary>
internal sealed class ResidualAccumulator : PackedPixelDecoder
{
    // Methods
    protected override void CopyPixels(ref int row, byte[] pixelBlock, int startOffset, int length, int bytesInBlock)
    {
        // Only the position moves forward; pixelBlock is never read.
        row += bytesInBlock;
    }
}
