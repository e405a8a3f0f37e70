/// <summary>
/// Converts four-byte pixels stored as blue, green, red and an unused fourth byte into one gray
/// byte each. Gray uses the Rec. 709 luma weights and is truncated, not rounded. Source rows are
/// ctpw bytes apart and output rows resultingWidth bytes apart.
/// </summary>
internal sealed class Rgba32ToGrayRowConverter : PixelConverterBase
{
    public Rgba32ToGrayRowConverter()
    {
    }

    protected override void ConvertRows(
      byte[] sourceArray,
      int sourceIndex,
      int sourceWidth,
      int rectWidth,
      int rectHeight,
      byte[] resultingArray,
      int resultingArrayIndex,
      int resultingWidth)
    {
        for (int row = 0; row < rectHeight; ++row)
        {
            int sourceRowStart = sourceIndex + this.ctpw * row;
            int resultIndex = row * resultingWidth + resultingArrayIndex;
            int sourceOffset = sourceRowStart;
            for (int column = 0; column < rectWidth; ++column)
            {
                byte blue = sourceArray[sourceOffset++];
                byte green = sourceArray[sourceOffset++];
                byte red = sourceArray[sourceOffset++];
                // The fourth byte is skipped, so it never affects the gray value.
                ++sourceOffset;
                resultingArray[resultIndex++] = (byte)(0.2126 * (double)red + 0.7152 * (double)green + 0.0722 * (double)blue);
            }
        }
    }
}
