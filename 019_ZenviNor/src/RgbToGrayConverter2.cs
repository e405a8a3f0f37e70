/// <summary>
/// Converts rows of 4-byte pixels stored blue, green, red and an ignored byte into single gray
/// bytes using the Rec. 709 weights, truncated. Source rows start at sourceIndex + DestStride ×
/// row, destination rows at row × bytesPerLine + toIndex.
/// </summary>
internal sealed class RgbToGrayConverter2 : PixelFormatConverter
{
    protected override void ConvertRgbToGray(byte[] fromIndex, int sourceIndex, int bytePlanes, int l, int height, byte[] toValue, int toIndex, int bytesPerLine)
    {
        for (int num = 0; num < height; num++)
        {
            int num3 = sourceIndex + DestStride * num;
            int num2 = num * bytesPerLine + toIndex;
            int num5 = num3;
            for (int i = 0; i < l; i++)
            {
                byte b = fromIndex[num5++];
                byte b2 = fromIndex[num5++];
                byte r = fromIndex[num5++];
                num5++;
                toValue[num2++] = (byte)(0.2126 * (double)(int)r + 0.7152 * (double)(int)b2 + 0.0722 * (double)(int)b);
            }
        }
    }
}
