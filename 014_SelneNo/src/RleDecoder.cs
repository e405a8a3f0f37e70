/*
 * Decodes run-length encoded bytes until the requested length is filled or the stream ends. Each
 * packet starts with a header byte whose low seven bits plus one give a pixel count.
 */
using System;
using System.IO;

internal sealed class RleDecoder
{
    /// <summary>
    /// Fills the buffer until it is full or the stream ends; if the stream ends early, the unread
    /// tail keeps its earlier contents.
    /// </summary>
    private static void ReadFully(Stream stream, byte[] buffer)
    {
        int total = 0;
        while (total < buffer.Length)
        {
            int read = stream.Read(buffer, total, buffer.Length - total);
            if (read <= 0)
            {
                break;
            }
            total += read;
        }
    }

    public static byte[] ReadRleBytes(Stream stream, int length, int bytesPerPixel)
    {
        byte[] array = new byte[1];
        byte[] array2 = new byte[bytesPerPixel];
        byte[] array3 = new byte[length];
        int num = 0;
        do
        {
            if (stream.Read(array, 0, 1) == 0)
            {
                break;
            }
            // Example: header 0x82 with three bytes per pixel gives (2 + 1) * 3 = 9 bytes. A set
            // high bit means one three-byte pixel is read and repeated three times; a clear high
            // bit means nine literal bytes follow.
            byte[] array4 = new byte[((array[0] & 0x7F) + 1) * bytesPerPixel];
            if (array[0] >= 128)
            {
                ReadFully(stream, array2);
                for (int i = 0; i < array4.Length; i++)
                {
                    array4[i] = array2[i % bytesPerPixel];
                }
            }
            else
            {
                ReadFully(stream, array4);
            }
            // Output stops at length even if a packet runs past it; a stream that ends early
            // leaves the remaining output bytes zero.
            int count = Math.Min(array4.Length, length - num);
            Buffer.BlockCopy(array4, 0, array3, num, count);
            num += count;
        }
        while (num < length);
        return array3;
    }
}
