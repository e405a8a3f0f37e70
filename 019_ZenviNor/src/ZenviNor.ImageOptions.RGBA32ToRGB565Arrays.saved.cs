/// <summary>
/// Packs pixels read as three bytes (red, green, blue) into two-byte 5-5-5 values, with blue in
/// bits 0–4, green in bits 5–9 and red in bits 10–14, written low byte first. Each channel is
/// divided by 255 / 31 and rounded, so 255 gives 31 and 128 gives 16. Source rows are ctpw bytes
/// apart.
/// </summary>
internal sealed class RgbToRgb555RowConverter : PixelConverterBase
{
    public RgbToRgb555RowConverter()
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
            for (int column = 0; column < rectWidth; ++column)
            {
                int sourceOffset = column * 3 + sourceRowStart;
                byte red = sourceArray[sourceOffset++];
                byte green = sourceArray[sourceOffset++];
                byte blue = sourceArray[sourceOffset];
                int packed = 31 & (int)((double)blue / 8.225806451612904 + 0.5) | (31 & (int)((double)green / 8.225806451612904 + 0.5)) << 5 | (31 & (int)((double)red / 8.225806451612904 + 0.5)) << 10;
                resultingArray[resultIndex++] = (byte)packed;
                // The high byte holds bits 8–15. Bit 15 is always 0 because each channel is masked
                // to 5 bits.
                resultingArray[resultIndex++] = (byte)((packed & 65280) >> 8);
            }
        }
    }
}
