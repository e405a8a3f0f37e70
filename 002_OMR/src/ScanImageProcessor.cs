using System;
using Aspose.OMR.Buffers;
using CommunityToolkit.HighPerformance.Buffers;

internal sealed class ScanImageProcessor
{
    private PoolFactory poolFactory;

    internal ScanImageProcessor(PoolFactory poolFactory)
    {
        this.poolFactory = poolFactory;
    }

    /// <summary>
    /// Cleans the scan in order: sharpen, then threshold. Pixels the threshold marks as 0 are
    /// whitened in a copy of the source, and the copy is dilated, equalised and thresholded again.
    /// Finally, pixels outside the mask are forced to 0.
    /// </summary>
    internal PooledByteMatrix ApplyBinarization(PageResources resources)
    {
        var filter = new ConvolutionFilter(this.poolFactory);
        var thresholder = new AdaptiveThresholder(this.poolFactory);
        int _width = resources.rasterB.Width, _height = resources.rasterB.Height;
        var mask = resources.rasterC;
        var source = resources.rasterB;

        using (var sharpened = filter.Sharpen(source))
        using (var threshold = thresholder.ApplyAdaptiveThreshold(sharpened, 8))
        using (var cleaned = PooledByteMatrix.Clone(source, this.poolFactory.bytePool))
        {
            for (int i = 0; i < _height; i++)
            {
                Span<byte> cleanedRow = cleaned.GetRowSpan(i);
                Span<byte> thresholdRow = threshold.GetRowSpan(i);
                for (int j = 0; j < _width; j++)
                {
                    if (thresholdRow[j] == 0)
                        cleanedRow[j] = 255;
                }
            }

            using (var dilated = filter.Dilate(cleaned))
            {
                int[] histData = GetHistogram(dilated);
                FindTopIndex(histData);

                using (var equalized = Equalize(dilated, histData, _width, _height))
                {
                    var result = thresholder.ApplyAdaptiveThreshold(equalized, 8);
                    for (int i = 0; i < _height; i++)
                    {
                        Span<byte> maskRow = mask.GetRowSpan(i);
                        Span<byte> resultRow = result.GetRowSpan(i);
                        for (int j = 0; j < _width; j++)
                        {
                            if (maskRow[j] == 0)
                                resultRow[j] = 0;
                        }
                    }

                    // The result is not disposed here; the caller owns it.
                    return result;
                }
            }
        }
    }

    private int FindTopIndex(int[] histData)
    {
        int topIndex = 0;
        int topPixels = int.MinValue;
        // Scans from 255 down to 1, so bin 0 is never counted; with equal counts the higher index
        // wins.
        for (int i = histData.Length - 1; i > 0; i--)
        {
            if (histData[i] > topPixels)
            {
                topPixels = histData[i];
                topIndex = i;
            }
        }
        return topIndex;
    }

    private int[] GetHistogram(PooledByteMatrix image)
    {
        // Assumes 8-bit pixels; each byte value indexes one of the 256 bins.
        int[] histData = new int[256];
        for (int i = 0; i < image.Height; i++)
        {
            Span<byte> rowSpan = image.GetRowSpan(i);
            for (int j = 0; j < image.Width; j++)
                ++histData[(int)rowSpan[j]];
        }
        return histData;
    }

    /// <summary>
    /// Maps each grey level through the scaled cumulative distribution. If half the pixels are at
    /// level 0 or below, level 0 maps to floor(0.5*255) = 127. The highest level present maps to
    /// 255.
    /// </summary>
    private PooledByteMatrix Equalize(PooledByteMatrix image, int[] histData, int width, int height)
    {
        int i;
        //make cumulative histogram
        byte[] lookupArr = new byte[256];

        long pixelCount = (long)width * height;
        long cumulative = 0;
        for (i = 0; i <= 255; i++)
        {
            cumulative += histData[i];
            lookupArr[i] = (byte)(cumulative * 255 / pixelCount);
        }

        var result = PooledByteMatrix.Create(width, height, this.poolFactory.bytePool, AllocationMode.Clear);
        for (var y = 0; y < height; y++)
        {
            Span<byte> targetRow = result.GetRowSpan(y);
            Span<byte> sourceRow = image.GetRowSpan(y);
            for (var x = 0; x < width; x++)
                targetRow[x] = lookupArr[(int)sourceRow[x]];
        }

        return result;
    }
}
