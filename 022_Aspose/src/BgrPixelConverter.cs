/// <summary>
/// Reorders three-byte pixels into the opposite channel order. ConvertRow swaps the first and third
/// byte of each interleaved source pixel, while ExpandGrayscaleRegion interleaves three separate
/// planes into packed triples. Both override hooks of PixelConverterBase and write three bytes per
/// pixel into the result buffer.
/// </summary>
internal sealed class BgrPixelConverter : PixelConverterBase
{
    public BgrPixelConverter()
    {
    }

    protected override void ConvertRow(byte[] source,
                                     int outputOffset,
                                     int rowSize,
                                     int columns,
                                     int rows,
                                     byte[] resultBuffer,
                                     int resultOffset,
                                     int resultRowSize)
    {
        int index, indexOut, r, c;
        // Source rows advance by the rowStride field, not by the rowSize argument.
        int rowWidthInBytes = this.rowStride;

        for (r = 0; r < rows; r++)
        {
            int rowStart = outputOffset + rowWidthInBytes * r;
            indexOut = r * resultRowSize + resultOffset;
            index = rowStart;
            for (c = 0; c < columns; c++)
            {
                byte redValue = source[index++];
                byte greenValue = source[index++];
                byte blueValue = source[index++];

                // Bytes are written back reversed, so source 10, 20, 30 becomes 30, 20, 10.
                resultBuffer[indexOut++] = blueValue;
                resultBuffer[indexOut++] = greenValue;
                resultBuffer[indexOut++] = redValue;
            }
        }
    }

    protected unsafe override void ExpandGrayscaleRegion(Aspose.PSD.Rectangle rec,
                                        byte[][] cmyka,
                                        int start,
                                        int numCols,
                                        int totalRows,
                                        int numRows,
                                        byte[] result,
                                        int offset,
                                        int resultRows,
                                        int stride)
    {
        // Only the first three planes are pinned and read; each is offset by start, and the result
        // by offset.
        fixed (byte* cp = cmyka[0], mp = cmyka[1], yp = cmyka[2], rp = result)
        {

            byte* cp0 = cp + start;
            byte* mp0 = mp + start;
            byte* yp0 = yp + start;


            byte* rp0 = rp + offset;

            int startPos = rec.Top * stride;

            for (int row = 0; row < numRows; row++)
            {
                for (int col = rec.Left; col < rec.Right; col++)
                {
                    // Planes 2, 1 and 0 are written in that order, which reverses the plane order
                    // inside each pixel.
                    int pos = startPos + col;
                    (*rp0) = (byte)(yp0[pos]);
                    *(rp0 + 1) = (byte)(mp0[pos]);
                    *(rp0 + 2) = (byte)(cp0[pos]);

                    // Output is packed with no row padding, so a region 10 pixels wide takes 30
                    // bytes per row while the source position advances by stride.
                    rp0 = rp0 + 3;
                }

                startPos += stride;
            }
        }
    }
}
