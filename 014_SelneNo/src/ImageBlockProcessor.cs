/*
 * Splits a raster image into horizontal strips and converts each strip's pixels into scaled
 * integer luma and two color-difference planes. A caller changes the luma plane, and the strip is
 * converted back and saved. GetBlocks loads one strip at a time into shared buffers and a shared
 * region and yields the luma array. SaveLumaValues writes to the strip region loaded last, so a
 * strip must be saved before the iterator moves on. Alpha and both difference planes are kept from
 * loading, so luma changes are the only ones that reach the image.
 */
using System;
using System.Collections.Generic;

internal sealed class ImageBlockProcessor
{
    /// <summary>
    /// Coefficients below are multiplied by 1000, so stored luma and difference values are in
    /// thousandths of a channel level and rebuilt channels are in millionths.
    /// </summary>
    internal static readonly float ScaleFactor = 1000f;
    internal static readonly int ScaleFactorInt = ((int)ScaleFactor);
    private static readonly float ScaleFactorSquared = ScaleFactor * ScaleFactor;
    internal readonly int BlockHeight;
    private int[,] lumaValues = new int[0, 0];
    private int[,] blueDifference = new int[0, 0];
    private int[,] redDifference = new int[0, 0];
    private byte[,] alphaValues = new byte[0, 0];
    internal SelneNo.RasterImage Image;
    private SelneNo.Rectangle region;
    private int width;
    private int height;

    internal ImageBlockProcessor(SelneNo.RasterImage image)
    {
        this.Image = image;
        image.CacheData();
        int levelCount = Halftoner.GetLevelCount();
        // Strips are at least one level count tall. The check below rejects images narrower or
        // shorter than the level count, and images shorter than one strip.
        this.BlockHeight = Math.Max(this.ComputeBlockHeight(), levelCount);
        if (((this.GetWidth() < levelCount) || (this.GetHeight() < levelCount)) || (this.BlockHeight > this.GetHeight()))
        {
            throw new SelneNo.CoreExceptions.DigitalSignatureException(StringTable.GetString(1522772217));
        }
        this.InitializeBuffers();
    }

    internal int[,] GetLumaValues()
    {
        return this.lumaValues;
    }

    internal int GetRowCount()
    {
        return (this.GetHeight() / this.BlockHeight);
    }

    /// <summary>
    /// Width and height are read from the image once and cached; a zero field means not yet read.
    /// </summary>
    internal int GetWidth()
    {
        if (this.width == 0)
        {
            this.width = this.Image.Width;
        }
        return this.width;
    }

    internal int GetHeight()
    {
        if (this.height == 0)
        {
            this.height = this.Image.Height;
        }
        return this.height;
    }

    internal IEnumerable<int[,]> GetBlocks()
    {
        this.region = new SelneNo.Rectangle(0, 0, this.GetWidth(), this.BlockHeight);
        // Only whole strips are loaded; rows below the last whole strip are left out.
        for (int row = 0; row <= this.GetHeight() - this.BlockHeight; row += this.BlockHeight)
        {
            this.LoadRow(row);
            yield return this.lumaValues;
        }
    }

    internal void LoadRow(int row)
    {
        this.region.Y = row;
        int[] pixels = this.Image.LoadArgb32Pixels(this.region);
        // Fails unless the image returned exactly one strip of pixels, width × BlockHeight, which
        // is unpacked row by row.
        if (pixels.Length != (this.GetWidth() * this.BlockHeight))
        {
            throw new SelneNo.CoreExceptions.DigitalSignatureException(StringTable.GetString(1522772168));
        }
        for (int i = 0; i < this.BlockHeight; i++)
        {
            int offset = i * this.GetWidth();
            for (int j = 0; j < this.GetWidth(); j++)
            {
                this.ToYCbCr(pixels[j + offset], out this.lumaValues[i, j], out this.blueDifference[i, j], out this.redDifference[i, j], out this.alphaValues[i, j]);
            }
        }
    }

    internal void SaveLumaValues(int[,] values)
    {
        if ((values.GetLength(0) != this.lumaValues.GetLength(0)) || (values.GetLength(1) != this.lumaValues.GetLength(1)))
        {
            throw new SelneNo.CoreExceptions.DigitalSignatureException(StringTable.GetString(1522772855));
        }
        // The caller's array replaces the stored reference, so later LoadRow calls fill that same
        // array.
        this.lumaValues = values;
        int[] argb = this.ToArgbPixels();
        this.Image.SaveArgb32Pixels(this.region, argb);
    }

