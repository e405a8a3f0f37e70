/*
 * Provides a one-bit raster sized from a width in points and a resolution, plus a snapshot of TIFF
 * save settings. BitRaster allocates ceil(width/8) byte columns by ceil(width) lines, so the grid
 * is square in pixels, and SetBit plots points into it after shifting them by the current offsets.
 * TiffOptionsSnapshot reads the listed TiffOptions members once in its constructor and exposes
 * them as read-only fields.
 */
using System;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.ImageOptions;

internal sealed  class BitRaster
{
    #region Fields

    /// <summary>
    /// Indexed [byteColumn, line]; each byte packs eight horizontal pixels, with the first pixel of
    /// the byte in the lowest bit.
    /// </summary>
    private byte[,] bitData;
    private int byteColumns;
    private int lineCount;
    private double resolution;
    private int widthPoints;
    private double exactWidth;
    private int offsetX;
    private int offsetY;
    private int pendingValue;

    #endregion

    public BitRaster(int points, double dpi)
    {
        this.resolution = dpi;
        this.widthPoints = points;

        // Points are 1/72 inch, so 72 points at 200 dpi give 200 pixels, 25 byte columns and 200
        // lines.
        this.exactWidth = this.resolution * this.widthPoints / 72;
        this.byteColumns = (int)Math.Ceiling(this.exactWidth / 8);
        this.lineCount = (int)Math.Ceiling(this.exactWidth);

        this.bitData = new byte[this.byteColumns, this.lineCount];

        this.offsetX = 0;
        this.offsetY = 0;
    }

    #region Public methods

    public byte[,] BitData()
    {
        return this.bitData;
    }

    public double Resolution()
    {
        return this.resolution;
    }

    /// <summary>
    /// Gets the calculated pixel count for the row width.
    /// </summary>
    public double ExactWidth()
    {
        return this.exactWidth;
    }

    public int WidthPoints()
    {
        return this.widthPoints;
    }

    public int OffsetX()
    {
        return this.offsetX;
    }

    public void SetOffsetX(int value)
    {
        this.offsetX = value;
    }

    public int OffsetY()
    {
        return this.offsetY;
    }

    public void SetOffsetY(int value)
    {
        this.offsetY = value;
    }

    public int PendingValue()
    {
        return this.pendingValue;
    }

    public void SetPendingValue(int value)
    {
        this.pendingValue = value;
    }

    /// <summary>
    /// Sets one pixel after subtracting the offsets. Points left of or above the offset origin, or
    /// past the right or bottom edge, are dropped without error. Example with offsetX 0: x 13 gives
    /// byte column 1 and bit 5, so that byte is ORed with 0x20.
    /// </summary>
    public void SetBit(int x, int y)
    {
        int bitIndex = x - this.offsetX;
        int line = y - this.offsetY;

        //
        // if pixel is in target page just copy it.
        //
        if (bitIndex >= 0 && line >= 0)
        {
            //
            // get X coordinate as byte.
            //
            int byteIndex = 0;
            // Acts as division by 8 with remainder; bitIndex is never negative when this loop
            // runs.
            while (bitIndex >= 8)
            {
                bitIndex -= 8;
                byteIndex++;
            }

            try
            {
                if (byteIndex < this.byteColumns && line < this.lineCount)
                {
                    this.BitData()[byteIndex, line] |= (byte)(0x01 << (byte)bitIndex);
                }
            }
            catch (IndexOutOfRangeException)
            {
            }

        }
    }

    #endregion
}

internal sealed class TiffOptionsSnapshot
{
    public readonly TiffAlphaStorage alphaStorage;
    public readonly TiffByteOrder byteOrder;

    public readonly TiffPhotometrics photometric;

    public readonly TiffPredictor predictor;

    public readonly TiffPlanarConfigs planarConfig;

    public readonly string inkNames;

    public readonly int bitsPerPixel;

    public readonly ushort samplesPerPixel;

    public readonly uint dataLength;

    public readonly uint imageWidth;

    public readonly MemoryStream iccProfile;

    public readonly ushort[] bitsPerSample;

    public readonly TiffRational[] yCbCrCoefficients;

    public readonly ushort[] yCbCrSubsampling;

    public readonly IColorPalette palette;
    public readonly TiffFillOrders fillOrder;

    /// <summary>
    /// Each field is read from the options once, here; later assignments to those option properties
    /// do not change the snapshot.
    /// </summary>
    public TiffOptionsSnapshot(TiffOptions options)
    {
        alphaStorage = options.AlphaStorage;
        byteOrder = options.ByteOrder;
        photometric = options.Photometric;
        inkNames = options.InkNames;
        bitsPerPixel = options.BitsPerPixel;
        samplesPerPixel = options.SamplesPerPixel;
        dataLength = options.avnm();
        imageWidth = options.ImageWidth;
        predictor = options.Predictor;
        planarConfig = options.PlanarConfiguration;
        iccProfile = options.IccProfile;
        bitsPerSample = options.BitsPerSample;
        yCbCrCoefficients = options.YCbCrCoefficients;
        yCbCrSubsampling = options.YCbCrSubsampling;
        palette = options.Palette;
        fillOrder = options.FillOrder;
    }
}
