/// <summary>
/// Packs four-byte pixels into 16-bit 5-5-5 values written low byte first. Each of red, green and
/// blue is its source byte times the fourth byte over 255, clamped and truncated to a byte, then
/// scaled to five bits. Red lands in bits 10 to 14, green in 5 to 9 and blue in 0 to 4. Source
/// (255, 0, 0, 255) gives red 255 and packs to 0x7C00, written as 0x00 then 0x7C.
/// </summary>
internal sealed class CmykToRgb16Encoder : RowConverterBase {
    protected override void ConvertCmykToRgb16(byte[] source, int sourceIndex, int startX, int width, int height, byte[] destination, int destinationIndex, int destinationStride) {
        {
            int position;
            int row = 0;
            for (; row < height; row++) {
                int target, column;
                double black;
                int packed;
                int rowStart = sourceIndex + SourceStride * row;
                target = row * destinationStride + destinationIndex;
                column = 0;
                while (column < width) {
                    position = column * 4 + rowStart;
                    double cyan = 1d - source[position++] / 255d;
                    double magenta = 1d - source[position++] / 255d;
                    double yellow = 1d - source[position++] / 255d;
                    black = 1d - source[position] / 255d;
                    byte red = (byte)System.Math.Max(0d, System.Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
                    byte green = (byte)System.Math.Max(0d, System.Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
                    byte blue = (byte)System.Math.Max(0d, System.Math.Min(255d, 255d * (1d - yellow) * (1d - black)));
                    // 8.2258... is 255/31, and adding 0.5 before the truncating cast rounds: 255
                    // maps to 31 and 4 maps to 0.
                    packed = 31 & (int)(blue / 8.225806451612904 + 0.5) | (31 & (int)(green / 8.225806451612904 + 0.5)) << 5 | (31 & (int)(red / 8.225806451612904 + 0.5)) << 10;
                    destination[target++] = (byte)packed;
                    destination[target++] = (byte)((packed & 65280) >> 8);
                    column++;
                }
            }
        }
    }
}
