/// <summary>
/// Expands gray pixels stored as two bytes each into four bytes each. The first byte of each source
/// pair is copied into three channels, and 255 is written as the fourth.
/// </summary>
internal sealed class GrayRowExpander : PixelConverterBase
{
    public GrayRowExpander()
    {
    }

    protected override void ConvertRow(byte[] a, int b, int c, int d, int e, byte[] f, int g, int h)
    {
        for (int row = 0; row < e; row++)
        {
            for (int src = b + rowStride * row, dst = row * h + g, col = 0; col < d; col++)
            {
                byte value = a[src];
                f[dst++] = value;
                f[dst++] = value;
                f[dst++] = value;
                f[dst++] = byte.MaxValue;
                src += 2;
            }
        }
    }
}
