using Aspose.PSD;

/// <summary>
/// Converts CMYK samples to RGB through the cached color transform, writing three bytes per pixel
/// in either BGR or RGB order.
/// </summary>
internal sealed class CmykToRgbConverter : CachedColorTransform
{
    public CmykToRgbConverter()
        : base()
    {
    }

    protected override void ConvertRow(
        byte[] Bgr,
        int BgrIndex,
        int BgrTotalOffset,
        int Width,
        int height,
        byte[] ResultBitmap,
        int resultIndex,
        int BytesPerRow)
    {
        double[] resultColor;
        int transparentColorOffset;
        double[] overprintingColorArr = new double[4];
        resultColor = new double[3];

        int decColor;
        int sourceRow,
            decRow,
            x,
            y;
        // The source step comes from targetFormat and the destination step from sourceFormat, so
        // each pointer advances by the other format's channel count.
        int bgrPixelComponentCount = targetFormat.ChannelsCount;

        int resultBitmapPixelComponentCount = sourceFormat.ChannelsCount;
        sourceRow = BgrIndex;
        decRow = resultIndex;
        bool isBgr = sourceFormat.PixelFormat == PixelFormat.Bgr;
        for (y = 0; y < height; y++)
        {
            transparentColorOffset = sourceRow;
            decColor = decRow;
            for (x = 0; x < Width; x++)
            {
                // Each ink byte is inverted and scaled to 0..1 before the transform, so a stored
                // 255 becomes 0.0 and a stored 0 becomes 1.0; for example 191 gives (255 - 191) /
                // 255 = 0.251.
                overprintingColorArr[0] = (255 - Bgr[transparentColorOffset]) / 255.0;
                overprintingColorArr[1] = (255 - Bgr[transparentColorOffset + 1]) / 255.0;
                overprintingColorArr[2] = (255 - Bgr[transparentColorOffset + 2]) / 255.0;
                overprintingColorArr[3] = (255 - Bgr[transparentColorOffset + 3]) / 255.0;
                // The transform fills resultColor with three components in R, G, B order, each
                // expected in 0..1 so that multiplying by 255 fits in a byte.
                GetTransform()(overprintingColorArr, resultColor);
                // Only the byte order differs between the two branches; the values written are the
                // same.
                if (isBgr)
                {
                    ResultBitmap[decColor] = (byte)(resultColor[2] * 255);                           // B
                    ResultBitmap[decColor + 1] = (byte)(resultColor[1] * 255);                       // G
                    ResultBitmap[decColor + 2] = (byte)(resultColor[0] * 255);                       // R
                }
                else
                {
                    ResultBitmap[decColor] = (byte)(resultColor[0] * 255);                           // R
                    ResultBitmap[decColor + 1] = (byte)(resultColor[1] * 255);                       // G
                    ResultBitmap[decColor + 2] = (byte)(resultColor[2] * 255);                       // B
                }

                // Both offsets advance per pixel, and the row starts are reset from sourceRow and
                // decRow, so padding at the end of a row is skipped.
                transparentColorOffset += bgrPixelComponentCount;
                decColor += resultBitmapPixelComponentCount;
            } // x

            // The source rows advance by rowStride and the destination rows by BytesPerRow, so the
            // two buffers may have different row widths.
            sourceRow += rowStride;
            decRow += BytesPerRow;
        } // y
    }

    /// <summary>
    /// Reads four separate planes (C, M, Y, K) that share one index and writes packed three-byte
    /// pixels; BgrData must hold at least four planes of equal layout.
    /// </summary>
    protected override unsafe void ExpandGrayscaleRegion(Rectangle rect,
        byte[][] BgrData,
        int bgrIndex,
        int bgrOffset,
        int Width,
        int srcHeight,
        byte[] resultBitmap,
        int resultIndex,
        int srcRowIndex,
        int resultRowIndex)
    {
        int rowIndex;
        fixed (byte* native_resultBitmap = resultBitmap,
            cmyk_platePtr = BgrData[0],
            magenta_platePtr = BgrData[1],
            yellow_platePtr = BgrData[2],
            kplatePtr = BgrData[3])
        {
            byte* resultPtr = native_resultBitmap;
            byte* cPlatePtr = cmyk_platePtr;
            byte* mPlatePtr = magenta_platePtr;
            byte* yPlatePtr = yellow_platePtr;
            byte* kPlatePtr = kplatePtr;

            const int overprintingColorArrLength = 4;
            const int resultColorArrLength = 3;

            double* overprintingColorArrStructPtr = stackalloc double[overprintingColorArrLength];
            double* resultColorArrStructPtr = stackalloc double[resultColorArrLength];

            // The plate index starts at the rectangle's top-left corner, using resultRowIndex as
            // the plate row width.
            int platePtrIndex = bgrIndex + rect.Left + rect.Top * resultRowIndex;
            // Added after each row to jump from the rectangle's right edge to its left edge on the
            // next row; for example a width of 100 and a rectangle 40 wide skip 60.
            int restOfDataInRows = resultRowIndex - rect.Width;

            for (rowIndex = 0; rowIndex < srcHeight; ++rowIndex)
            {
                int colIndex;
                for (colIndex = rect.Left; colIndex < rect.Right; ++colIndex)
                {
                    overprintingColorArrStructPtr[0] = (255 - cPlatePtr[platePtrIndex]) / 255.0;
                    overprintingColorArrStructPtr[1] = (255 - mPlatePtr[platePtrIndex]) / 255.0;
                    overprintingColorArrStructPtr[2] = (255 - yPlatePtr[platePtrIndex]) / 255.0;
                    overprintingColorArrStructPtr[3] = (255 - kPlatePtr[platePtrIndex]) / 255.0;


                    TransformCached(overprintingColorArrStructPtr, resultColorArrStructPtr, overprintingColorArrLength, resultColorArrLength);
                    if (sourceFormat.PixelFormat == PixelFormat.Bgr)
                    {
                        resultPtr[0] = (byte)(resultColorArrStructPtr[2] * 255); // Blue
                        resultPtr[1] = (byte)(resultColorArrStructPtr[1] * 255); // Green
                        resultPtr[2] = (byte)(resultColorArrStructPtr[0] * 255); // Red
                    }
                    else
                    {
                        resultPtr[0] = (byte)(resultColorArrStructPtr[0] * 255); // Red
                        resultPtr[1] = (byte)(resultColorArrStructPtr[1] * 255); // Green
                        resultPtr[2] = (byte)(resultColorArrStructPtr[2] * 255); // Blue
                    }

                    ++platePtrIndex;
                    // The output is written densely, with no row padding, so resultBitmap must
                    // hold at least rect.Width * srcHeight * 3 bytes.
                    resultPtr += 3; // the result array is not RGBA, it is RGB
                }

                platePtrIndex += restOfDataInRows;
            }
        }
    }

    /// <summary>
    /// The PinTo function lets you bring a value  
    /// that is outside a given data range back  
    /// into a certain range.  
    /// If the given value is smaller than the defined   
    /// minimum of the valid range then the minimum value   
    /// is returned. If the value is greater than the defined   
    /// maximum of the valid range then the maximum value is returned.  
    /// </summary>   
    /// <param name="value">The input value that will get pinned to the range.</param>  
    /// <param name="min">The minimum value that can be returned.</param>  
    /// <param name="max">The maximum value that can be returned.</param>  
    /// <returns>The pinned value in the given range.</returns>  
    private static double PinTo(
        double value,
        double min,
        double max)
    {
        return value < min ? min : value > max ? max : value;
    }

}
