using System;
using System.IO;

internal sealed class PngFilterEncoder
{
    /// <summary>
    /// Number of bytes in the row (stride)
    /// </summary>
    private int bytesPerRow;
    /// <summary>
    /// Stride used for filtering bytes
    /// </summary>
    private int stride;
    /// <summary>
    /// Temporary row where we store current (unfiltered) row
    /// </summary>
    private byte[] curr;
    /// <summary>
    /// Temporary row where we store previous (unfiltered) row
    /// </summary>
    private byte[] prev;
    /// <summary>
    /// Number of channels per pixel
    /// </summary>
    private int channelCount;
    /// <summary>
    /// Image width in pixels
    /// </summary>
    private int imageWidth;
    /// <summary>
    /// Bits per channel setting
    /// </summary>
    private int bits;

    /// <summary>
    /// The requested filter type
    /// </summary>
    private FilterType chosenFilterType;

    /// <summary>
    /// The filter type applied to the current row
    /// </summary>
    private FilterType rowFilterType;

    public PngFilterEncoder(FilterType filterType, int channels, int width, int bitsPerChannel)
    {
        CheckSettings(channels, bitsPerChannel);
        channelCount = channels;
        imageWidth = width;
        bits = bitsPerChannel;
        chosenFilterType = filterType;
    }


    /// <summary>
    /// Filters the rows of the raw image data
    /// </summary>
    /// <param name="imageData">The raw image data</param>
    /// <returns>Image data to by saved to the file</returns>
    public MemoryStream Encode(MemoryStream imageData)
    {
        MemoryStream unfilteredMs = new MemoryStream((int)(imageData.Length + Math.Round((double)imageData.Length / (channelCount * imageWidth))));
        imageData.Position = 0;
        unfilteredMs.Position = 0;
        //number of bytes per pixel, for calculating filter stride
        this.stride = (int)Math.Ceiling(channelCount * bits / 8.0);
        //number of bytes per row
        bytesPerRow = (int)Math.Ceiling(channelCount * bits * imageWidth / 8.0);
        // current and previous rows
        curr = new byte[bytesPerRow];
        //set the initial row for the filter to zeros
        prev = new byte[bytesPerRow];
        for (int i = 0; i < this.stride; i++)
        {
            prev[i] = 0;
        }
        //read one row at a time.  For each row calculate
        //the filtered bytes for all possible filters and
        //select the filter with the lowest mean of all bytes in the row.
        int byteNum;
        byte[] tempRow = new byte[bytesPerRow];

        while (imageData.Position < imageData.Length)
        {
            for (byteNum = 0; byteNum < bytesPerRow; byteNum++)
            {
                int nextByte = imageData.ReadByte();
                if (nextByte == -1)
                {
                    break;
                }

                curr[byteNum] = (byte)nextByte;
            }
            //calculate filter for current row
            this.rowFilterType = this.chosenFilterType == FilterType.Adaptive ? GetBestFilterType() : this.chosenFilterType;
            for (int j = 0; j < bytesPerRow; j++)
            {
                tempRow[j] = FilterByte(this.rowFilterType, curr[j], j);
            }
            //swap current with previous values
            for (int i = 0; i < bytesPerRow; i++)
            {
                prev[i] = curr[i];
            }
            unfilteredMs.WriteByte(ConvertFilterToByte(this.rowFilterType));
            unfilteredMs.Write(tempRow, 0, bytesPerRow);
        }

        return unfilteredMs;
    }

    /// <summary>
    /// Return byte value of the filter type
    /// </summary>
    /// <param name="filterType">The filter type</param>
    /// <returns>Byte value of the filter type</returns>
    private static byte ConvertFilterToByte(FilterType filterType)
    {
        FilterType ft = filterType;
        switch (ft)
        {
            case FilterType.None:
                return 0;
            case FilterType.Sub:
                return 1;
            case FilterType.Up:
                return 2;
            case FilterType.Default:
            case FilterType.Average:
                return 3;
            case FilterType.Paeth:
                return 4;
            default:
                throw new ArgumentException("Filter type is not recognised");
        }
    }
    /// <summary>
    /// Get the best filter for the current row
    /// </summary>
    /// <returns>The best filter for the current row</returns>
    private FilterType GetBestFilterType()
    {
        FilterType chosenFilterType = FilterType.Default;
        double min = double.PositiveInfinity;

        //set up a temp row for analyzing filters
        byte[] tempRow = new byte[bytesPerRow];

        //loop through each filter type to find the best fit for this row
        for (FilterType testFilter = FilterType.None;
            testFilter != FilterType.Adaptive;
            testFilter = (FilterType)(testFilter + 1))
        {
            for (int i = 0; i < bytesPerRow; i++)
            {
                tempRow[i] = curr[i];
            }
            //calculate filter value for each byte in the row
            for (int i = 0; i < bytesPerRow; i++)
            {
                tempRow[i] = FilterByte(testFilter, tempRow[i], i);
            }
            //calculate mean for the row
            double tempMean = 0;
            for (int i = 0; i < bytesPerRow; i++)
            {
                tempMean += tempRow[i];
            }
            tempMean = tempMean / bytesPerRow;

            //keep the filter with the lowest mean
            if (tempMean < min)
            {
                chosenFilterType = testFilter;
                min = tempMean;
            }
        }
        return chosenFilterType;
    }

