/*
 * Blends one pixel array over another at a fixed opacity, for 32-bit ARGB pixels with byte
 * channels or 64-bit pixels with 16-bit channels. The static Blend overloads mix each channel by a
 * weight equal to the opacity times the incoming pixel's alpha, and they return the number of
 * pixels handled. As a pixel loader, an instance keeps a buffer of source-image pixels filled by
 * LoadPixels. Each Process call blends the pixels it is given into that buffer from a running
 * position and saves the buffer back to the source image.
 */
using System;
using System.Collections.Generic;
using SelneNo;
#pragma warning disable 1591

/// <summary>
/// Pixel loader that blends images using simple opacity.
/// </summary>
internal sealed class OpacityBlender : IPartialArgb32PixelLoader, INormalizer
{
    /// <summary>
    /// Source image being proceeded.
    /// </summary>
    internal readonly ImageBuffer source;
    /// <summary>
    /// Blending opacity level.
    /// </summary>
    private readonly byte opacityLevel;
    /// <summary>
    /// Current pixel position of the source.
    /// </summary>
    private int sourcePixelPosition;

    /// <summary>
    /// Initializes a new instance of the <see cref="OpacityBlender"/> class.
    /// </summary>
    /// <param name="source">Blender source image.</param>
    /// <param name="opacityLevel">Blending opacity level.</param>
    public OpacityBlender(RasterImage source, byte opacityLevel)
    {
        this.source = new ImageBuffer(source);
        this.opacityLevel = opacityLevel;
    }

