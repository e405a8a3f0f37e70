/*
 * Converts rows of pixels whose first three bytes are colour channels into 4-byte outputs,
 * skipping any extra bytes per pixel that bddd implies. Black is one minus the largest channel
 * over 255, and the other three values are derived from it. All-zero and all-255 pixels take fixed
 * shortcuts.
 */
using System;

internal sealed class RgbToCmykConverter : FloatConverterBase
{
    public RgbToCmykConverter()
    {
    }

    protected override void ConvertRows(
      byte[] source,
      int sourceOffset,
      int startBit,
      int width,
      int height,
      byte[] destination,
      int destinationOffset,
      int destinationStride)
    {
        for (int row = 0; row < height; ++row)
        {
            int rowStart = sourceOffset + this.bdda * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            int sourceIndex = rowStart;
            for (int column = 0; column < width; ++column)
            {
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];
                // bddd 32 skips 1 byte after each three, and bddd 24 skips none.
                int padding = (this.bddd - 24) / 8;
                sourceIndex += padding;
                // All-zero input is handled apart, because black would be 1 and the divisions
                // below would divide by zero.
                if ((int) first == 0 && (int) second == 0 && (int) third == 0)
                {
                    destination[destinationIndex++] = (byte) 0;
                    destination[destinationIndex++] = (byte) 0;
                    destination[destinationIndex++] = (byte) 0;
                    destination[destinationIndex++] = (byte) 0;
                }
                else if ((int) first == (int) byte.MaxValue && (int) second == (int) byte.MaxValue && (int) third == (int) byte.MaxValue)
                {
                    destination[destinationIndex++] = byte.MaxValue;
                    destination[destinationIndex++] = byte.MaxValue;
                    destination[destinationIndex++] = byte.MaxValue;
                    destination[destinationIndex++] = byte.MaxValue;
                }
                else
                {
                    double inverseFirst = 1.0 - (double) first / (double) byte.MaxValue;
                    double inverseSecond = 1.0 - (double) second / (double) byte.MaxValue;
                    double inverseThird = 1.0 - (double) third / (double) byte.MaxValue;
                    double black = Math.Min(Math.Min(Math.Min(1.0, inverseThird), inverseSecond), inverseFirst);
                    // Components are (inverse - black)/(1 - black). Black is below 1 on this path,
                    // so no division is by zero.
                    double thirdComponent = (inverseThird - black) / (1.0 - black);
                    double secondComponent = (inverseSecond - black) / (1.0 - black);
                    double firstComponent = (inverseFirst - black) / (1.0 - black);
                    // 255 * (1 - c) * (1 - black) works out to 255 * (1 - inverse), which is the
                    // source byte itself. So out0, out1 and out2 reproduce the third, second and
                    // first bytes, up to floating-point truncation.
                    byte out0 = (byte) Math.Max(0.0, Math.Min((double) byte.MaxValue, 255.0 * (1.0 - thirdComponent) * (1.0 - black)));
                    byte out1 = (byte) Math.Max(0.0, Math.Min((double) byte.MaxValue, 255.0 * (1.0 - secondComponent) * (1.0 - black)));
                    byte out2 = (byte) Math.Max(0.0, Math.Min((double) byte.MaxValue, 255.0 * (1.0 - firstComponent) * (1.0 - black)));
                    // out3 works out to the largest source byte. Bytes (0, 128, 255) give black 0,
                    // so out3 is 255.
                    byte out3 = (byte) Math.Max(0.0, Math.Min((double) byte.MaxValue, 255.0 * (1.0 - black)));
                    destination[destinationIndex++] = out0;
                    destination[destinationIndex++] = out1;
                    destination[destinationIndex++] = out2;
                    destination[destinationIndex++] = out3;
                }
            }
        }
    }
}