    /// <summary>
    /// Apply the filter based on the type
    /// </summary>
    /// <param name="filterType">The filter type</param>
    /// <param name="value">Byte value</param>
    /// <param name="byteNum">The byte number</param>
    /// <returns>Filtered value</returns>
    private byte FilterByte(FilterType filterType, int value, int byteNum)
    {
        FilterType ft = filterType;
        switch (ft)
        {
            case FilterType.None:
                return (byte)value;
            case FilterType.Default:
                return FilterAverage(value, byteNum);
            case FilterType.Sub:
                return FilterSub(value, byteNum);
            case FilterType.Up:
                return FilterUp(value, byteNum);
            case FilterType.Average:
                return FilterAverage(value, byteNum);
            case FilterType.Paeth:
                return FilterPaeth(value, byteNum);
            default:
                throw new System.InvalidOperationException("Filter type not recognised");
        }
    }

    private byte FilterSub(int value, int byteNum)
    {
        int xPriorValue;
        if (byteNum - stride < 0)
        {
            xPriorValue = 0;
        }
        else
        {
            xPriorValue = curr[byteNum - stride];
        }
        int fixedValue = value - xPriorValue;

        return (byte)(fixedValue % 256);
    }

    private byte FilterUp(int value, int byteNum)
    {
        int yPriorValue = prev[byteNum];
        int fixedValue = value - yPriorValue;

        return (byte)(fixedValue % 256);
    }

    private byte FilterAverage(int value, int byteNum)
    {
        int xPriorValue;
        if (byteNum - stride < 0)
        {
            xPriorValue = 0;
        }
        else
        {
            xPriorValue = curr[byteNum - stride];
        }
        int yPriorValue = prev[byteNum];
        int aver = (xPriorValue + yPriorValue) / 2;
        int fixedValue = value - aver;

        return (byte)(fixedValue % 256);
    }

    private byte FilterPaeth(int value, int byteNum)
    {
        int xPriorValue;
        if (byteNum - stride < 0)
        {
            xPriorValue = 0;
        }
        else
        {
            xPriorValue = curr[byteNum - stride];
        }
        int yPriorValue;
        if (byteNum - stride < 0)
        {
            yPriorValue = 0;
        }
        else
        {
            yPriorValue = prev[byteNum - stride];
        }
        int yxPriorValue = prev[byteNum];
        int paeth = PaethPredictor(xPriorValue, yxPriorValue, yPriorValue);
        int fixedValue = value - paeth;

        return (byte)(fixedValue % 256);
    }

    /// <summary>
    /// Applaies Paeth predictor to the provided bytes
    /// </summary>
    /// <param name="a">Byte a</param>
    /// <param name="b">Byte b</param>
    /// <param name="c">Byte c</param>
    /// <returns>Byte a, b or c</returns>
    private static int PaethPredictor(int a, int b, int c)
    {
        // a = left, b = above, c = upper left
        int value = a + b - c;
        int result;

        int closestA = Math.Abs(value - a);
        int closestB = Math.Abs(value - b);
        int closestC = Math.Abs(value - c);

        //return the nearest of a,b,c, with a being preferential, then b.
        if (closestA <= closestB && closestA <= closestC)
        {
            result = a;
        }
        else if (closestB <= closestC)
        {
            result = b;
        }
        else
        {
            result = c;
        }

        return result;
    }

    /// <summary>
    /// Checks PNG settings.
    /// </summary>
    /// <param name="channels">Number of channels.</param>
    /// <param name="bitsPerChannel">Bits per channel.</param>
    /// <exception cref="System.ArgumentException">
    /// Thrown if channel count or bit depth settings are not acceptable.
    /// </exception>
    private static void CheckSettings(int channels, int bitsPerChannel)
    {
        if (channels > 4 || channels < 1)
        {
            throw new ArgumentException("Unexpected number of bits per channel");
        }

        switch (bitsPerChannel)
        {
            case 1:
            case 2:
            case 4:
            case 8:
                break;
            default:
                throw new ArgumentException("Unexpected number of bits per channel");
        }
    }
}
