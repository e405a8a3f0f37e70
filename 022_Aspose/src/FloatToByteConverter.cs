using System;

internal sealed class FloatToByteConverter : PixelConverterBase {
    public FloatToByteConverter() {
    }
    /// <summary>
    /// Each 4-byte float is cast straight to a byte; the parameters are not used and the whole
    /// source array is converted.
    /// </summary>
    protected override void ConvertRow(byte[] source, int sourceStart, int width, int height, int stride, byte[] destination, int destinationStart, int destinationStride) {
        int target = 0;
        for (int position = 0; position < source.Length; position += 4) {
            destination[target++] = (byte)BitConverter.ToSingle(source, position);
        }
    }
}
