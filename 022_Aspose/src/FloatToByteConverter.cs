using System;

internal sealed class FloatToByteConverter : PixelConverterBase {
    public FloatToByteConverter() {
    }
    /// <summary>
    /// Each 4-byte float is cast straight to a byte. By position, width, height and stride hold the
    /// start bit, the row width and the row count; rows are read from sourceStart and rowStride and
    /// written at destinationStart and destinationStride.
    /// </summary>
    protected override void ConvertRow(byte[] source, int sourceStart, int width, int height, int stride, byte[] destination, int destinationStart, int destinationStride) {
        for (int row = 0; row < stride; row++) {
            int position = sourceStart + rowStride * row;
            int target = row * destinationStride + destinationStart;
            for (int column = 0; column < height; column++, position += 4) {
                destination[target++] = (byte)BitConverter.ToSingle(source, position);
            }
        }
    }
}
