using System;

using Aspose.Drawing.Imaging;


/// <summary>
/// 16 bpp image mixer.
/// </summary>
internal sealed class Rgb555Converter : Codec
{
    #region Constructors and destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Rgb555Converter"/> class.
    /// </summary>
    public Rgb555Converter()
    {
    }
    #endregion

    #region Methods: Protected
    /// <summary>
    /// Converts rows of 24-bit RGB pixels to 16-bit RGB555 pixels.
    /// </summary>
    /// <param name="srcArray">The src array.</param>
    /// <param name="init_sindex">The initial src index.</param>
    /// <param name="init_dindex">The initial dest index.</param>
    /// <param name="widthSrc">The number of pixels in a row.</param>
    /// <param name="init_size">The number of rows.</param>
    /// <param name="destArray">The dest array.</param>
    /// <param name="destArrayInitIndex">The initial index in the dest array.</param>
    /// <param name="destArrayStepInIndex">The step between rows in the dest array.</param>
    protected override void ConvertRows(
        byte[] srcArray, int init_sindex, int init_dindex, int widthSrc, int init_size, byte[] destArray, int destArrayInitIndex, int destArrayStepInIndex)
    {
        for (var i = 0; i < init_size; i++)
        {
            int tempSIndex, temp_qwerty, b, temp_2012;

            // Source rows advance by the stride in u, not by widthSrc*3, so padded rows are
            // supported.
            int initSindex = init_sindex + (this.u * i);

            temp_2012 = i * destArrayStepInIndex + destArrayInitIndex;

            for (b = 0; b < widthSrc; b++)
            {
                // Index Math
                tempSIndex = (b * 3) + initSindex;

                // Get bytes as inverted
                byte tempR = srcArray[tempSIndex++];
                byte tempG = srcArray[tempSIndex++];
                byte tempB = srcArray[tempSIndex];
                // Dividing by 255/31 scales 0..255 to 0..31 with rounding. For example, 255
                // becomes 31 and 128 becomes 16. The first byte is packed lowest and the third
                // highest.
                temp_qwerty = 0x1F & (int)((tempB / 8.225806451612904) + 0.5)
                                        | ((0x1F & (int)((tempG / 8.225806451612904) + 0.5)) << 5)
                                        | ((0x1F & (int)((tempR / 8.225806451612904) + 0.5)) << 10);
                // The low byte is written first, which gives little-endian 16-bit pixels.
                destArray[temp_2012++] = (byte)(temp_qwerty);
                destArray[temp_2012++] = (byte)((temp_qwerty & 0xFF00) >> 8);
            }
        }
    }
    #endregion
}
