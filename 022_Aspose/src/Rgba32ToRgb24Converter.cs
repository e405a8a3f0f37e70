/// <summary>
/// Converts rows of four-byte pixels into three-byte pixels by copying the first three bytes of
/// each pixel and dropping the fourth.
/// </summary>
internal sealed class Rgba32ToRgb24Converter : PixelConverterBase
{
    protected override void ConvertRow(byte[] originalData, int originalIndex, int reserved, int width, int height, 
                                       byte[] outData, int outIndex, int outStride)
    {
        for (int y = 0; y < height; y++)
        {              
            int i = originalIndex + rowStride * y;
            int dataOutEnd = y * outStride + outIndex;

            for (int a = 0; a < width; a++)
            {
                byte red = originalData[i++];
                byte green = originalData[i++];
                byte blue = originalData[i++];
                // Skips the fourth byte, so two input pixels of 8 bytes become 6 output bytes.
                i++;
                outData[dataOutEnd++] = red;
                outData[dataOutEnd++] = green;
                outData[dataOutEnd++] = blue;                    
            }
        }
    }
}
