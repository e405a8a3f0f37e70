/// <summary>
/// Expands one-byte gray samples into three equal bytes per pixel, for copyRows rows of copyHeight
/// pixels each.
/// </summary>
internal sealed class GrayToRgbExpander : ColorConverterBase
{
    protected override void ExpandGrayToRgb(byte[] input, int pixOff, int copyWidth, int copyHeight, int copyRows, byte[] output, int outOff, int outWidth)
    {
        for (int i = 0; i < copyRows; i++)
        {
            // Input rows start bqpo bytes apart from pixOff, and output rows start outWidth bytes
            // apart from outOff.
            int num = pixOff + bqpo * i;
            int num2 = i * outWidth + outOff;
            for (int j = 0; j < copyHeight; j++)
            {
                int num3 = j + num;
                byte b = input[num3];
                output[num2++] = b;
                output[num2++] = b;
                output[num2++] = b;
            }
        }
    }
}
