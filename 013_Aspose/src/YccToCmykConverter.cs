/// <summary>
/// Converts rows of three-byte luma and two chroma pixels to four bytes each. It first forms RGB
/// with the coefficients 1.402, 0.34414, 0.71414 and 1.772, then computes fK as the smallest of 1,
/// fC, fM and fY. When fK is within 0.001 of 1, the other three are set to 0 to avoid dividing by
/// zero; otherwise they are rescaled by 1 - fK. Each output byte is clamped to 0-255; luma 255 with
/// both chroma 128 gives 255 four times, and luma 0 with both chroma 128 gives 0 four times.
/// </summary>
internal sealed class YccToCmykConverter : YccConverterBase
{
    public YccToCmykConverter()
    {
    }

    protected override void ConvertYccRows(byte[] buffer, int offset, int width, int linesNum, int height, byte[] destBuffer, int destOffset, int destStride)
    {
        for (int row = 0; row < height; row++)
        {
            int inputOffset = offset + u * row;
            int outputOffset = destOffset + destStride * row;

            for (int x = 0; x < linesNum; x++)
            {
                byte yellow = buffer[inputOffset++];
                short cx = buffer[inputOffset++];
                short cr = buffer[inputOffset++];

                float R = (float)(yellow + 1.402 * (cr - 128));
                float G = (float)(yellow - 0.34414 * (cx - 128) - 0.71414 * (cr - 128));
                float B = (float)(yellow + 1.772 * (cx - 128));

                float fC = 1 - R / 255;
                float fM = 1 - G / 255;
                float fY = 1 - B / 255;

                float fK = System.Math.Min(System.Math.Min(System.Math.Min(1f, fC), fM), fY);

                if (System.Math.Abs(fK - 1f) < 0.001)
                {
                    fY =
                        fM =
                        fC = 0;
                }
                else
                {
                    fC = (fC - fK) / (1 - fK);
                    fM = (fM - fK) / (1 - fK);
                    fY = (fY - fK) / (1 - fK);
                }

                destBuffer[outputOffset++] = (byte)System.Math.Max(0f, System.Math.Min(255f, 255f * (1.0f - fC) * (1.0f - fK)));
                destBuffer[outputOffset++] = (byte)System.Math.Max(0f, System.Math.Min(255f, 255f * (1.0f - fM) * (1.0f - fK)));
                destBuffer[outputOffset++] = (byte)System.Math.Max(0f, System.Math.Min(255f, 255f * (1.0f - fY) * (1.0f - fK)));
                destBuffer[outputOffset++] = (byte)System.Math.Max(0f, System.Math.Min(255f, 255f * (1.0f - fK)));
            }
        }
    }
}