    public static int Blend(int[] destination, int destinationOffset, int[] source, int sourceOffset, byte opacityLevel)
    {
        // An offset at or past the end is rejected here, and so is any empty array, rather than
        // giving a zero count.
        if (destinationOffset >= destination.Length || sourceOffset >= source.Length)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312525568));
        }
        // Blends as many pixels as both arrays still hold: with 10 left in destination and 4 in
        // source, 4 are blended.
        int count = Math.Min(
            destination.Length - destinationOffset, source.Length - sourceOffset);
        return Blend(
            destination, destinationOffset, source, sourceOffset, count, opacityLevel);
    }

    public static int Blend(int[] destination, int destinationOffset, int[] source, int sourceOffset, int pixelsCount, byte opacityLevel)
    {
        // Both ranges must fit inside their arrays before any pixel changes.
        if (destinationOffset + pixelsCount > destination.Length || sourceOffset + pixelsCount > source.Length)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312525591));
        }
        // Maps opacityLevel from 0–255 to 0.0–1.0; 128 gives about 0.502.
        float opacity = opacityLevel / 255f;
        int sourceIndex = sourceOffset;
        int destinationIndex = destinationOffset;
        for (int i = 0; i < pixelsCount; i++, sourceIndex++, destinationIndex++)
        {
            int sourcePixel = source[sourceIndex];
            int destinationPixel = destination[destinationIndex];
            float sourceAlpha = ((sourcePixel >> 24) & 255) / 255f;
            int sourceRed = (sourcePixel >> 16) & 255;
            int sourceGreen = (sourcePixel >> 8) & 255;
            int sourceBlue = sourcePixel & 255;
            float destinationAlpha = ((destinationPixel >> 24) & 255) / 255f;
            int destinationRed = (destinationPixel >> 16) & 255;
            int destinationGreen = (destinationPixel >> 8) & 255;
            int destinationBlue = destinationPixel & 255;
            // The incoming pixel's share; the destination keeps the rest, so opacity 0 or a fully
            // transparent incoming pixel leaves the color channels unchanged.
            float weight = opacity * sourceAlpha;
            byte alpha = (byte)((weight + (1f - weight) * destinationAlpha) * 255f);
            // The casts truncate: a weight of 0.502 with source red 200 and destination red 100
            // gives 100.39 + 49.80 = 150.19, stored as 150.
            byte red = (byte)(weight * sourceRed + (1f - weight) * destinationRed);
            byte green = (byte)(weight * sourceGreen + (1f - weight) * destinationGreen);
            byte blue = (byte)(weight * sourceBlue + (1f - weight) * destinationBlue);
            destination[destinationIndex] = (alpha << 24) | (red << 16) | (green << 8) | blue;
        }
        return pixelsCount;
    }

    public static int Blend(IList<int> destination, int destinationOffset, int[] source, int sourceOffset, int pixelsCount, byte opacityLevel)
    {
        // A plain array goes straight to the array overload, skipping the chunked copy.
        int[] destinationArray = destination as int[];
        if (destinationArray != null)
        {
            return Blend(destinationArray, destinationOffset, source, sourceOffset, pixelsCount, opacityLevel);
        }
        var destinationOff = destinationOffset;
        var sourceOff = sourceOffset;

        // Other lists are processed in chunks, with 1024 passed as the chunk size; both offsets
        // advance by each chunk's length, so every chunk lines up with its matching source range.
        foreach (int[] buffer in ArrayUtils.ChunkInts(destination, destinationOffset, pixelsCount, 1024))
        {
            // write back the buffer to avoid modified data lost in some IList implementations
            Blend(buffer, 0, source, sourceOff, buffer.Length, opacityLevel);
            ArrayUtils.CopyInts(buffer, 0L, destination, destinationOff, buffer.Length);
            destinationOff += buffer.Length;
            sourceOff += buffer.Length;
        }
        return pixelsCount;
    }

    /// <summary>
    /// The same mix for 64-bit pixels, with alpha in the top 16 bits, then red, green and blue,
    /// each ranging from 0 to 65535.
    /// </summary>
    public static int Blend(long[] destination, int destinationOffset, long[] source, int sourceOffset, int pixelsCount, ushort opacityLevel)
    {
        if (destinationOffset + pixelsCount > destination.Length || sourceOffset + pixelsCount > source.Length)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312525610));
        }
        // An opacityLevel of 65535 gives 1.0, so a fully opaque source pixel replaces the
        // destination.
        double opacity = opacityLevel / 65535d;
        int sourceIndex = sourceOffset;
        int destinationIndex = destinationOffset;
        for (int i = 0; i < pixelsCount; i++, sourceIndex++, destinationIndex++)
        {
            long sourcePixel = source[sourceIndex];
            long destinationPixel = destination[destinationIndex];
            ushort sourceAlpha = (ushort)(sourcePixel >> 48);
            ushort sourceRed = (ushort)(sourcePixel >> 32);
            ushort sourceGreen = (ushort)(sourcePixel >> 16);
            ushort sourceBlue = (ushort)sourcePixel;
            ushort destinationAlpha = (ushort)(destinationPixel >> 48);
            ushort destinationRed = (ushort)(destinationPixel >> 32);
            ushort destinationGreen = (ushort)(destinationPixel >> 16);
            ushort destinationBlue = (ushort)destinationPixel;
            // Source alpha is scaled to 0.0–1.0 here; destination alpha is scaled inside the next
            // line.
            double weight = opacity * sourceAlpha / 65535d;
            long alpha = (ushort)(65535d * (weight + (1d - weight) * destinationAlpha / 65535d));
            long red = (ushort)(weight * sourceRed + (1d - weight) * destinationRed);
            long green = (ushort)(weight * sourceGreen + (1d - weight) * destinationGreen);
            long blue = (ushort)(weight * sourceBlue + (1d - weight) * destinationBlue);
            destination[destinationIndex] = (alpha << 48) | (red << 32) | (green << 16) | blue;
        }
        return pixelsCount;
    }

    /// <summary>
    /// Scales by four: 100 becomes 400.
    /// </summary>
    public long Normalize(long actualSize)
    {
        return actualSize * 4;
    }

    /// <summary>
    /// Processes the specified pixel rectangle.
    /// </summary>
    /// <param name="location">The location.</param>
    /// <param name="destination">The destination pixels.</param>
    /// <param name="destOffset">The destination offset.</param>
    /// <param name="sourceOffset">The source offset.</param>
    public void Process(Rectangle location, int[] destination, Point destOffset, Point sourceOffset)
    {
        ImageBuffer buffer = source;
        int[] pixels = buffer.GetPixels();
        // Nothing is loaded yet, or every loaded pixel has been blended already, so the call does
        // nothing.
        if (pixels == null || sourcePixelPosition >= pixels.Length)
        {
            return;
        }
        // The stored buffer is the destination of this blend and the given pixels are the
        // opacity-weighted side; the count is limited by what remains in either array.
        int count = Blend(pixels, sourcePixelPosition, destination, 0, opacityLevel);
        // The whole buffer is saved over its bounds after every call, including parts not yet
        // blended.
        buffer.GetSourceImage().SaveArgb32Pixels(buffer.GetBounds(), pixels);
        // The next Process call continues after the pixels just blended, until LoadPixels resets
        // the position.
        sourcePixelPosition += count;
    }

    /// <summary>
    /// Loads the source pixels and resets the current position.
    /// </summary>
    public void LoadPixels(int[] pixels, Rectangle sourceRectangle)
    {
        source.Assign(pixels, sourceRectangle);
        sourcePixelPosition = 0;
    }
}
