/// <summary>
/// Turns four-byte Y, Cb, Cr, K pixels into C, M, Y, K. The first three go through the YCbCr-to-RGB
/// formula with the 128 chroma offset folded into the constants: 179.456 = 1.402 × 128, 226.816 =
/// 1.772 × 128 and 135.45984 = 1.05828 × 128. They are then complemented from 255 and clamped,
/// while K is copied. Y 255 with Cb and Cr 128 gives (0, 0, 0, K).
/// </summary>
internal sealed class YccToCmykDecoder : RowConverterBase {
    protected override void ConvertYccToCmyk(byte[] source, int sourceIndex, int startX, int width, int height, byte[] destination, int destinationIndex, int destinationStride) {
        for (int row = 0; row < height; row++) {
            int rowStart = sourceIndex + SourceStride * row;
            int target = row * destinationStride + destinationIndex;
            int position = rowStart;
            for (int column = 0; column < width; column++) {
                byte luma = source[position++];
                byte blueDifference = source[position++];
                byte redDifference = source[position++];
                byte black = source[position++];
                double cyan = 255d - (luma + redDifference * 1.402 - 179.456);
                double magenta = 255d - (luma - 0.34414 * blueDifference - 0.71414 * redDifference + 135.45984);
                double yellow = 255d - (luma + 1.7718 * blueDifference - 226.816);
                destination[target++] = (byte)System.Math.Max(0d, System.Math.Min(255d, cyan));
                destination[target++] = (byte)System.Math.Max(0d, System.Math.Min(255d, magenta));
                destination[target++] = (byte)System.Math.Max(0d, System.Math.Min(255d, yellow));
                destination[target++] = black;
            }
        }
    }
}
