/// <summary>
/// Expands 8-bit gray rows into 4-byte pixels, copying each gray byte into all four output bytes,
/// alpha included. Input rows start rowStride bytes apart from bufferStart, and output rows start
/// argb32WidthScanLine bytes apart from argb32BufferStart. For example, gray value 0x80 becomes the
/// bytes 80 80 80 80, and width pixels become 4 × width bytes.
/// </summary>
internal sealed class GrayToRgbaExpander : PixelConverterBase
{
    #region Overriden methods

    protected override void ConvertRow(byte[] buffer, int bufferStart, int rowLength, int width, int rowsCount,
                                       byte[] argb32Buffer, int argb32BufferStart, int argb32WidthScanLine)
    {
        for (int i = 0; i < rowsCount; i++)
        {
            int rowStart = bufferStart + rowStride * i;

            int arrayPos = i * argb32WidthScanLine + argb32BufferStart;
            for (int j = 0; j < width; j++)
            {
                int pos = j + rowStart;

                byte pixelColor = buffer[pos];
                argb32Buffer[arrayPos++] = pixelColor;
                argb32Buffer[arrayPos++] = pixelColor;
                argb32Buffer[arrayPos++] = pixelColor;
                argb32Buffer[arrayPos++] = pixelColor;
            }
        }
    }

    #endregion
}
