/// <summary>
/// Converts each row of 4-byte pixels into 3-byte pixels by reversing the first three bytes and
/// dropping the fourth.
/// </summary>
internal sealed class BgraToRgbConverter : RowConverterBase
{
    public BgraToRgbConverter()
    {
    }

    protected override void ConvertRows(byte[] srcBytes, int srcOffset, int srcStride, int width, int height, byte[] destBuffer, int destOffset, int destStride)
    {
        for (int y = 0; y < height; ++y)
        {
            int srcOff = srcOffset + srcStride * y;
            int destOff = y * destStride + destOffset;
            int sOff = srcOff;
            for (int x = 0; x < width; x++)
            {
                byte r = srcBytes[sOff++];
                byte g = srcBytes[sOff++];
                byte b = srcBytes[sOff++];
                // Skips the fourth byte, so the source advances 4 bytes per pixel and the
                // destination 3.
                sOff++;

                // Source bytes 10,20,30,40 become 30,20,10.
                destBuffer[destOff++] = b;
                destBuffer[destOff++] = g;
                destBuffer[destOff++] = r;
            }
        }
    }
}
