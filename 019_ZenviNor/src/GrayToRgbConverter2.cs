/// <summary>
/// Expands each source gray byte into three equal bytes of a 4-byte destination pixel and skips the
/// fourth byte, so whatever it held stays. Source rows start at fromIndex + DestStride × row,
/// destination rows at row × cIndex + indexToData.
/// </summary>
internal sealed class GrayToRgbConverter2 : PixelFormatConverter
{
    protected override void ConvertGrayToRgb(byte[] toDataBuffer, int fromIndex, int provider, int counter, int row, byte[] colorValue, int indexToData, int cIndex)
    {
        int num;
        int count = 0;
        for (; count < row; count++)
        {
            int num2;
            byte num3;
            int num4 = fromIndex + DestStride * count;
            num = count * cIndex + indexToData;
            for (num2 = 0; num2 < counter; num2++)
            {
                int num5 = num2 + num4;
                num3 = toDataBuffer[num5];
                colorValue[num++] = num3;
                colorValue[num++] = num3;
                colorValue[num++] = num3;
                num++;
            }
        }
    }
}
