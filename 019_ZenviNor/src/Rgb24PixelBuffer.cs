/*
 * Stores 24-bit RGB pixels as packed ints and moves runs of them to and from unmanaged memory,
 * three bytes per pixel. Both copy methods check that x and y fall inside the raster and that x +
 * count stays within the row. They then walk count consecutive entries starting at ComputeIndex(x,
 * y). Copying out drops the top byte; copying in sets it to 0xFF, as the MakeOpaque helpers also
 * do.
 */
using System;
using System.Runtime.InteropServices;

internal sealed partial class Rgb24PixelBuffer : PixelRaster
{
    public override IndexedSegmentBase CreateWithIndices(int width, int height, int stride, int[] pixels)
    {
        return new Rgb24PixelBuffer(width, height, stride, pixels);
    }

    public override void CopyRegion(int x, int y, int count, IntPtr buffer, int bufferOffset)
    {
        if (x >= GetWidth() || x < 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923320733));
        }

        if (y >= GetHeight() || y < 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923301314));
        }

        if (x + count > GetWidth())
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923301025));
        }

        int start = ComputeIndex(x, y);
        // Bytes go low first: pixel 0x00112233 writes 0x33, 0x22, 0x11. The buffer must hold at
        // least bufferOffset + 3 * count bytes.
        for (int k = 0, position = bufferOffset; k < count; k++, position += 3)
        {
            int pixel = GetIndices()[start + k];
            Marshal.WriteByte(buffer, position, (byte)pixel);
            Marshal.WriteByte(buffer, position + 1, (byte)(pixel >> 8));
            Marshal.WriteByte(buffer, position + 2, (byte)(pixel >> 16));
        }
    }

    public override void CopyRegionTo(int x, int y, int count, IntPtr buffer, int bufferOffset)
    {
        if (x >= GetWidth() || x < 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923320733));
        }

        if (y >= GetHeight() || y < 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923301314));
        }

        if (x + count > GetWidth())
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923301025));
        }

        int start = ComputeIndex(x, y);
        for (int k = 0, position = bufferOffset; k < count; k++, position += 3)
        {
            byte low = Marshal.ReadByte(buffer, position);
            byte middle = Marshal.ReadByte(buffer, position + 1);
            byte high = Marshal.ReadByte(buffer, position + 2);
            // Bytes 0x33, 0x22, 0x11 become 0xFF112233, so every pixel read in is opaque.
            GetIndices()[start + k] = low | (middle << 8) | (high << 16) | unchecked((int)0xFF000000);
        }
    }

    /// <summary>
    /// Changes the array in place and returns that same array.
    /// </summary>
    private static int[] MakeOpaque(int[] pixels)
    {
        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i] = MakeOpaque(pixels[i]);
        }

        return pixels;
    }

    private static int MakeOpaque(int pixel)
    {
        return pixel | unchecked((int)0xFF000000);
    }
}
