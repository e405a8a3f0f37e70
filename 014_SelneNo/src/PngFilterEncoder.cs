using System;
using System.IO;
using System.IO.Compression;

/// <summary>
/// A filter to reduce the image in size
/// </summary>
internal sealed class PngFilterEncoder
{
    // the buffer length (in bytes)
    private int bufferLength;
    // offset to use for filters
    private int filterOffset;
    // the current and the previous row
    private byte[] current;
    private byte[] previous;

    // image parameters
    private int imageWidth, imageHeight, bitsPerPixel;

    // the filter to use
    private PngFilterType2 filterType, activeFilter;

    /// <summary>
    /// Creates a new PngFilterEncoder
    /// </summary>
    /// <param name="pf">the filter type</param>
    /// <param name="width">the image width</param>
    /// <param name="height">the image height</param>
    /// <param name="bpp">bits per pixel</param>
    public PngFilterEncoder(PngFilterType2 pf, int width, int height, int bpp)
    {
        ValidateParameters(width, bpp);

        imageWidth = width;
        imageHeight = height;
        bitsPerPixel = bpp;
        filterType = pf;
    }

    /// <summary>
    /// Compresses a bitmapped image
    /// </summary>
    /// <remarks>Only one call per object</remarks>
    /// <param name="imageData">the image data</param>
    /// <returns>the filtered data</returns>
    public Stream ApplyFilters(Stream imageData)
    {
        // Initial size is the input length plus length / (width * height), rounded; e.g. 64 bytes
        // for a 4×4 image gives 64 + 4 = 68.
        var outData = StreamHelpers.CreateStream((long)(imageData.Length + Math.Round((double)imageData.Length / (imageWidth * imageHeight))), false);

        imageData.Position = 0;
        outData.Position = 0;

        filterOffset = (int)Math.Ceiling(imageWidth * bitsPerPixel / 8d);
        // One block holds the packed bits of width × height samples, so each pass reads up to the
        // whole image and gets one filter byte; e.g. width 4, bpp 8, height 3 gives offset 4 and
        // block 12.
        bufferLength = (int)Math.Ceiling(imageWidth * bitsPerPixel * imageHeight / 8d);

        current = new byte[bufferLength];
        previous = new byte[bufferLength];
        var currentRow = new byte[bufferLength];

        int n, readCount;
        // Read may return fewer bytes than asked; only readCount bytes are filtered, kept as
        // previous and written.
        while ((readCount = imageData.Read(current, 0, bufferLength)) > 0)
        {
            // Undefined means the filter is chosen again for every block.
            activeFilter = filterType == PngFilterType2.Undefined ? SelectBestFilter() : filterType;

            for (n = 0; n < readCount; n++)
            {
                currentRow[n] = ApplyFilter(activeFilter, current[n], n);
            }

            // Must follow filtering: Up, Average and Paeth on the next block read this block's
            // unfiltered bytes from previous.
            Array.Copy(current, previous, readCount);

            // write the filter type for the line and the line data
            outData.WriteByte(GetFilterByte(activeFilter));
            outData.Write(currentRow, 0, readCount);
        }

        return outData;
    }
    //compression filter types:
    private static byte GetFilterByte(PngFilterType2 value)
    {
        switch (value)
        {
            case PngFilterType2.None:
                // Values are the PNG filter type codes 0 to 4, written before each block's data.
                return (byte)0;
            case PngFilterType2.Sub:
                return (byte)1;
            case PngFilterType2.Up:
                return (byte)2;
            case PngFilterType2.Default:
            case PngFilterType2.Average:
                return (byte)3;
            case PngFilterType2.Paeth:
                return (byte)4;
        }

        throw new ArgumentException(StringDecoder.DecodeString(312804990));
    }

    /// <summary>
    /// Tries every value from None up to, not including, Undefined on a copy of current and keeps
    /// the lowest mean output byte; ties keep the earlier filter. Every value in that range must be
    /// handled by ApplyFilter.
    /// </summary>
    private PngFilterType2 SelectBestFilter()
    {
        PngFilterType2 retval = PngFilterType2.Default;
        var min = double.PositiveInfinity;

        // Trial results go to a copy so current stays unfiltered for the real pass.
        var cb = new byte[bufferLength];

        for (PngFilterType2 f = PngFilterType2.None; f != PngFilterType2.Undefined; ++f)
        {
            int n;
            for (n = 0; n < bufferLength; ++n)
            {
                cb[n] = current[n];
            }

            for (int x = 0; x < bufferLength; ++x)
            {
                cb[x] = ApplyFilter(f, cb[x], x);
            }

            double t = 0d;
            for (n = 0; n < bufferLength; n++)
            {
                t += cb[n];
            }
            t /= bufferLength;

            if (t < min)
            {
                retval = f;
                min = t;
            }
        }

        return retval;
    }

    private byte ApplyFilter(PngFilterType2 filter, int cur, int x)
    {
        // Default is encoded with the Average filter.
        if (filter == PngFilterType2.Default)
            return FilterAverage(cur, x);

        switch (filter)
        {
            case PngFilterType2.None:
                return (byte)(cur);
            case PngFilterType2.Sub:
                return FilterSub(cur, x);
            case PngFilterType2.Up:
                return FilterUp(cur, x);
            case PngFilterType2.Average:
                return FilterAverage(cur, x);
            case PngFilterType2.Paeth:
                return FilterPaeth(cur, x);
        }

        throw new InvalidOperationException(StringDecoder.DecodeString(312804895));
    }

    private byte FilterSub(int cur, int x)
    {
        var left = x - filterOffset < 0 ? 0 : current[x - filterOffset];
        // The byte cast keeps the low 8 bits, so negative differences wrap: cur 10, left 20 gives
        // -10, stored as 246.
        return (byte)((cur - left) % 256);
    }

    private byte FilterUp(int cur, int x)
    {
        var up = previous[x];
        return (byte)((cur - up) % 256);
    }

    private byte FilterAverage(int cur, int x)
    {
        var up = x - filterOffset < 0 ? 0 : current[x - filterOffset];
        // Integer division rounds down: 5 and 8 average to 6.
        up = (up + previous[x]) / 2;
        return (byte)((cur - up) % 256);
    }

    private byte FilterPaeth(int cur, int x)
    {
        var l = x - filterOffset < 0 ? 0 : current[x - filterOffset];
        var u = x - filterOffset < 0 ? 0 : previous[x - filterOffset];
        return (byte)((cur - PaethPredictor(l, previous[x], u)) % 256);
    }

    /// <summary>
    /// Returns whichever of a, b, c is closest to a + b - c, preferring a, then b, on ties; e.g. a
    /// 10, b 20, c 15 gives p 15 and picks c.
    /// </summary>
    private static int PaethPredictor(int a, int b, int c)
    {
        int pa, pb, pc;

        int p = a + b - c;
        pa = Math.Abs(p - a);
        pb = Math.Abs(p - b);
        pc = Math.Abs(p - c);

        int pr;

        if ((pa <= pb) && (pa <= pc))
        {
            pr = a;
        }
        else if (pb <= pc)
        {
            pr = b;
        }
        else
        {
            pr = c;
        }

        return pr;
    }

    /// <summary>
    /// Width must be 1 to 4 and bpp one of 1, 2, 4 or 8; height is not checked.
    /// </summary>
    private static void ValidateParameters(int width, int bpp)
    {
        if (width > 4 || width < 1)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312804926));
        }

        switch (bpp)
        {
            case 1:
            case 2:
            case 4:
            case 8:
                //all OK
                break;
            default:
                throw new ArgumentException(StringDecoder.DecodeString(312805835));
        }
    }
}
