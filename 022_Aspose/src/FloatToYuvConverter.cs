using System;

/// <summary>
/// Each 4-byte float becomes a Y byte with U and V fixed at 128; the buffer needs 3 bytes for every
/// 4 input bytes.
/// </summary>
internal sealed class FloatToYuvConverter : PixelConverterBase
{
    public FloatToYuvConverter()
    {
    }
    protected override void ConvertRow(
        byte[] temp,
        int column,
        int row,
        int channels,
        int rowSize,
        byte[] buffer, int width, int height)
    {
        int number = 0;
        for (int i = 0; i < temp.Length; i += 4)
        {
            // The float is cast to byte directly, so values outside 0..255 are not clamped.
            buffer[number] = (byte)BitConverter.ToSingle(temp, i);
            buffer[number + 1] = 128;
            buffer[number + 2] = 128;

            number += 3;
        }
    }
}
