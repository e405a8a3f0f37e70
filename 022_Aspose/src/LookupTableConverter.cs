/*
 * Converts YCbCr pixels to 32-bit BGRA using lookup tables, with alpha always set to 255.
 * ConvertRow reads interleaved Y, Cb, Cr triples, and ExpandGrayscaleRegion reads separate Y, Cb
 * and Cr planes inside a rectangle. Both index the shared table from Encoder.aufz() at
 * Encoder.ahln() + Y plus a per-channel offset from the inherited CrToRed, CbToGreen, CrToGreen
 * and CbToBlue tables.
 */
using Aspose.PSD;

internal sealed class LookupTableConverter : YCbCrToRgbBase
{
    public LookupTableConverter()
          : base()
    {
    }

    protected override void ConvertRow(byte[] sourceBuffer, int sourceOffset,
      int sourceTotalOffset, int width, int height, byte[] buffer,
      int resultIndex, int bytesPerRow)
    {
        int index = 0;
        int clut_offset = Encoder.ahln();
        // This walks the whole source buffer from its start and writes the output from index 0, so
        // the output needs 4 bytes for every 3 source bytes. For example, 6 source bytes produce 8
        // output bytes.
        for (int i = 0; i < sourceBuffer.Length; i += 3)
        {
            byte Y = sourceBuffer[i];
            byte Cb = sourceBuffer[i + 1];
            byte Cr = sourceBuffer[i + 2];
            int clut_Y_offset = clut_offset + Y;

            byte Rx = Encoder.aufz()[clut_Y_offset + CrToRed[Cr]];
            // The two green contributions are summed and then shifted right by 16 to form the
            // table offset.
            byte Gx = Encoder.aufz()[clut_Y_offset + ((CbToGreen[Cb] + CrToGreen[Cr]) >> 16)];
            byte Bx = Encoder.aufz()[clut_Y_offset + CbToBlue[Cb]];
            buffer[index++] = Bx;
            buffer[index++] = Gx;
            buffer[index++] = Rx;
            buffer[index++] = 255;// only opaque rendering (no alpha)
        }
    }

    protected override void ExpandGrayscaleRegion(Rectangle rect, byte[][] YCbCrData,
      int YCbCrIndex, int YCbCrOffset, int Width, int srcHeight,
      byte[] resultBitmap, int resultIndex, int srcRowIndex,
      int resultRowIndex)
    {
        int index = 0;
        // Start index in the planes. Each row advances by resultRowIndex, and the width not inside
        // the rectangle is skipped after each row. For example, a row index of 100 with a
        // rectangle width of 10 skips 90.
        int lineOffset = YCbCrIndex + rect.Left + rect.Top * resultRowIndex;
        int restOfDataInRows = resultRowIndex - rect.Width;
        int clut_offset = Encoder.ahln();
        byte[] yccLUT2 = Encoder.aufz();

        byte[] YubasseBytes = YCbCrData[0];
        byte[] CbbBytes = YCbCrData[1];
        byte[] CrBytes = YCbCrData[2];

        for (int y = 0; y < srcHeight; y++)
        {
            for (int x = rect.Left; x < rect.Right; x++)
            {
                byte Y = YubasseBytes[lineOffset];
                byte cb = CbbBytes[lineOffset];
                byte cr = CrBytes[lineOffset];
                int clut_Y_offset = clut_offset + Y;

                byte Rx = yccLUT2[clut_Y_offset + CrToRed[cr]];             // R
                byte Gx = yccLUT2[clut_Y_offset + ((CbToGreen[cb] + CrToGreen[cr]) >> 16)]; // G
                byte Bx = yccLUT2[clut_Y_offset + CbToBlue[cb]];             // B
                resultBitmap[index++] = Bx;
                resultBitmap[index++] = Gx;
                resultBitmap[index++] = Rx;
                resultBitmap[index++] = 255;// only opaque rendering (no alpha)
                lineOffset++;
            }
            lineOffset += restOfDataInRows;
        }
    }
}
