using System.Collections.Generic;

/// <summary>
/// Decodes colors stored as running byte deltas.
/// </summary>
internal sealed class DeltaColorDecoder : ColorDecoderBase
{
    /// <summary>
    /// Number of bytes between two pixels in the source data.
    /// </summary>
    private readonly int pixelStride;
    /// <summary>
    /// Accumulated red value.
    /// </summary>
    private byte red;
    /// <summary>
    /// Accumulated green value.
    /// </summary>
    private byte green;
    /// <summary>
    /// Accumulated blue value.
    /// </summary>
    private byte blue;
    /// <summary>
    /// Initializes a new instance of the <see cref="DeltaColorDecoder"/> class.
    /// </summary>
    ///
    /// <param name="bitsPerPixel">
    /// The bits per pixel.
    /// </param>
    ///
    /// <param name="height">
    /// The height.
    /// </param>
    ///
    /// <param name="bitDepth">
    /// The bit depth.
    /// </param>
    ///
    /// <param name="bitMapData">
    /// Raw bitmap data.
    /// </param>
    ///
    /// <param name="palette">
    /// The conversion options.
    /// </param>
    internal DeltaColorDecoder(int bitsPerPixel, int height, int bitDepth, ImageRegion bitMapData, ConversionOptions palette)
        : base(bitsPerPixel, height, bitDepth, bitMapData, palette)
    {
        // Stride is in whole bytes; 24 bits gives 3 and 32 gives 4, and only the first three bytes
        // of each pixel are read.
        this.pixelStride = bitsPerPixel / 8;
    }
    /// <summary>
    /// Decodes the pixels.
    /// </summary>
    ///
    /// <param name="scan0">
    /// The scan 0.
    /// </param>
    ///
    /// <param name="position">
    /// The position.
    /// </param>
    ///
    /// <param name="atts">
    /// The source data.
    /// </param>
    ///
    /// <param name="offset">
    /// The offset.
    /// </param>
    ///
    /// <param name="width">
    /// The width.
    /// </param>
    ///
    /// <param name="count">
    /// The number of pixels to decode.
    /// </param>
    protected override void DecodeColors(object scan0, ref int position, IList<byte> atts, int offset, int width, int count)
    {
        // Get colors.
        int[] _scan0 = (int[])scan0;
        // The running sums carry over between calls, so rows decoded in sequence keep building on
        // the previous values until ResetState clears them.
        int _red = this.red;
        int _green = this.green;
        int _blue = this.blue;
        // The table is read in six blocks of 256 entries, at offsets 0, 256, 512, 768, 1024 and
        // 1280, so it must hold at least 1536 entries.
        int[] table = this.LookupTable;

        for (int i = 0; i < count; i++)
        {
            // Accumulate the deltas for this pixel.
            _red = (byte)(atts[offset] + _red);
            _green = (byte)(atts[offset + 1] + _green);
            _blue = (byte)(atts[offset + 2] + _blue);

            // Convert the accumulated values.
            int cob = table[_red] + table[_blue + 768] >> 16;
            int cob2 = table[_red + 256] + table[_green + 1024] + table[_blue + 1280] >> 16;
            int cob3 = table[_red + 512] + table[_green + 1536] >> 16;
            // Clamping keeps each channel in 0..255 so that it cannot overflow into a neighboring
            // byte of the packed pixel.
            if (cob < 0)
            {
                cob = 0;
            }
            else if (cob > 255)
            {
                cob = 255;
            }
            if (cob2 < 0)
            {
                cob2 = 0;
            }
            else if (cob2 > 255)
            {
                cob2 = 255;
            }
            if (cob3 < 0)
            {
                cob3 = 0;
            }
            else if (cob3 > 255)
            {
                cob3 = 255;
            }

            //Write pixel.
            cob <<= 16;
            cob2 <<= 8;
            // The constant sets alpha to 255, so every decoded pixel is fully opaque.
            _scan0[position++] = (int)(4278190080u | (uint)cob | (uint)cob2 | (uint)cob3);

            //Increase in atts data.
            offset += this.pixelStride;
        }

        // Save accumulated data.
        this.red = (byte)_red;
        this.green = (byte)_green;
        this.blue = (byte)_blue;
    }

    /// <summary>
    /// Advances the accumulated values without writing pixels.
    /// </summary>
    ///
    /// <param name="atts">
    /// The source data.
    /// </param>
    ///
    /// <param name="offset">
    /// The offset.
    /// </param>
    ///
    /// <param name="width">
    /// The width.
    /// </param>
    ///
    /// <param name="count">
    /// The number of pixels to skip.
    /// </param>
    protected override void AdvanceState(IList<byte> atts, int offset, int width, int count)
    {
        // Get colors.
        int _red = this.red;
        int _green = this.green;
        int _blue = this.blue;

        for (int i = 0; i < count; i++)
        {
            // Accumulate the deltas for this pixel.
            _red = (byte)(atts[offset] + _red);
            _green = (byte)(atts[offset + 1] + _green);
            _blue = (byte)(atts[offset + 2] + _blue);

            //Increase in atts data.
            offset += this.pixelStride;
        }

        // Save accumulated data.
        this.red = (byte)_red;
        this.green = (byte)_green;
        this.blue = (byte)_blue;
    }
    /// <summary>
    /// The reset.
    /// </summary>
    protected override void ResetState()
    {
        // Reset the accumulated values.
        this.red = 0;
        this.green = 0;
        this.blue = 0;
    }
}
