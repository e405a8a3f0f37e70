/*
 * Alpha-blends 32-bit ARGB pixels over a stored pixel buffer, scaling each incoming pixel's alpha
 * by a fixed byte level. Reset loads the buffer's pixels and bounds and rewinds the read position.
 * Each Process call then blends the incoming pixels into the buffer starting at that position,
 * saves the whole buffer back through its source, and advances the position by the number of
 * pixels blended. The static Blend overloads do the per-pixel arithmetic: for int ARGB32 arrays,
 * for IList destinations taken in chunks, and for 64-bit pixels with 16-bit channels.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed class AlphaBlendPixelLoader : IPartialArgb32PixelLoader, IScaler
{
    /// <summary>
    /// Holds the pixels being blended into; Process reads them with Pixels and, after each call,
    /// writes all of them back through Source().SaveArgb32Pixels.
    /// </summary>
    internal readonly RasterBuffer buffer;
    readonly byte level;
    /// <summary>
    /// Also the buffer index where the next Process call starts blending; Reset sets it back to
    /// zero, and once it reaches the pixel count Process does nothing.
    /// </summary>
    int readCount; // number of alpha values already read

    public AlphaBlendPixelLoader(RasterImage image, byte level)
    {
        this.buffer = new RasterBuffer(image);
        this.level = level;
    }

    /// <summary>
    /// Blends as many pixels as both arrays still hold past their offsets. For example, dest length
    /// 10 at offset 6 and source length 8 at offset 0 give min(4, 8) = 4. An offset at or past its
    /// array's end throws, so an empty array always throws here.
    /// </summary>
    public static int Blend(int[] dest, int destOffset, int[] source, int sourceOffset, byte level)
    {
        if ((destOffset >= dest.Length || sourceOffset >= source.Length))
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522900591));
        }

        return Blend(dest, destOffset, source, sourceOffset, Math.Min(dest.Length - destOffset, source.Length - sourceOffset), level);
    }

    public static int Blend(int[] dest, int destOffset, int[] source, int sourceOffset, int length, byte level)
    {
        if ((destOffset + length > dest.Length || sourceOffset + length > source.Length))
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522900560));
        }

        float alphaTransp, destPixelAlphaTransparency, destPixelAlpha, backgroundPixelAlpha;
        int y, x, destColorPixel, backgroundPixel,
            destPixelRed, destPixelGreen, destPixelBlue,
            backgroundPixelRed, backgroundPixelGreen, backgroundPixelBlue,
            resPixelAlpha;

        // Global opacity 0..255 mapped to 0..1; it is multiplied into each source pixel's own
        // alpha to form the weight used below.
        float alpha = level / 255.0f;
        y = sourceOffset;
        x = destOffset;
        for (int i = 0; i < length; i++)
        {
            destColorPixel = source[y];
            backgroundPixel = dest[x];
            destPixelAlpha = ((destColorPixel >> 24) & 0xff) / 255.0f;
            destPixelRed = (destColorPixel >> 16) & 0xff;
            destPixelGreen = (destColorPixel >> 8) & 0xff;
            destPixelBlue = (destColorPixel) & 0xff;

            backgroundPixelAlpha = ((backgroundPixel >> 24) & 0xff) / 255.0f;
            backgroundPixelRed = (backgroundPixel >> 16) & 0xff;
            backgroundPixelGreen = (backgroundPixel >> 8) & 0xff;
            backgroundPixelBlue = (backgroundPixel) & 0xff;

            // The weight is a = level/255 × source alpha. The result alpha is a + (1 − a) ×
            // background alpha, and each colour is a × source + (1 − a) × background, truncated by
            // the byte cast. Example: level 255 and source alpha 128 with red 200, over an opaque
            // background with red 0, give a ≈ 0.502, an alpha of about 255 before truncation, and
            // red ≈ 100.
            alphaTransp = alpha * destPixelAlpha;
            resPixelAlpha = (byte)((alphaTransp + (1.0f - alphaTransp) * backgroundPixelAlpha) * 255);
            destPixelAlphaTransparency = (alpha * destPixelAlpha);
            byte R = (byte)(destPixelAlphaTransparency * destPixelRed
                            + (1.0f - destPixelAlphaTransparency) * backgroundPixelRed);
            byte G = (byte)(destPixelAlphaTransparency * destPixelGreen
                            + (1.0f - destPixelAlphaTransparency) * backgroundPixelGreen);
            byte B = (byte)(destPixelAlphaTransparency * destPixelBlue
                            + (1.0f - destPixelAlphaTransparency) * backgroundPixelBlue);

            // Repacks the channels in ARGB order; the result overwrites dest in place, so dest is
            // both the background input and the output.
            int dest32Pix = (resPixelAlpha << 24) | (R << 16) | (G << 8) | B;
            dest[x] = dest32Pix;
            y++;
            x++;
        }

        return length;
    }

    /// <summary>
    /// A plain int[] destination goes straight to the array overload. Other lists are read in
    /// chunks (the 1024 argument to ReadChunks); each chunk is blended against source at the
    /// matching offset and copied back to dest at the same position. Both offsets advance by each
    /// chunk's length so source and dest stay aligned, and the return value is length as given.
    /// </summary>
    public static int Blend(IList<int> dest, int destOffset, int[] source, int sourceOffset, int length, byte level)
    {
        if (dest is int[])
        {
            return Blend((int[])dest, destOffset, source, sourceOffset, length, level);
        }

        int ic = destOffset, isc = sourceOffset;
        foreach (int[] chunk in ArrayCopier.ReadChunks(dest, destOffset, length, 1024))
        {
            Blend(chunk, 0, source, isc, chunk.Length, level);

            ArrayCopier.CopyToList(chunk, 0L, dest, (long)ic, (long)chunk.Length);
            ic += chunk.Length;
            isc += chunk.Length;
        }

        return length;
    }

    /// <summary>
    /// The same blend for 64-bit pixels with 16 bits per channel and alpha in the top 16 bits,
    /// where alpha is a 0..65535 opacity. Example: opacity 65535 and source alpha 32768 give a
    /// weight of about 0.5, so source red 40000 over background red 0 yields about 20000.
    /// </summary>
    public static int Blend(long[] dst, int dstOff, long[] source, int sourceOffset, int length, ushort alpha)
    {
        if (dstOff + length > dst.Length || sourceOffset + length > source.Length)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522900549));
        }

        double OpacityTransparency, destPixelAlphaTransparency;
        int y, x;
        long destColorPixel, backgroundPixel;
        ushort destPixelAlpha, destPixelRed, destPixelGreen, destPixelBlue;
        ushort backgroundPixelAlpha, backgroundPixelRed, backgroundPixelGreen, backgroundPixelBlue;
        long resPixelAlpha, resPixelRed, resPixelGreen, resPixelBlue;
        double opacity = alpha / (double)ushort.MaxValue;
        y = sourceOffset;
        x = dstOff;
        for (int i = 0; i < length; i++)
        {
            destColorPixel = source[y];
            backgroundPixel = dst[x];
            // Casting the shifted long to ushort keeps only its low 16 bits, which isolates each
            // channel.
            destPixelAlpha = (ushort)(destColorPixel >> 48);
            destPixelRed = (ushort)(destColorPixel >> 32);
            destPixelGreen = (ushort)(destColorPixel >> 16);
            destPixelBlue = (ushort)(destColorPixel);

            backgroundPixelAlpha = (ushort)(backgroundPixel >> 48);
            backgroundPixelRed = (ushort)(backgroundPixel >> 32);
            backgroundPixelGreen = (ushort)(backgroundPixel >> 16);
            backgroundPixelBlue = (ushort)(backgroundPixel);

            OpacityTransparency = (opacity * destPixelAlpha) / (double)ushort.MaxValue; // set opacity for pixel
            resPixelAlpha = (ushort)((ushort.MaxValue) * (OpacityTransparency + ((1.0 - OpacityTransparency)) * backgroundPixelAlpha / (double)ushort.MaxValue));
            destPixelAlphaTransparency = OpacityTransparency;
            resPixelRed = (ushort)(destPixelAlphaTransparency * destPixelRed + (1.0 - destPixelAlphaTransparency) * backgroundPixelRed);
            resPixelGreen = (ushort)(destPixelAlphaTransparency * destPixelGreen + (1.0 - destPixelAlphaTransparency) * backgroundPixelGreen);
            resPixelBlue = (ushort)(destPixelAlphaTransparency * destPixelBlue + (1.0 - destPixelAlphaTransparency) * backgroundPixelBlue);

            long dest64Pix = (resPixelAlpha << 48) | (resPixelRed << 32) | (resPixelGreen << 16) | (resPixelBlue);
            dst[x] = dest64Pix;
            y++;
            x++;
        }

        return length;
    }

    /// <summary>
    /// Multiplies by four, the byte size of one 32-bit ARGB pixel, so 10 becomes 40.
    /// </summary>
    public long Scale(long skipBytes)
    {
        return (skipBytes * 4);
    }

    public void Process(Rectangle rectangle, int[] pixels, Point srcPixelPosition, Point destPixelPosition)
    {
        RasterBuffer image = this.buffer;
        int[] alpha = image.Pixels();
        // Returns early when there are no pixels or the read position has reached the end of the
        // buffer.
        if (alpha == null || this.readCount >= alpha.Length)
        {
            return;
        }

        // Blends from readCount up to whichever ends first, the remaining buffer or the incoming
        // pixels; numRead is that count.
        int numRead = Blend(alpha, this.readCount, pixels, 0, this.level);
        image.Source().SaveArgb32Pixels(image.Bounds(), alpha);
        this.readCount += numRead;
    }

    /// <summary>
    /// Loads new pixels and bounds into the buffer and rewinds the read position, so later Process
    /// calls blend from the first pixel again.
    /// </summary>
    public void Reset(int[] argbPixels, Rectangle boundRectangle)
    {
        this.buffer.Load(argbPixels, boundRectangle);
        this.readCount = 0;
    }
}
