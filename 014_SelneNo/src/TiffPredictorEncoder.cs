/*
 * Writes pixels as horizontal differences: each sample is the change from the pixel to its left,
 * stored as a big-endian 16-bit value. Both overloads share the running state: bufferIndex holds
 * the output position, and prevChannel0–3 hold the last alpha, red, green and blue. This state is
 * saved after each call so a row can span several calls. At each row boundary the previous values
 * reset to zero, so the first pixel of a row is stored as is.
 */
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal partial class TiffPredictorEncoder : enb.enp
{
    public TiffPredictorEncoder(TiffOptions tiffOptions, int firstValue, int secondValue, int thirdValue, int bitsPerPixel, int samplesPerPixel, dje_zKQ7GW4DK6WRBJZBTLXZK9RQBCG6FXNJ6XSY27ZFB5GN9XWZ_ejd target)
        : base(tiffOptions, firstValue, secondValue, thirdValue, bitsPerPixel, target)
    {
        this.samplesPerPixel = samplesPerPixel;
        // Premultiplying applies only with a 64-bit pixel, the one layout that carries alpha here,
        // and with Associated alpha storage.
        this.associatedAlpha = (bitsPerPixel == 64 && base.options.AlphaStorage == TiffAlphaStorage.Associated);
        return;
    }

    protected override void EncodeScanline(long[] pixels, int offset, int count)
    {
        int index = this.bufferIndex;
        byte[] array = this.buffer;
        // Each sample takes two bytes; alpha, when present, takes bytes 6 and 7.
        int step = this.samplesPerPixel * 2;
        bool hasAlpha = this.bitsPerPixel == 64;
        ushort previousAlpha = this.prevChannel0;
        ushort previousRed = this.prevChannel1;
        ushort previousGreen = this.prevChannel2;
        ushort previousBlue = this.prevChannel3;
        long remaining = this.rowLeft;
        for (int i = 0; i < count; i++)
        {
            long pixel = pixels[offset++];
            // Four 16-bit channels: alpha in the top 16 bits, down to blue in the bottom.
            long alpha = pixel >> 48 & 65535L;
            long red = pixel >> 32 & 65535L;
            long green = pixel >> 16 & 65535L;
            long blue = pixel & 65535L;
            if (hasAlpha)
            {
                long alphaDelta = alpha - previousAlpha;
                array[index + 6] = (byte)(alphaDelta >> 8);
                array[index + 7] = (byte)alphaDelta;
                bool flag = this.associatedAlpha;
                if (flag)
                {
                    // Red 65535 at alpha 32768 becomes 32768. The previous red, green and blue
                    // stored below are these premultiplied values, so each difference is taken
                    // between like values.
                    red = red * alpha / 65535L;
                    green = green * alpha / 65535L;
                    blue = blue * alpha / 65535L;
                }
            }
            long delta = red - previousRed;
            // The difference wraps modulo 65536: red 100 after 300 gives -200, written as 0xFF
            // 0x38.
            array[index] = (byte)(delta >> 8);
            array[index + 1] = (byte)delta;
            delta = green - previousGreen;
            array[index + 2] = (byte)(delta >> 8);
            array[index + 3] = (byte)delta;
            delta = blue - previousBlue;
            array[index + 4] = (byte)(delta >> 8);
            array[index + 5] = (byte)delta;
            index += step;
            remaining -= 1L;
            // remaining counts down from rowLeft. With width 3 and rowLeft 6, the third pixel
            // leaves 3, a multiple of width, and resets the predictors.
            bool rowEnd = remaining % (long)this.width == 0L;
            if (rowEnd)
            {
                previousAlpha = 0;
                previousRed = 0;
                previousGreen = 0;
                previousBlue = 0;
            }
            else
            {
                previousAlpha = (ushort)alpha;
                previousRed = (ushort)red;
                previousGreen = (ushort)green;
                previousBlue = (ushort)blue;
            }
        }
        this.bufferIndex = index;
        this.prevChannel0 = previousAlpha;
        this.prevChannel1 = previousRed;
        this.prevChannel2 = previousGreen;
        this.prevChannel3 = previousBlue;
        return;
    }

    /// <summary>
    /// Same scheme for 8-bit channels. Each difference goes in the high byte and 0 in the low byte,
    /// which equals the 16-bit difference of the values times 256.
    /// </summary>
    protected override void EncodeScanline(int[] pixels, int offset, int count)
    {
        int index = this.bufferIndex;
        byte[] array = this.buffer;
        int step = this.samplesPerPixel * 2;
        bool hasAlpha = this.bitsPerPixel == 64;
        ushort previousRed = this.prevChannel1;
        ushort previousGreen = this.prevChannel2;
        ushort previousBlue = this.prevChannel3;
        ushort previousAlpha = this.prevChannel0;
        long remaining = this.rowLeft;
        for (int i = 0; i < count; i++)
        {
            int pixel = pixels[offset++];
            int alpha = pixel >> 24 & 255;
            int red = pixel >> 16 & 255;
            int green = pixel >> 8 & 255;
            int blue = pixel & 255;
            if (hasAlpha)
            {
                // Wraps modulo 256: alpha 10 after 250 gives byte 16.
                array[index + 6] = (byte)(alpha - (int)previousAlpha);
                array[index + 7] = 0;
                bool flag = this.associatedAlpha;
                if (flag)
                {
                    // Premultiplied on the 0–255 scale, so red 200 at alpha 128 becomes 100.
                    red = red * alpha / 255;
                    green = green * alpha / 255;
                    blue = blue * alpha / 255;
                }
            }
            array[index] = (byte)(red - (int)previousRed);
            array[index + 1] = 0;
            array[index + 2] = (byte)(green - (int)previousGreen);
            array[index + 3] = 0;
            array[index + 4] = (byte)(blue - (int)previousBlue);
            array[index + 5] = 0;
            index += step;
            remaining -= 1L;
            bool rowEnd = remaining % (long)this.width == 0L;
            if (rowEnd)
            {
                previousAlpha = 0;
                previousRed = 0;
                previousGreen = 0;
                previousBlue = 0;
            }
            else
            {
                previousAlpha = (ushort)alpha;
                previousRed = (ushort)red;
                previousGreen = (ushort)green;
                previousBlue = (ushort)blue;
            }
        }
        this.bufferIndex = index;
        this.prevChannel1 = previousRed;
        this.prevChannel2 = previousGreen;
        this.prevChannel3 = previousBlue;
        this.prevChannel0 = previousAlpha;
        return;
    }
}
