/// <summary>
/// Implements the block decoder with a DecodeBlock that ignores every argument.
/// </summary>
[TagAttribute]
internal sealed class ScanBlockDecoder : IBlockDecoder
{
    public void DecodeBlock(int a, int[] b, int c, int g, byte[] l, int m, int n)
    {
    }
}
