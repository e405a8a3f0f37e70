/// <summary>
/// Merges 16-bit big-endian samples into existing 32-bit pixels. Each sample is scaled to a byte by
/// dividing by 257 and rounding, so 65535 becomes 255 and 32896 becomes 128. The byte is then ORed
/// in at the ChannelShifts entry chosen by the width argument. An index outside ChannelShifts
/// leaves every pixel untouched.
/// </summary>
[Label]
internal sealed class PaletteIndexWriter : Rgb24Converter, IPixelTransform
{
    // Конструктор
    public PaletteIndexWriter()
    {
    }

    public void TransformPixels(int width, int[] argb64Data, int argb64Offset, int count, byte[] argb48Data, int argb48Offset, int argb48Delta)
    {
        if (width >= 0 && width < ChannelShifts.Length)
        {
            var rightShift = ChannelShifts[width];
            for (var i = 0; i < count; i++)
            {
                var val = (byte)(BigEndianConverter.ReadBigEndianUInt16(argb48Data, argb48Offset) / 257d + 0.5);
                var argb32Pixel = argb64Data[argb64Offset];
                argb32Pixel |= val << rightShift;
                argb64Data[argb64Offset++] = argb32Pixel;
                argb48Offset += 2;
            }
        }
    }
}