    private void InitializeBuffers()
    {
        this.lumaValues = new int[this.BlockHeight, this.GetWidth()];
        this.blueDifference = new int[this.BlockHeight, this.GetWidth()];
        this.redDifference = new int[this.BlockHeight, this.GetWidth()];
        this.alphaValues = new byte[this.BlockHeight, this.GetWidth()];
        this.region = new SelneNo.Rectangle(0, 0, this.GetWidth(), this.BlockHeight);
    }

    /// <summary>
    /// Picks the smallest multiple of the level count that makes level-count-wide columns times
    /// level-count-tall rows reach DefaultHashBits. For example, width 100 and level count 8 give
    /// 12 columns; 50 bits then need ceil(50 / 12) = 5 rows of blocks, so the strip is 40 pixels
    /// tall.
    /// </summary>
    private int ComputeBlockHeight()
    {
        int levelCount = Halftoner.GetLevelCount();
        int blocksPerRow = (int)(((double)this.GetWidth()) / ((double)levelCount));
        return ((int)Math.Ceiling((double)(((double)HashUtility.DefaultHashBits) / ((double)blocksPerRow))) * levelCount);
    }

    private int[] ToArgbPixels()
    {
        if (((this.lumaValues == null) || (this.blueDifference == null)) || (this.redDifference == null))
        {
            throw new SelneNo.CoreExceptions.DigitalSignatureException(StringTable.GetString(1522772817));
        }
        int[] pixels = new int[this.GetWidth() * this.BlockHeight];
        for (int i = 0; i < this.BlockHeight; i++)
        {
            int offset = i * this.GetWidth();
            for (int j = 0; j < this.GetWidth(); j++)
            {
                pixels[j + offset] = this.ToArgb(this.lumaValues[i, j], this.blueDifference[i, j], this.redDifference[i, j], this.alphaValues[i, j]);
            }
        }
        return pixels;
    }

    private void ToYCbCr(int argb, out int luma, out int blue, out int red, out byte alpha)
    {
        // The int is unpacked with blue in the low byte, then green, red and alpha in the high
        // byte.
        byte b = (byte)argb;
        byte g = (byte)(argb >> 8);
        byte r = (byte)(argb >> 0x10);
        alpha = (byte)(argb >> 0x18);
        // Luma weights 0.299, 0.587 and 0.114 are scaled by 1000; mid gray with every channel at
        // 128 gives 128,000.
        luma = ((299 * r) + (587 * g)) + (114 * b);
        blue = ((-168 * r) - (331 * g)) + (500 * b);
        red = ((500 * r) - (418 * g)) - (81 * b);
    }

    private int ToArgb(int luma, int blue, int red, byte alpha)
    {
        // Multiplying luma by 1000 again lifts it to millionths, matching the 1000-scaled inverse
        // coefficients applied to the differences.
        int remainder = luma * ScaleFactorInt;
        int redValue = remainder + (1402 * red);
        int greenValue = (remainder - (344 * blue)) - (713 * red);
        int blueValue = remainder + (1772 * blue);
        // Blue is clamped first, and any amount cut off is carried, doubled, into red. Red's
        // excess is then carried into green, and green's excess is dropped.
        int b = ClampChannel(blueValue, out remainder);
        int r = ClampChannel(redValue + (remainder * 2), out remainder);
        int g = ClampChannel(greenValue + remainder, out remainder);
        return (((((alpha << 0x18) | (r << 0x10)) | (g << 8)) | b));
    }

    /// <summary>
    /// Divides by one million and truncates toward zero, clamps out-of-range results and returns
    /// the amount cut off in remainder. For example, 256,000,000 gives 255 with remainder
    /// 1,000,000. -500,000 truncates to 0, is not treated as negative and leaves remainder 0.
    /// </summary>
    private byte ClampChannel(int value, out int remainder)
    {
        int channel = (int)(value / ScaleFactorSquared);
        if (channel < 0)
        {
            remainder = value;
            return 0;
        }
        if (channel > 0xff)
        {
            remainder = value - ((int)(255f * ScaleFactorSquared));
            return 0xff;
        }
        remainder = 0;
        return (byte)channel;
    }
}
