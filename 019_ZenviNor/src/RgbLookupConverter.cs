/// <summary>
/// Converts each three-byte pixel into three output bytes. Each output byte sums three entries of
/// the table aqxd, one indexed by each input byte plus a 256-wide segment offset, and shifts the
/// sum right by 16 to keep its integer part.
/// </summary>
internal sealed class RgbLookupConverter : RgbConverterBase
{
    public RgbLookupConverter() {}
    protected override void ConvertRowsWithLookup(byte[] srcData, int srcOffset, int startColumn, int width, int height, byte[] destData, int destOffset, int destStride)
    {
        int destIndex = 0;
        for (int row = 0; row < height; row++)
        {
            // Source rows are bqpo bytes apart, while output bytes are written one after another.
            int srcIndex = this.bqpo * row;
            for (int column = 0; column < width; column++)
            {
                byte first = srcData[srcIndex++];
                byte second = srcData[srcIndex++];
                byte third = srcData[srcIndex++];
                destData[destIndex++] = (byte)(this.aqxd[(int)third] + this.aqxd[(int)(second + 256)] + this.aqxd[(int)(first + 512)] >> 16);
                destData[destIndex++] = (byte)(this.aqxd[(int)(third + 768)] + this.aqxd[(int)(second + 1024)] + this.aqxd[(int)(first + 1280)] >> 16);
                destData[destIndex++] = (byte)(this.aqxd[(int)(third + 1280)] + this.aqxd[(int)(second + 1536)] + this.aqxd[(int)(first + 1792)] >> 16);
            }
        }
    }
}
