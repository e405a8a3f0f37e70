/*
 * Converts pixels with four 16-bit channels into packed 32-bit ARGB ints. EmitRun reads each
 * channel in the configured TIFF byte order, scales 0..65535 to 0..255 with rounding, and packs
 * the fourth channel as alpha in front of the first three. The ref index j carries the caller's
 * write position across runs.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;

/// <summary>
/// Converts pixels with four 16-bit channels to 32-bit ARGB values.
/// </summary>
internal sealed class Rgb16PixelDecoder2 : PackedBitReader
{
    #region FIELDS

    private readonly int bytesPerPixel;
    private readonly bool isLittleEndianOrder;

    #endregion

    #region METHODS

    /// <summary>
    /// Инициализация конструктора.
    /// </summary>
    /// <param name="sourcedepth">The source bits per pixel.</param>
    /// <param name="workingdepth">The working bits per pixel.</param>
    /// <param name="bits">The bits per channel.</param>
    /// <param name="rectOne">The image bounds.</param>
    /// <param name="byteOrderType">The byte order.</param>
    public Rgb16PixelDecoder2(int sourcedepth, int workingdepth, int bits, Rectangle rectOne, TiffByteOrder byteOrderType)
        : base(sourcedepth, workingdepth, bits, rectOne)
    {
        isLittleEndianOrder = byteOrderType == TiffByteOrder.LittleEndian;
        // For example, a source depth of 64 bits gives 8 bytes, and the read offset advances by
        // this much after each pixel.
        bytesPerPixel = (sourcedepth / 8);
    }

    #region BaseContainerMethods

    protected override void EmitRun(object array, ref int j, IList<byte> inBuffer, int inoffset, int stride, int i)
    {
        // Scales 16-bit values to 8-bit with rounding. For example, 32768 × (255/65535) + 0.5 is
        // about 128.004 and truncates to 128, while 257 gives 1.
        float tmpfloat = (255f / 65535f);

        //only for 16 bit per channel integers. 
        int[] dest = (int[])array;
        bool isLittleEndian = isLittleEndianOrder;
        for (int x = 0; x < i; x++)
        {
            int temp0;
            int tempb;
            int tempc;
            int tempd;

            if (isLittleEndian) //если little-endian
            {
                // Little-endian puts the low byte first, so the bytes 0x34 0x12 read as 0x1234.
                temp0 = ((inBuffer[inoffset + 1] << 8) | (inBuffer[inoffset]));
                tempb = ((inBuffer[inoffset + 3] << 8) | (inBuffer[inoffset + 2]));
                tempc = ((inBuffer[inoffset + 5] << 8) | (inBuffer[inoffset + 4]));
                tempd = ((inBuffer[inoffset + 7] << 8) | (inBuffer[inoffset + 6]));

            }
            else
            {
                temp0 = ((inBuffer[inoffset] << 8) | (inBuffer[inoffset + 1]));
                tempb = ((inBuffer[inoffset + 2] << 8) | (inBuffer[inoffset + 3]));
                tempc = ((inBuffer[inoffset + 4] << 8) | (inBuffer[inoffset + 5]));
                tempd = ((inBuffer[inoffset + 6] << 8) | (inBuffer[inoffset + 7]));
            }

            int temp1 = (int)(temp0 * tmpfloat + 0.5f);
            int temp2 = (int)(tempb * tmpfloat + 0.5f);
            int temp3 = (int)(tempc * tmpfloat + 0.5f);
            int temp4 = (int)(tempd * tmpfloat + 0.5f);

            // Clamps in case float rounding of 65535 lands just above 255.
            if (temp4 > 255) temp4 = 255;
            if (temp1 > 255) temp1 = 255;
            if (temp2 > 255) temp2 = 255;
            if (temp3 > 255) temp3 = 255;
            // The fourth channel becomes alpha in bits 24..31 and the first becomes bits 16..23.
            // Any alpha of 128 or more sets the int's sign bit.
            int temp = (temp4 << 24 | temp1 << 16 | temp2 << 8 | temp3);
            dest[j++] = temp;
            inoffset += bytesPerPixel;
        }
    }
    #endregion
    #endregion
}
