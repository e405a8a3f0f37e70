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
        // By position column is the source offset, channels the pixels per row, rowSize the row
        // count, width the destination offset and height the destination row stride, as
        // PixelConverterBase.ReadPixels passes them; source rows are rowStride apart.
        for (int line = 0; line < rowSize; line++)
        {
            int number = line * height + width;
            for (int i = column + rowStride * line, x = 0; x < channels; x++, i += 4)
            {
                // The float is cast to byte directly, so values outside 0..255 are not clamped.
                buffer[number] = (byte)BitConverter.ToSingle(temp, i);
                buffer[number + 1] = 128;
                buffer[number + 2] = 128;

                number += 3;
            }
        }
    }
}
